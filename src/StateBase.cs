/*
 * Base state with empty hooks. On its first OnEnter it caches the first Animator found on this
 * object or its children.
 */
using UnityEngine;

/// <summary>
/// 模型的一个状态，由StateMgr切换；进入时取得模型的Animator
/// </summary>
public class StateBase : MonoBehaviour
{
    protected Animator animator;

    public virtual void OnEnter()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnExit()
    {
    }
}
