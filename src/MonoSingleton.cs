/*
 * Gives each component type T one shared instance: first access of Instance finds one in the
 * loaded scene or adds one to a new GameObject named after T.
 */
using System;
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : UnityEngine.Component
{
    /// <summary>
    /// 静态instance
    /// </summary>
    private static T instance;

    public MonoSingleton()
    {

    }
    /// <summary>
    /// 获取单例的方法
    /// </summary>
    /// <returns></returns>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                MonoSingleton<T>.instance = GameObject.FindObjectOfType<T>();
                // Nothing of type T exists yet, so one is created.
                if (instance == null)
                {
                    GameObject gameObject = new GameObject();
                    gameObject.name = typeof(T).Name;
                    instance = gameObject.AddComponent<T>();
                }
            }
            return instance;
        }
    }
    /// <summary>
    /// 销毁时回收垃圾
    /// </summary>
    private void OnDestroy()
    {
        // A full garbage collection is forced whenever such a singleton component is destroyed.
        System.GC.Collect();
    }
}
