/*
 * Timed message box. Show spawns the box prefab under this object on first use, fills in the title
 * and content, and starts a coroutine. The coroutine hides the box after the given number of
 * seconds and runs the callback. Only one timer runs at a time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框: 显示标题和内容, 过几秒后自动关闭并回调
/// </summary>
public class MessageBox : MonoSingleton<MessageBox>
{
    private const string prefabpath = "prefabs/UI/common/messagebox canvas";

    private GameObject box;
    private Text titletext;
    private Text contenttext;
    private Action pending;

    public void Show(string title, string text, float seconds, Action doneAction = null)
    {
        if (box == null)
        {
            // The box is spawned once and reused; later calls only update its texts.
            box = SpawnObjectTool.Instance.SpawnGameObject(prefabpath, transform, false);
            titletext = box.transform.Find("title").GetComponent<Text>();
            contenttext = box.transform.Find("content").GetComponent<Text>();
        }
        titletext.text = title;
        contenttext.text = text;
        box.SetActive(true);
        // 新的提示替换正在显示的提示, 被替换的提示算作已关闭
        Action replaced = pending;
        pending = doneAction;
        // Stopping the old coroutine prevents the replaced message's timer from hiding the new box
        // early or running its callback a second time.
        StopAllCoroutines();
        StartCoroutine(WaitClose(seconds, doneAction));
        if (replaced != null)
        {
            // The replaced callback runs after the new message is set up, so it runs while the new
            // box is showing.
            replaced();
        }
    }

    private IEnumerator WaitClose(float seconds, Action doneAction)
    {
        yield return new WaitForSeconds(seconds);
        box.SetActive(false);
        pending = null;
        if (doneAction != null)
        {
            doneAction();
        }
    }
}
