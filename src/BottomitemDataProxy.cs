/*
 * PureMVC proxy that stores a BottomitemData under the key "BottomitemDataProxy", exposes it as
 * Model and reports the sprite count of each category. Model is null when the stored data isn't a
 * BottomitemData, and each count call then throws.
 */
using UnityEngine;
using PureMVC.Patterns;

public class BottomitemDataProxy : Proxy
{
    /// <summary>
    /// 'new' hides the base NAME, so RetrieveProxy callers find the proxy under this key.
    /// </summary>
    public static new string NAME = "BottomitemDataProxy";

    public BottomitemDataProxy(BottomitemData data) : base(NAME, data)
    {
    }

    public BottomitemData Model
    {
        get
        {
            return Data as BottomitemData;
        }
    }

    public override void OnRegister()
    {
    }

    public int Getarcount()
    {
        return Model.Getarfreeitems().Count;
    }

    public int Getproductcount()
    {
        return Model.Getproductitems().Count;
    }

    public int Getvrcount()
    {
        return Model.Getvrproductitems().Count;
    }

    public int Getenterprisecount()
    {
        return Model.Getenterpriseitems().Count;
    }

    public int Gettechniquecount()
    {
        return Model.Gettechniqueitems().Count;
    }
}
