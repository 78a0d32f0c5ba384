/*
 * Bottom-bar item that wires its child "clear" and "content" buttons in Start and forwards clicks
 * to MainController. The clear button passes the GameObject name, and the content button passes
 * the item itself. Setcontent looks up the content Image on first use, so it may run before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bottomitem : MonoBehaviour
{
    private Image roll;
    private Button clearbtn;
    private Button contentbtn;
    private Image content;
    private Image clear;
    private bool jumpscene;
    private string packagename = string.Empty;

    void Start()
    {
        clearbtn = transform.FindChild("clear").GetComponent<Button>();
        clearbtn.onClick.AddListener(OnClick_Clearbtn);
        contentbtn = transform.FindChild("content").GetComponent<Button>();
        contentbtn.onClick.AddListener(OnClick_Contentbtn);
    }

    /// <summary>
    /// 设置和获取内容.
    /// </summary>
    /// <param name="s"></param>
    public void Setcontent(Sprite s)
    {
        if (content == null)
        {
            content = transform.FindChild("content").GetComponent<Image>();
        }
        content.sprite = s;
    }

    /// <summary>
    /// Relies on Setcontent having run first; until then content is null.
    /// </summary>
    public Sprite Getcontent()
    {
        return content.sprite;
    }

    /// <summary>
    /// 删除物体.
    /// </summary>
    private void OnClick_Clearbtn()
    {
        // name is the GameObject name, which Bottomitemspanel sets to the sprite's name.
        MainController.Instance.OnClickClearBtns(name);
    }

    /// <summary>
    /// 进入场景.
    /// </summary>
    private void OnClick_Contentbtn()
    {
        MainController.Instance.OnClickBottmbtn(this);
    }
}
