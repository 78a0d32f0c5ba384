/*
 * Holds the registered states and one current state, and updates the current state each frame.
 * ChangeState matches the exact runtime type, so asking for a base type does not select a
 * subclass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态管理：按类型切换状态，先退出当前状态再进入新状态，每帧更新当前状态
/// </summary>
public class StateMgr : MonoSingleton<StateMgr>
{
    List<StateBase> states = new List<StateBase>();
    StateBase curState;

    public void AddState(StateBase state)
    {
        states.Add(state);
    }

    public void RemoveAllState()
    {
        states.Clear();
        curState = null;
    }

    /// <summary>
    /// 没有登记过这个类型的状态时什么也不做
    /// </summary>
    public void ChangeState(Type statetype)
    {
        StateBase next = states.Find(s => s.GetType() == statetype);
        if (next == null)
        {
            return;
        }
        if (curState != null)
        {
            // Asking for the current state's own type still calls OnExit and then OnEnter on that
            // same state.
            curState.OnExit();
        }
        curState = next;
        curState.OnEnter();
    }

    public int GetStatusCount()
    {
        return states.Count;
    }

    void Update()
    {
        if (curState != null)
        {
            curState.OnUpdate();
        }
    }
}
