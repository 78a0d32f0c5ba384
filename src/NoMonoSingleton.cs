using System;

/// <summary>
/// 不继承与mono类
/// </summary>
/// <typeparam name="T"></typeparam>
public class NoMonoSingleton<T> where T : class,new()
{
    /// <summary>
    /// 静态实例
    /// </summary>
    private static T _instance = null;

    /// <summary>
    /// 获取实例
    /// </summary>
    public static T Instance
    {
        get
        {
            // 线程安全处理
            if (_instance == null)
            {
                // The second check inside the lock stops two threads that both passed the first
                // check from each creating an instance.
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
        // The setter ignores its value, so assignments have no effect.
        set
        {
        }
    }

    /// <summary>
    /// 线程安全锁
    /// </summary>
    private static readonly object syslock = new object();

    /// <summary>
    /// 析构
    /// </summary>
    ~NoMonoSingleton()
    {
        // 只有单例自己被回收时才清空, 别的实例被回收不影响单例
        if ((object)_instance == this)
        {
            _instance = null;
        }
        Instance = null;
        System.GC.Collect();
    }
}
