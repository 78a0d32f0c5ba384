/*
 * Turns a click on this UI element into a world position and passes it to every registered
 * observer. The point comes from the mouse at a depth of 15 in front of the main camera. Each
 * observer is kept once, in the order it was added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 效果观察者
/// </summary>
public abstract class FreetrialEffectInputtableobserver
{
    public abstract void Receive(Vector3 pos);

}

public class FreetrialEffectinputtable : MonoBehaviour, IPointerClickHandler
{
    List<FreetrialEffectInputtableobserver> observer = new List<FreetrialEffectInputtableobserver>();
    public void OnPointerClick(PointerEventData eventData)
    {
        Vector3 currentpos = Input.mousePosition;
        // ScreenToWorldPoint reads z as the distance from the camera, so each click maps to a
        // point 15 units from Camera.main.
        currentpos.z = 15;
        Vector3 worldpos = Camera.main.ScreenToWorldPoint(currentpos);
        foreach (var item in observer)
        {
            item.Receive(worldpos);
        }
    }

    public void AddListener(FreetrialEffectInputtableobserver ob)
    {
        if (observer.Contains(ob))
        {
            return;
        }
        observer.Add(ob);
    }

    public void RemoveListener(FreetrialEffectInputtableobserver ob)
    {
        if (!observer.Contains(ob))
        {
            return;
        }
        observer.Remove(ob);
    }

    public void RemoveAllListener()
    {
        // The predicate accepts every entry, so the list is emptied.
        observer.RemoveAll((p) => { return true; });
    }
}
