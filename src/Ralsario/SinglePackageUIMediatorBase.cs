/*
 * Binds the single-package UI view to scene actions. The constructor subscribes the intro, close,
 * mute and back buttons. The intro click loads the current marker's content and ring sprites
 * through LoaderCtrl and clears the previous marker's cached entries. Mute goes to the shared
 * scene clips. Back turns off the Vuforia tracker and loads the main scene. The marker comes from
 * the scene controller singleton, so the intro does nothing until a marker has been found.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
namespace Ralsario
{
public class SinglePackageUIMediatorBase : Mediator, IMediator
{
    /// <summary>
    /// Tracks which marker's sprites are shown now and which were shown before, so a repeated click
    /// reuses them and a new marker releases the old ones.
    /// </summary>
    private string curMarkname = string.Empty;
    private string lastMarkname = string.Empty;
    #region 介绍内容前缀路径以及名字前缀路径
    protected string assetrootpath = "wanguobuilding";

    protected string introduceassetrelativepath = "texture/buildingintroduce/wanguobuilding/content";

    protected string ringassetrelativepath = "texture/buildingintroduce/wanguobuilding/top left corner ring";

    protected string introduceuiabnameprefix = "uiwanguobuildingintroduce";
    protected string ringuiabnameprefix = "uiwanguobuildingintroducering";
    #endregion
    /// <summary>
    /// If the view is null, no listeners are attached. Otherwise all four buttons must be assigned.
    /// </summary>
    public SinglePackageUIMediatorBase(string mediatorname, Ralsario.SinglePackageUIBase View) : base(mediatorname, View)
    {
        if (View == null)
        {
            return;
        }
        View.introduce.onClick.AddListener(OnClick_Introduce);
        View.introduceclose.onClick.AddListener(OnClick_Closeintroduce);
        View.suona.onClick.AddListener(OnClick_Suona);
        View.backbtn.onClick.AddListener(OnClick_Backbtn);

    }

    /// <summary>
    /// Hides the base View with a typed cast of ViewComponent, giving null if the component is not
    /// a SinglePackageUIBase.
    /// </summary>
    public new Ralsario.SinglePackageUIBase View
    {
        get
        {
            return ViewComponent as Ralsario.SinglePackageUIBase;
        }
    }

    public void OnClick_Introduce()
    {
        Transform curMark = MonoSingleton<Ralsario.SinglePackageSceneControllerBase>.Instance.GetCurMark();
        if (curMark == null)
        {
            return;
        }

        // The canvas opens before the same-marker check, so a repeated click just shows the
        // sprites already set.
        View.EnableIntrocuceCanvas(true);
        string curmarkname = curMark.name;
        // First click on A: last "" and current "A", so A loads with nothing cleared. A second
        // click on A returns early. A click after B is found: last "A" and current "B", so A's
        // entries are cleared and B loads.
        lastMarkname = curMarkname;
        curMarkname = curmarkname;

        if (curMarkname.Equals(lastMarkname))
        {
            return;
        }

        if (!lastMarkname.Equals(string.Empty))
        {
            MonoSingleton<LoaderCtrl>.Instance.Clear(introduceuiabnameprefix + lastMarkname);
            MonoSingleton<LoaderCtrl>.Instance.Clear(ringuiabnameprefix + lastMarkname);
        }

        string introduceassetname = introduceuiabnameprefix + curmarkname;
        string ringassetname = ringuiabnameprefix + curmarkname;

        // With the defaults and mark "A", this gives
        // "wanguobuilding/texture/buildingintroduce/wanguobuilding/content/uiwanguobuildingintroduceA".
        string assetpath = assetrootpath + "/" + introduceassetrelativepath + "/" + introduceassetname;

        Sprite introducesprite = MonoSingleton<LoaderCtrl>.Instance.GetAsset<Sprite>(assetpath, false);

        assetpath = assetrootpath + "/" + ringassetrelativepath + "/" + ringassetname;

        Sprite ringsprite = MonoSingleton<LoaderCtrl>.Instance.GetAsset<Sprite>(assetpath, false);
        // Setintroduce takes the ring sprite first and the content sprite second.
        View.Setintroduce(ringsprite, introducesprite);
    }
    public void OnClick_Closeintroduce()
    {
        View.EnableIntrocuceCanvas(false);
    }
    public void OnClick_Suona()
    {
        NoMonoSingleton<Ralsario.SinglePackageSceneClipsBase>.Instance.Muteintroclip();
    }

    public void OnClick_Backbtn()
    {
        // The tracker is turned off before the scene switch, so no found or lost events arrive
        // during loading.
        NoMonoSingleton<Global>.Instance.EnableVuforiaTracker(false);
        NoMonoSingleton<ZJUtility>.Instance.CutScene_Unsynchno("scenes/main", SceneloadingController.LoadingTYPE.twoD);
    }
}
}
