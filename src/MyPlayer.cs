using UnityEngine;

/// <summary>
/// E is the component each player drives; subclasses create or fetch it lazily.
/// </summary>
public abstract class MyPlayer<E> : MonoBehaviour where E:UnityEngine.Object
{
    protected E player;

    /// <summary>
    /// 播放
    /// </summary>
    public abstract void Play();
    /// <summary>
    /// 停止播放
    /// </summary>
    public abstract void Stop();
    /// <summary>
    /// 暂停播放
    /// </summary>
    public abstract void Pause();
}
