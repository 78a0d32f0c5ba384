/*
 * Mediator for the intro panel. OnRegister wires the view's close and enter actions, and OnRecevie
 * shows the panel filled from MainController's current intro info. Both buttons hide the panel and
 * bring back the main UI. Only close clears the intro info; enter keeps it and then calls
 * OnClickIntobtn.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 图文介绍竹简: 介绍图片加载完后由MainController通知显示; 可关闭, 可进入体验
/// </summary>
public class LobbyroomIntroducePanelMediator : Mediator, IMediator, LobbyroomIMsg
{
    public new const string NAME = "LobbyroomIntroducePanelMediator";

    public LobbyroomIntroducePanel View { get { return ViewComponent as LobbyroomIntroducePanel; } }

    public LobbyroomIntroducePanelMediator(LobbyroomIntroducePanel view) : base(NAME, view)
    {
    }

    public override void OnRegister()
    {
        // The view calls these delegates without a null check, so registration must happen before
        // any button is clicked.
        View.closeDelegate = OnClick_close;
        View.intoDelegate = OnClick_into;
    }

    /// <summary>
    /// msg为当前底部item信息; 显示的内容取自MainController的介绍信息
    /// </summary>
    public void OnRecevie(object msg)
    {
        // The msg argument is not read; the content always comes from MainController.
        MainController.IntroduceInfo info = MonoSingleton<MainController>.Instance.GetcurintroduceInfo();
        View.gameObject.SetActive(true);
        View.Setinfo(info.name, info.roll, info.introduce);
    }

    private void OnClick_close()
    {
        View.gameObject.SetActive(false);
        MonoSingleton<MainController>.Instance.GetcurintroduceInfo().Clear();
        MonoSingleton<MainController>.Instance.ShowMainUI(true);
    }

    private void OnClick_into()
    {
        View.gameObject.SetActive(false);
        MonoSingleton<MainController>.Instance.ShowMainUI(true);
        MonoSingleton<MainController>.Instance.OnClickIntobtn();
    }
}
