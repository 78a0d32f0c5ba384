/*
 * Wraps MainbtnsData as a PureMVC proxy. It indexes the ten button sprites by asset name at
 * construction and reads or writes the bar's slide status.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

public class MainbtnsDataProxy : Proxy {

    public new static string NAME = "MainbtnsDataProxy";

    private MainbtnsData Model
    {
        get
        {
            return Data as MainbtnsData;
        }
    }

    private Dictionary<string, Sprite> dics = new Dictionary<string, Sprite>();

    public MainbtnsDataProxy(MainbtnsData data) : base(NAME,data) {
        Init();
    }

    public override void OnRegister()
    {
        Debug.Log(NAME + ":OnRegister ");
    }

    /// <summary>
    /// Keys are the sprites' asset names, which must equal the keys MainbtnsPanel.SetMainBtnsprite
    /// looks up, such as "ar free-lock". A duplicate name makes Add throw, and an unassigned sprite
    /// fails on .name.
    /// </summary>
    private void Init() {    
        dics.Add(Model.arfree.name, Model.arfree);
        dics.Add(Model.arfreelock.name, Model.arfreelock);

        dics.Add(Model.vrfree.name, Model.vrfree);
        dics.Add(Model.vrfreelock.name, Model.vrfreelock);

        dics.Add(Model.producttry.name, Model.producttry);
        dics.Add(Model.producttrylock.name, Model.producttrylock);
        dics.Add(Model.enterprise.name, Model.enterprise);
        dics.Add(Model.enterpriselock.name, Model.enterpriselock);

        dics.Add(Model.techniqueshow.name, Model.techniqueshow);
        dics.Add(Model.techniqueshowlock.name, Model.techniqueshowlock);
    }

    public Dictionary<string, Sprite> Getsprites() {
        // Returns the live dictionary, not a copy.
        return dics;
    }

    /// <summary>
    /// 状态设置
    /// </summary>
    /// <param name="nextstatus"></param>
    public void SetMainBtnStatus(MainBTNStatus nextstatus) {
        Model.curMainbtnstatus = nextstatus;
    }

    /// <summary>
    /// 获取当前的状态
    /// </summary>
    /// <returns></returns>
    public MainBTNStatus GetMainBtnStatus() {
        return Model.curMainbtnstatus;
    }
}
