/*
 * Input dialog spawned once from a prefab, with an input field, an OK button and a random button.
 * Show relabels the buttons and replaces their listeners with the given actions. The box stays
 * open until the caller calls Hide. GetInputboxstr, SetInputboxstr and Hide use fields set by the
 * first Show, so Show must have run at least once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 输入框: 一个输入栏和两个按钮, 由调用方决定何时关闭
/// </summary>
public class MessageBoxInputfield : MonoSingleton<MessageBoxInputfield>
{
    private const string prefabpath = "prefabs/UI/common/messageboxinputfield canvas";

    private GameObject box;
    private InputField inputfield;
    private Button okbtn;
    private Button randombtn;

    public void Show(string ok, string random, UnityAction OnOk, UnityAction OnRandom)
    {
        if (box == null)
        {
            box = SpawnObjectTool.Instance.SpawnGameObject(prefabpath, transform, false);
            inputfield = box.transform.Find("inputfield").GetComponent<InputField>();
            okbtn = box.transform.Find("ok btn").GetComponent<Button>();
            randombtn = box.transform.Find("random btn").GetComponent<Button>();
        }
        box.SetActive(true);
        // Each label is the first Text found under its button.
        okbtn.GetComponentInChildren<Text>().text = ok;
        randombtn.GetComponentInChildren<Text>().text = random;
        // Removing listeners first stops actions from earlier Show calls from firing as well.
        okbtn.onClick.RemoveAllListeners();
        okbtn.onClick.AddListener(OnOk);
        randombtn.onClick.RemoveAllListeners();
        randombtn.onClick.AddListener(OnRandom);
    }

    public string GetInputboxstr()
    {
        return inputfield.text;
    }

    public void SetInputboxstr(string str)
    {
        inputfield.text = str;
    }

    public void Hide()
    {
        box.SetActive(false);
    }
}
