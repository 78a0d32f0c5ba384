/*
 * Button that calls clickdown on press and clickup on release when each is set. The controller
 * assigns its start and stop recording handlers to these.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RecordSoundBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action clickdown
    {
        get;
        set;
    }
    public Action clickup
    {
        get;
        set;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (clickdown != null)
        {
            clickdown();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (clickup != null)
        {
            clickup();
        }
    }
}
