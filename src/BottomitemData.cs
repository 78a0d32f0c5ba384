/*
 * Singleton holding the Inspector-set sprite list of each item category, plus the item objects
 * spawned from the lobby item prefab. Getitemdata adds total new inactive items named "item0",
 * "item1" and so on, and returns the shared container list itself. Clearitemdata destroys every
 * spawned item and empties that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottomitemData : MonoSingleton<BottomitemData>
{
    //itembg的图标资源.
    [SerializeField]
    private List<Sprite> arfreeitems = new List<Sprite>();
    [SerializeField]
    private List<Sprite> productitems = new List<Sprite>();
    [SerializeField]
    private List<Sprite> vritems = new List<Sprite>();
    [SerializeField]
    private List<Sprite> enterpriseitems = new List<Sprite>();
    [SerializeField]
    private List<Sprite> techniqueitems = new List<Sprite>();

    private List<GameObject> container = new List<GameObject>();

    /// <summary>
    /// 实例化预制
    /// </summary>
    /// <param name="total"></param>
    /// <returns></returns>
    public List<GameObject> Getitemdata(int total)
    {
        for (int i = 0; i < total; i++)
        {
            GameObject go = SpawnObjectTool.Instance.SpawnGameObject("prefabs/UI/lobby/item/item", null, true);
            go.name = "item" + i;
            go.SetActive(false);
            // Items are appended, so without an earlier Clearitemdata the returned list also holds
            // older items; Bottomitemspanel calls Clearitemdata first.
            container.Add(go);
        }

        return container;
    }

    public void Clearitemdata()
    {
        for (int i = 0; i < container.Count; i++)
        {
            // Destroy removes the objects at the end of the frame, while Clear empties the list at
            // once.
            GameObject.Destroy(container[i]);
        }
        container.Clear();
    }

    public List<Sprite> Getarfreeitems()
    {
        return arfreeitems;
    }

    public List<Sprite> Getproductitems()
    {
        return productitems;
    }

    public List<Sprite> Getvrproductitems()
    {
        return vritems;
    }

    public List<Sprite> Getenterpriseitems()
    {
        return enterpriseitems;
    }

    public List<Sprite> Gettechniqueitems()
    {
        return techniqueitems;
    }
}
