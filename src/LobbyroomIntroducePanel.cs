using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图文介绍竹简: 子节点 roll, introduce (Image), name (Text), close btn, into btn (Button)
/// </summary>
public class LobbyroomIntroducePanel : MonoBehaviour
{
    /// <summary>
    /// 关闭委托
    /// </summary>
    public Action closeDelegate;

    /// <summary>
    /// 进入体验委托
    /// </summary>
    public Action intoDelegate;

    private void Start()
    {
        transform.FindChild("close btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            closeDelegate();
        });
        transform.FindChild("into btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            intoDelegate();
        });
    }

    public void Setinfo(string itemname, Sprite roll, Sprite introduce)
    {
        transform.FindChild("roll").GetComponent<Image>().sprite = roll;
        transform.FindChild("introduce").GetComponent<Image>().sprite = introduce;
        transform.FindChild("name").GetComponent<Text>().text = itemname;
    }
}
