/*
 * Base class with an empty OnHit, so subclasses override only what they need.
 */
using UnityEngine;

/// <summary>
/// 可被点击的物体：RayCheck的射线打中它的碰撞体时调用OnHit
/// </summary>
public class MyHitBase : MonoBehaviour
{
    public virtual void OnHit()
    {
    }
}
