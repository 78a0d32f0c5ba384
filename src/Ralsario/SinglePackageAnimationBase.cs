/*
 * Abstract contract that lets callers start and stop a marker animation without knowing its type.
 */
using UnityEngine;

namespace Ralsario
{
    /// <summary>
    /// 模型加载后在marker上播放的动画
    /// </summary>
    public abstract class SinglePackageAnimationBase : MonoBehaviour
    {
        public abstract void Play();

        public abstract void Stop();
    }
}
