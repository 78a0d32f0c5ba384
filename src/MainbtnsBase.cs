/*
 * Base class for the lobby's main buttons. A pointer click runs OnClickDelegate if the owning
 * panel has set one, and does nothing otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 主按钮基类: 点击时执行面板设置的委托
/// </summary>
public class MainbtnsBase : MonoBehaviour, IPointerClickHandler
{
    public Action OnClickDelegate
    {
        get;
        set;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClickDelegate != null)
        {
            OnClickDelegate();
        }
    }
}
