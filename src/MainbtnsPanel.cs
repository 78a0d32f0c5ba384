/*
 * Main mode-button bar. Start finds the five mode buttons and the arrow among its children, hands
 * each the click delegate the mediator assigned, and keeps the button images in a fixed order.
 * SetMainBtnsprite swaps the old and new modes' sprites. SetMainBtnPanelAction slides the bar
 * sideways with a DOTween animation and stores the new status in MainbtnsDataProxy.
 */
using DG.Tweening;
using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainbtnsPanel : MonoSingleton<MainbtnsPanel> {

    /// <summary>
    /// AR自由体验委托
    /// </summary>
    public Action arfreebtnDelegate;

    /// <summary>
    /// vr自由体验委托
    /// </summary>
    public Action vrfreebtnDelegate;

    /// <summary>
    /// 产品体验委托
    /// </summary>
    public Action producttryDelegate;

    /// <summary>
    /// 企业定制委托
    /// </summary>
    public Action enterpriseDelegate;

    /// <summary>
    /// 技术展示委托
    /// </summary>
    public Action techniqueshowDelegate;
    /// <summary>
    /// 滑动箭头
    /// </summary>
    MainbtnsBase smallarrowbtn;
    /// <summary>
    /// 滑动箭头委托方法
    /// </summary>
    public Action smallarrowDelegate;

    /// <summary>
    /// 按钮图片集合
    /// </summary>
    private List<Image> btnImages = new List<Image>();

    /// <summary>
    /// 是否处理中
    /// </summary>
    private bool isprocess;

    /// <summary>
    /// Delegates are copied into the buttons once here, so MainbtnsPanelMediator.OnRegister must
    /// have assigned them earlier; later changes to the fields do not reach the buttons.
    /// </summary>
    private void Start()
    {

        smallarrowbtn = this.transform.GetComponentInChildren<Smallarrowbtn>();
        smallarrowbtn.OnClickDelegate = smallarrowDelegate;

        MainbtnsBase arfreebtn = this.transform.GetComponentInChildren<Arfreebtn>();
        arfreebtn.OnClickDelegate = arfreebtnDelegate;
        Image arfreebtnimage = arfreebtn.GetComponent<Image>();

        MainbtnsBase vrfreebtn = this.transform.GetComponentInChildren<Vrfreebtn>();
        vrfreebtn.OnClickDelegate = vrfreebtnDelegate;
        Image vrfreebtnbg = vrfreebtn.GetComponent<Image>();

        MainbtnsBase producttrybtn = this.transform.GetComponentInChildren<Producttrybtn>();
        producttrybtn.OnClickDelegate = producttryDelegate;
        Image producttryimage = producttrybtn.GetComponent<Image>();

        MainbtnsBase enterprisebtn = this.transform.GetComponentInChildren<Enterprisebtn>();
        enterprisebtn.OnClickDelegate = enterpriseDelegate;
        Image enterpriseimage = enterprisebtn.GetComponent<Image>();

        MainbtnsBase techniquebtn = this.transform.GetComponentInChildren<Techniqueshowbtn>();
        techniquebtn.OnClickDelegate = techniqueshowDelegate;
        Image techniquebtnimage = techniquebtn.GetComponent<Image>();

        // The index order (0 AR free, 1 VR free, 2 product try, 3 enterprise, 4 technique) is what
        // SetMainBtnsprite relies on.
        btnImages.Add(arfreebtnimage);
        btnImages.Add(vrfreebtnbg);
        btnImages.Add(producttryimage);
        btnImages.Add(enterpriseimage);
        btnImages.Add(techniquebtnimage);

    }

    public void SetMainBtnsprite(ENV nextEnv, Dictionary<string, Sprite> ss) {
        // Reads the mode still stored as current, so the caller must update curEnv only after this
        // call. ENV.None matches no case and leaves every button unchanged.
        switch (NoMonoSingleton<Global>.Instance.curEnv) {
            case ENV.FreeAR:
                btnImages[0].sprite = ss["ar free"];
                break;
            case ENV.FreeVR:
                btnImages[1].sprite = ss["vr free"];
                break;
            case ENV.Producttry:
                btnImages[2].sprite = ss["product try"];
                break;
            case ENV.Enterprise:
                btnImages[3].sprite = ss["enterprise"];
                break;
            case ENV.Technique:
                btnImages[4].sprite = ss["technique show"];
                break;

        }
        // Applies the lock sprite to the newly selected mode's button; a missing key makes the
        // dictionary lookup throw.
        switch (nextEnv) {
            case ENV.FreeAR:
                btnImages[0].sprite = ss["ar free-lock"];
                break;
            case ENV.FreeVR:
                btnImages[1].sprite = ss["vr free-lock"];
                break;
            case ENV.Producttry:
                btnImages[2].sprite = ss["product try-lock"];
                break;
            case ENV.Enterprise:
                btnImages[3].sprite = ss["enterprise-lock"];
                break;
            case ENV.Technique:
                btnImages[4].sprite = ss["technique show-lock"];
                break;
        }
    }

    /// <summary>
    /// mainbtnpanelaction
    /// </summary>
    /// <param name="curmainbtnstatus"></param>
    public void SetMainBtnPanelAction(MainBTNStatus curmainbtnstatus) {
        // Blocks another slide until the running tween completes and clears the flag.
        if (isprocess) return;
        isprocess = true;
        RectTransform rt = GetComponent<RectTransform>();

        Vector2 rtpos = rt.anchoredPosition;
        Vector2 tarpos = Vector2.zero;
        // The offset is the first button's width minus -8, i.e. width + 8. For example, a width of
        // 200 moves the bar 208 right for Hide and 208 left for Show.
        float snapx = btnImages[0].rectTransform.sizeDelta.x;
        float numx = -8f;
        if (curmainbtnstatus.Equals(MainBTNStatus.Hide))
        {
            tarpos = rtpos + new Vector2(snapx - numx, 0);
        }
        else
        {
            tarpos = rtpos - new Vector2(snapx - numx, 0);
        }

        rt.DOAnchorPos(tarpos, 1f)
            .SetAutoKill(true)
            .OnComplete(delegate () {
                // The arrow's horizontal flip is chosen by comparing the lengths of the target and
                // start anchored positions, so it depends on where the bar sits relative to its
                // anchor.
                if (tarpos.magnitude > rtpos.magnitude)
                {
                    smallarrowbtn.transform.localScale = Vector3.one;
                }
                else
                {
                    smallarrowbtn.transform.localScale = new Vector3(-1, 1, 1);
                }
                isprocess = false;
            });

        // The status is stored at once, before the tween finishes.
        MainbtnsDataProxy paneldata = Facade.Instance.RetrieveProxy(MainbtnsDataProxy.NAME) as MainbtnsDataProxy;
        paneldata.SetMainBtnStatus(curmainbtnstatus);
    }

    /// <summary>
    /// 开始按钮效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartAni() {

        SetMainBtnPanelAction(MainBTNStatus.Hide);
        yield return new WaitForSeconds(1);
        SetMainBtnPanelAction(MainBTNStatus.Show);
        yield return new WaitForSeconds(1);
        SetMainBtnPanelAction(MainBTNStatus.Hide);
    }
}
