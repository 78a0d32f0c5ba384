/*
 * Fills the bottom item strip. Setitem fetches the BottomitemDataProxy from the PureMVC facade,
 * clears the old items and spawns total new ones. It then sizes this content rect and the
 * enclosing scroll view, and parents each item here with the sprite and name at the same index in
 * the current environment's category. The content width grows with every item, but the scroll view
 * width is capped at six cells, so a seventh item or more makes the strip scroll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PureMVC.Patterns;

public class Bottomitemspanel : MonoSingleton<Bottomitemspanel>
{
    private const int showItemnum = 6;
    private GridLayoutGroup _itemlayout;

    /// <summary>
    /// Cell width of the GridLayoutGroup on this object, fetched on first use.
    /// </summary>
    private float itemcellWidth
    {
        get
        {
            if (_itemlayout == null)
            {
                _itemlayout = GetComponent<GridLayoutGroup>();
            }

            return _itemlayout.cellSize.x;
        }
    }
    private RectTransform rectTransform;

    private ScrollRect _scrollRect;

    private ScrollRect scrollRect
    {
        get
        {
            if (_scrollRect == null)
            {
                // Found once through ZJUtility.Getroot from this transform and then cached.
                _scrollRect = ZJUtility.Instance.Getroot<ScrollRect>(transform);
            }
            return _scrollRect;
        }
    }
    private RectTransform scrollviewTransform;
    private BottomitemDataProxy itemProxy;


    public void Setitem(int total)
    {
        if (itemProxy == null)
        {
            itemProxy = Facade.Instance.RetrieveProxy(BottomitemDataProxy.NAME) as BottomitemDataProxy;
        }
        itemProxy.Model.Clearitemdata();
        List<GameObject> container = itemProxy.Model.Getitemdata(total);

        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        if (scrollviewTransform == null)
        { scrollviewTransform = scrollRect.GetComponent<RectTransform>(); }

        Vector2 tmpsize = rectTransform.sizeDelta;
        Vector2 scrollviewsize = scrollviewTransform.sizeDelta;

        tmpsize.x = container.Count * itemcellWidth;

        // Example: 8 items with 150-wide cells give content 1200 wide and a capped scroll view 900
        // wide; 4 items give 600 for both.
        if (container.Count > showItemnum)
        {
            scrollviewsize.x = showItemnum * itemcellWidth;
        }
        else
        {
            scrollviewsize.x = container.Count * itemcellWidth;
        }
        rectTransform.sizeDelta = tmpsize;
        scrollviewTransform.sizeDelta = scrollviewsize;

        // total must not exceed the current category's sprite count, or arr[i] is out of range.
        for (int i = 0; i < container.Count; i++)
        {
            // false keeps local values instead of world position, so the GridLayoutGroup lays the
            // item out.
            container[i].transform.SetParent(transform, false);
            container[i].SetActive(true);

            List<Sprite> arr = null;

            // Read for each item but the same throughout one call; if env matches none of the five
            // categories, arr stays null and indexing it throws.
            ENV env = Global.Instance.curEnv;

            if (env == ENV.FreeAR)
            {
                arr = itemProxy.Model.Getarfreeitems();
            }
            else if (env == ENV.Producttry)
            {
                arr = itemProxy.Model.Getproductitems();
            }
            else if (env == ENV.FreeVR)
            {
                arr = itemProxy.Model.Getvrproductitems();
            }
            else if (env == ENV.Enterprise)
            {
                arr = itemProxy.Model.Getenterpriseitems();
            }
            else if (env == ENV.Technique)
            {
                arr = itemProxy.Model.Gettechniqueitems();
            }

            container[i].GetComponent<Bottomitem>().Setcontent(arr[i]);
            // Renaming to the sprite name is what lets Bottomitem's clear click report which entry
            // it is.
            container[i].name = arr[i].name;
        }
    }
}
