/*
 * Button that calls the assigned click action when clicked and does nothing if none is set; the
 * controller assigns its model-reset handler here.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


public class FreetrialmodelrestBtn : MonoBehaviour, IPointerClickHandler
{
    public Action click
    {
        get;
        set;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (click != null)
        {
            click();
        }

    }
}
