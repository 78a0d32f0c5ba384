/*
 * Mediator that fills the bottom item panel with a count chosen by the lobby's current mode.
 * Setitem looks up the BottomitemDataProxy through the facade, picks the getter that matches
 * Global.curEnv and passes the count to the view. ShowView only toggles the panel's GameObject.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 底部item面板: 按当前模式取数量并刷新面板
/// </summary>
public class BottomitemspanelMediator : Mediator, IMediator
{
    public new const string NAME = "BottomitemspanelMediator";

    public Bottomitemspanel View { get { return ViewComponent as Bottomitemspanel; } }

    public BottomitemspanelMediator(Bottomitemspanel view) : base(NAME, view)
    {
    }

    /// <summary>
    /// 按Global.curEnv取对应类别的数量; 其它模式没有item
    /// </summary>
    public void Setitem()
    {
        // The proxy is looked up on every call, so it must already be registered under
        // BottomitemDataProxy.NAME before Setitem runs in any listed mode.
        BottomitemDataProxy proxy = Facade.RetrieveProxy(BottomitemDataProxy.NAME) as BottomitemDataProxy;
        int total = 0;
        // ENV.None, and any mode not listed, leaves total at 0, so the view is set to zero items.
        switch (NoMonoSingleton<Global>.Instance.curEnv)
        {
            case ENV.FreeAR:
                total = proxy.Getarcount();
                break;
            case ENV.FreeVR:
                total = proxy.Getvrcount();
                break;
            case ENV.Producttry:
                total = proxy.Getproductcount();
                break;
            case ENV.Enterprise:
                total = proxy.Getenterprisecount();
                break;
            case ENV.Technique:
                total = proxy.Gettechniquecount();
                break;
        }
        View.Setitem(total);
    }

    public void ShowView(bool beshow)
    {
        View.gameObject.SetActive(beshow);
    }
}
