/*
 * Two-button confirm dialog spawned once from a prefab. Each Show resets the text and button
 * labels. It then hands MBCConfirm a pair of wrappers that hide the box before running the
 * caller's optional actions.
 */
using MessagxBoxConfirmConfirm;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 确认框: 内容加左右两个按钮, 点任一按钮关闭并执行对应的方法
/// </summary>
public class MessageBoxConfirm : MonoSingleton<MessageBoxConfirm>
{
    private const string prefabpath = "prefabs/UI/common/messageboxconfirm canvas";

    private GameObject box;
    private Text contenttext;
    private MBCConfirm confirm;

    public void Show(string text, string left, string right, UnityAction OnLeft = null, UnityAction OnRight = null)
    {
        if (box == null)
        {
            // Created on the first Show and kept. The content text and MBCConfirm are looked up
            // only once.
            box = SpawnObjectTool.Instance.SpawnGameObject(prefabpath, transform, false);
            contenttext = box.transform.Find("content").GetComponent<Text>();
            confirm = box.GetComponentInChildren<MBCConfirm>();
        }
        box.SetActive(true);
        contenttext.text = text;
        confirm.Setstr(left, right);
        // 总是传入非空的方法, 这样上一次的监听都会被替换
        confirm.AddListener(delegate
        {
            box.SetActive(false);
            if (OnLeft != null) OnLeft();
        }, delegate
        {
            box.SetActive(false);
            if (OnRight != null) OnRight();
        });
    }
}
