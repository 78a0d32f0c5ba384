/*
 * Runs the lobby screen. Awake wires three PureMVC mediators and two proxies into MainFacade, and
 * Start loads the bottom-item configuration from JSON. A bottom-item click passes through
 * OnClickBottmbtn into ShowIntroduce, which records confirm and cache state on the item's config.
 * It then does one of three things: checks the cached introduction's version and loads its image,
 * downloads the introduction, or goes straight to ConfirmOrDownloadOrCutscene. That method checks
 * the scene package the same way, then loads a scene, starts an in-lobby experience, or opens the
 * "confirm" scene. The flows share curbottomIteminfo, curAbinfo, the isprogress flag and the
 * current and last item names.
 */
using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class MainController : MonoSingleton<MainController> {
    /// <summary>
    /// 下载文本
    /// </summary>
    [SerializeField]
    private Text downloadtext;
    /// <summary>
    /// 是否正在处理
    /// </summary>
    private bool isprogress;
    /// <summary>
    /// 提示
    /// </summary>
    [SerializeField]
    private Image tip;
    /// <summary>
    /// 主按钮面板
    /// </summary>
    [SerializeField]
    private MainbtnsPanel mainbtnspanel;
    /// <summary>
    /// 主按钮面板数据
    /// </summary>
    [SerializeField]
    private MainbtnsData mainbtnpaneldata;
    /// <summary>
    /// 底部item面板
    /// </summary>
    [SerializeField]
    private Bottomitemspanel bottomitemspanel;
    /// <summary>
    /// 底部item数据
    /// </summary>
    [SerializeField]
    private BottomitemData bottomitenpaneldata;
    /// <summary>
    /// 图文介绍面板
    /// </summary>
    [SerializeField]
    private LobbyroomIntroducePanel introducePanel;

    /// <summary>
    /// 当前底部Item
    /// </summary>
    private Bottomitem curBottomitem;
    /// <summary>
    /// 当前底部item的资源信息
    /// </summary>
    private AbInfo curAbinfo;
    /// <summary>
    /// 当前大厅底部按钮数据集
    /// </summary>
    private LobbybottomiconinfoModel bottomiteminfos;
    /// <summary>
    /// 当前大厅底部按钮链表类型集
    /// </summary>
    private List<LobbybottomiconModel> bottomiteminfosList;
    /// <summary>
    /// 当前底部按钮信息
    /// </summary>
    private LobbybottomiconModel curbottomIteminfo;

    /// <summary>
    /// 主按钮面板Mediator
    /// </summary>
    private MainbtnsPanelMediator mainbtnpanelMediator;
    /// <summary>
    /// 当前底部按钮Mediator
    /// </summary>
    private BottomitemspanelMediator bottomitempanelMediator;
    /// <summary>
    /// 当前的图文竹简
    /// </summary>
    private LobbyroomIntroducePanelMediator introducePanelMediator;
    /// <summary>
    /// 介绍信息
    /// </summary>
    private IntroduceInfo curIntroduceInfo = new IntroduceInfo() {
        introduce = null,
        roll = null,
        name = string.Empty
    };
    /// <summary>
    /// 当前底部Item名字
    /// </summary>
    private string curBottomitemname = string.Empty;
    /// <summary>
    /// 上一个底部Item名字
    /// </summary>
    private string lastBottomitemname = string.Empty;

    /// <summary>
    /// IM消息
    /// </summary>
    private List<LobbyroomIMsg> msgs = new List<LobbyroomIMsg>();

    /// <summary>
    /// Root of the "lobbybottomiteminfo" JSON; JsonUtility fills lobbybottomicon from the JSON key
    /// of the same name.
    /// </summary>
    [Serializable]
    public class LobbybottomiconinfoModel {
        public LobbybottomiconModel[] lobbybottomicon;
    }

    /// <summary>
    /// One bottom item's configuration. Getbottomiteminfo returns the object held in
    /// bottomiteminfosList, so the flags that ShowIntroduce writes (besuccessconfirm,
    /// exitscenecache, exitintroducecache) stay on it for later clicks and for the listeners that
    /// receive it.
    /// </summary>
    [Serializable]
    public class LobbybottomiconModel {
        /// <summary>
        /// Matched against the clicked Bottomitem's name, and also used as the folder and file name
        /// of the introduction image.
        /// </summary>
        public string name;
        public string packagename;
        public bool jumpscene;
        public string toscenename;
        /// <summary>
        /// When an item runs in the lobby instead of jumping to a scene, only "technique" and
        /// "arfree" are acted on.
        /// </summary>
        public string group;
        public bool hasintroduce;
        public bool isneedconfirm;
        /// <summary>
        /// False means the item has an introduction only; ConfirmOrDownloadOrCutscene shows a tip
        /// instead of running it.
        /// </summary>
        public bool release;

        public bool exitintroducecache;
        public bool exitscenecache;

        public bool besuccessconfirm;
    }

    /// <summary>
    /// 图文介绍竹简中的介绍信息
    /// </summary>
    public class IntroduceInfo {
        public string name;
        public Sprite roll;
        public Sprite introduce;

        /// <summary>
        /// Resources.UnloadUnusedAssets lets Unity free the sprites dropped here once nothing else
        /// references them.
        /// </summary>
        public void Clear() {
            name = "";
            roll = null;
            introduce = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Runs before MainbtnsPanel.Start, which copies the click delegates that
    /// MainbtnsPanelMediator.OnRegister assigns; registering after that Start would leave the
    /// buttons with whatever delegates were set at that moment.
    /// </summary>
    private void Awake() {
        MainFacade mApp = MainFacade.Instance as MainFacade;
        if (mainbtnpanelMediator == null) {
            mainbtnpanelMediator = new MainbtnsPanelMediator(mainbtnspanel);
        }
        if (bottomitempanelMediator == null) {
            bottomitempanelMediator = new BottomitemspanelMediator(bottomitemspanel);
        }
        if (introducePanelMediator == null) {
            introducePanelMediator = new LobbyroomIntroducePanelMediator(introducePanel);
        }

        mApp.RegisterMediator(mainbtnpanelMediator);
        mApp.RegisterProxy(new MainbtnsDataProxy(mainbtnpaneldata));

        mApp.RegisterMediator(bottomitempanelMediator);
        mApp.RegisterProxy(new BottomitemDataProxy(bottomitenpaneldata));
        mApp.RegisterMediator(introducePanelMediator);
        // Sends startcmd, which MainFacade.InitializeFacade mapped to StartCommand.
        mApp.Start();

        NoMonoSingleton<ConfirmController>.Instance.Start();
        MonoSingleton<CacheController>.Instance.Init();
    }

    private void Start() {
        // The config must be loaded before any bottom-item click, because Getbottomiteminfo builds
        // its list from bottomiteminfos on first use.
        LoadBottomitemInfo();

        // The introduction panel mediator is the listener that receives the item config once the
        // introduction image has loaded.
        msgs.Add(introducePanelMediator);
    }

    /// <summary>
    /// 加载底部Item信息
    /// </summary>
    private void LoadBottomitemInfo() {
        // The resource must exist; a null TextAsset makes the next line throw.
        TextAsset textAsset = Resources.Load<TextAsset>("lobbybottomiteminfo");
        string str = textAsset.text;
        bottomiteminfos = JsonUtility.FromJson<LobbybottomiconinfoModel>(str);
    }

    private void OnDestroy() {
        Facade.Instance.RemoveMediator(MainbtnsPanelMediator.NAME);

        Facade.Instance.RemoveProxy(MainbtnsDataProxy.NAME);
        Facade.Instance.RemoveMediator(BottomitemspanelMediator.NAME);
        Facade.Instance.RemoveProxy(BottomitemDataProxy.NAME);
        Facade.Instance.RemoveMediator(LobbyroomIntroducePanelMediator.NAME);
        // Resetting to ENV.None lets the next SetEnv call proceed, since SetEnv returns early when
        // the mode is unchanged.
        NoMonoSingleton<Global>.Instance.curEnv = ENV.None;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Delete)) {
            Debug.Log("删除一切保存的注册表信息");
            // Clears every PlayerPrefs key of the app, whatever code stored it.
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// 设置环境
    /// </summary>
    /// <param name="nextEnv">Next env.</param>
    public void SetEnv(ENV nextEnv) {
        // Re-selecting the active mode changes nothing.
        if (nextEnv.Equals(NoMonoSingleton<Global>.Instance.curEnv)) return;
        // Clearing both names lets a previously clicked bottom item be clicked again in the new
        // mode.
        curBottomitemname = lastBottomitemname = string.Empty;
        // AR models and effects are kept only when switching into FreeAR itself.
        if (!nextEnv.Equals(ENV.FreeAR)) {
            MonoSingleton<Ralsario.Freetrail.FreetrialController>.Instance.Clearmodel();
            MonoSingleton<Ralsario.Freetrail.FreetrialController>.Instance.Cleareffect();
        }
        MonoSingleton<TechniqueshowController>.Instance.Clear();
        MainbtnsDataProxy mainbtnproxy = Facade.Instance.RetrieveProxy(MainbtnsDataProxy.NAME) as MainbtnsDataProxy;
        MainbtnsPanelMediator panelMediator = Facade.Instance.RetrieveMediator(MainbtnsPanelMediator.NAME) as MainbtnsPanelMediator;

        Dictionary<string, Sprite> dic = mainbtnproxy.Getsprites();
        // Must run before curEnv is updated. SetMainBtnsprite uses curEnv to restore the old
        // mode's normal sprite and nextEnv to set the new mode's lock sprite. For example, going
        // from FreeAR to Technique puts "ar free" on the first button and "technique show-lock" on
        // the fifth.
        panelMediator.View.SetMainBtnsprite(nextEnv, dic);
        NoMonoSingleton<Global>.Instance.curEnv = nextEnv;

        BottomitemspanelMediator bottompanelMediator = Facade.Instance.RetrieveMediator(BottomitemspanelMediator.NAME) as BottomitemspanelMediator;

        // Refreshes the bottom items after the new mode is stored.
        bottompanelMediator.Setitem();
    }

    /// <summary>
    /// 清除扫描的数据包
    /// </summary>
    /// <param name="btnname"></param>
    public void OnClickClearBtns(string btnname) {
        // btnname must be a configured item name; a null config would throw on the next line.
        LobbybottomiconModel bottomiconModel = Getbottomiteminfo(btnname);
        string packagename = bottomiconModel.packagename;
        AbInfo abinfo = NoMonoSingleton<FileReader>.Instance.Getabinfo(packagename);
        // Packages without resource info have nothing to delete, so no dialog appears.
        if (abinfo == null) return;
        MessageBoxConfirm.Instance.Show(NoMonoSingleton<Global>.Instance.Apptips[0], "确定", "取消", delegate () {
            string localpath = abinfo.localpath;
            // Deletes the whole folder that holds the package file, not only the file, then shows
            // Apptips[1]; cancelling does nothing.
            string dirname = Path.GetDirectoryName(localpath);
            NoMonoSingleton<FileHelper>.Instance.DelectDir(dirname);
            MessageBox.Instance.Show("星河公司提示", NoMonoSingleton<Global>.Instance.Apptips[1], 2f);
        }, null);
    }


    /// <summary> 
    /// 按钮被点到时候
    /// </summary>
    public void OnClickBottmbtn(Bottomitem item) {
        // A repeated click on the same item is ignored until the download callback or a mode
        // switch resets both names to empty.
        lastBottomitemname = curBottomitemname;
        curBottomitemname = item.name;
        if (curBottomitemname.Equals(lastBottomitemname)) return;
        // The name is stored before the checks below, so a second click on an unconfigured item,
        // or on one with an empty package name, is also ignored.
        curBottomitem = item;
        string itemname = curBottomitem.name;
        OnEnableTips(false);
        curbottomIteminfo = Getbottomiteminfo(itemname);
        if (curbottomIteminfo == null) {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("底部item信息未配置", MyHelper.MsgType.normal);
            return;
        }
        string packagename = curbottomIteminfo.packagename;
        // Items with an empty package name stop here with no message.
        if (packagename.Equals(string.Empty)) return;
        ShowIntroduce();
    }

    private void ShowIntroduce() {
        string packagename = curbottomIteminfo.packagename;
        // Kept in curAbinfo for the version and download paths used below and in
        // ConfirmOrDownloadOrCutscene.
        curAbinfo = NoMonoSingleton<FileReader>.Instance.Getabinfo(packagename);
        if (curAbinfo == null) {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("图文介绍正在准备中!", MyHelper.MsgType.normal);
            MessageBox.Instance.Show("星河公司提示", NoMonoSingleton<Global>.Instance.Apptips[2], 2f);
            return;
        }
        // A local confirmation is checked first; IsConfirm is asked only when the local one is
        // missing.
        bool isconfirm = NoMonoSingleton<ConfirmController>.Instance.IsLocaConfirm(packagename);
        if (!isconfirm) {
            isconfirm = NoMonoSingleton<ConfirmController>.Instance.IsConfirm(packagename);
        }
        // Written into the shared config object, so later flows and listeners see the latest
        // result.
        curbottomIteminfo.besuccessconfirm = isconfirm;
        bool cachescene = MonoSingleton<CacheController>.Instance.BesceneassetExitcache(packagename);
        curbottomIteminfo.exitscenecache = cachescene;

        bool hasintroduce = curbottomIteminfo.hasintroduce;
        if (hasintroduce) {
            bool cacheintroduce = MonoSingleton<CacheController>.Instance.BeintroduceExitcache(packagename);
            curbottomIteminfo.exitintroducecache = cacheintroduce;
            if (cacheintroduce) {
                string cachepath = curAbinfo.localintroduceversionpath;
                NoMonoSingleton<MyHelper>.Instance.MyDebugLog("存在--" + curBottomitem.name + "--de图文介绍的缓存文件", MyHelper.MsgType.normal);
                string clientversion = NoMonoSingleton<FileHelper>.Instance.GetstringFromFile(cachepath);
                // Trimming removes whitespace, such as a trailing newline from the version file,
                // before the comparison.
                clientversion = clientversion.Trim();
                string serverversion = curAbinfo.serverintroduceversionpath;
                string fromUrl = curAbinfo.serverintroducepath;
                string localpath = curAbinfo.localintroducepath;
                // The rest of this flow runs only when ConfirmVersion invokes the callback. It
                // receives the cached version, the server version path, the download URL and the
                // local path.
                StartCoroutine(MonoSingleton<VersionConfirmHelper>.Instance.ConfirmVersion(clientversion, serverversion, fromUrl, localpath, delegate {
                    Sprite roll = curBottomitem.Getcontent();
                    curIntroduceInfo.roll = roll;
                    curIntroduceInfo.name = curbottomIteminfo.name;
                    // For example, for item "robot" under root R, the image is read from
                    // "R/robot/introduce/robot.jpg".
                    string dirname = Getroot() + "/" + curbottomIteminfo.name + "/introduce";
                    string imagepath = dirname + "/" + curbottomIteminfo.name + ".jpg";
                    StartCoroutine(LoadIntroduceSprite(imagepath, delegate {
                        // On success the main UI is hidden and each listener in msgs gets the item
                        // config; if the image fails to load, neither happens.
                        ShowMainUI(false);
                        for (int i = 0; i < msgs.Count; i++) {
                            msgs[i].OnRecevie(curbottomIteminfo);
                        }
                    }));
                }));
            } else {
                // isprogress allows one download at a time. It is cleared when the download ends.
                if (isprogress) return;
                isprogress = true;
                // The download callback only unpacks the archive and resets the names and
                // isprogress. It does not show the introduction, so another click on the item is
                // needed.
                DownloadFromServer(curAbinfo.serverintroducepath, curAbinfo.localintroducepath);
            }
        } else {
            // Items without an introduction go directly to the experience flow.
            OnClickIntobtn();
        }
    }

    /// <summary>
    /// 体验按钮按下
    /// </summary>
    public void OnClickIntobtn() {
        ConfirmOrDownloadOrCutscene();
    }

    public void ConfirmOrDownloadOrCutscene() {
        bool isrelease = curbottomIteminfo.release;
        if (!isrelease) {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("这是没有体验场景的项!(后续不会做的，只有个介绍)", MyHelper.MsgType.normal);
            MessageBox.Instance.Show("星河公司提示", NoMonoSingleton<Global>.Instance.Apptips[2], 2f);
            return;
        }
        // Fetched again because this method is also reached through OnClickIntobtn. The package
        // must have resource info, since curAbinfo is dereferenced below.
        curAbinfo = NoMonoSingleton<FileReader>.Instance.Getabinfo(curbottomIteminfo.packagename);
        // isprogress is set here and cleared only on the in-lobby branch or when a download ends.
        // Scene loads leave it set.
        if (isprogress) return;
        isprogress = true;
        string cachepath = curAbinfo.localversionpath;
        // Whether the local version file exists decides between checking for updates and
        // downloading the whole package. A fresh download does not continue into a scene, so the
        // user clicks again afterwards.
        bool isCacheExits = NoMonoSingleton<FileHelper>.Instance.isFileExist(cachepath);
        if (isCacheExits) {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("有缓存文件", MyHelper.MsgType.normal);
            string clientversion = NoMonoSingleton<FileHelper>.Instance.GetstringFromFile(cachepath);
            clientversion = clientversion.Trim();
            string serverversion = curAbinfo.serverversionpath;
            string url = curAbinfo.server;
            string localpath = curAbinfo.localpath;
            StartCoroutine(MonoSingleton<VersionConfirmHelper>.Instance.ConfirmVersion(clientversion, serverversion, url, localpath, delegate () {
                NoMonoSingleton<MyHelper>.Instance.MyDebugLog("无需更新场景资源", MyHelper.MsgType.normal);
                string packagename = curbottomIteminfo.packagename;
                string toScenename = curbottomIteminfo.toscenename;
                bool isneedconfirm = curbottomIteminfo.isneedconfirm;
                string itemname = curbottomIteminfo.name;
                string itemgroup = curbottomIteminfo.group;
                // Without confirmation, jumpscene loads toscenename. Otherwise the group picks the
                // in-lobby controller, any other group does nothing, and isprogress is cleared
                // because no scene load follows.
                if (!isneedconfirm) {
                    bool jumpscene = curbottomIteminfo.jumpscene;
                    if (jumpscene) Go(toScenename);
                    else {
                        if (itemgroup.Equals("technique")) {
                            MonoSingleton<TechniqueshowController>.Instance.OnClickBottomfreebtn(itemname);
                        }
                        else if (itemgroup.Equals("arfree")) {
                            MonoSingleton<Ralsario.Freetrail.FreetrialController>.Instance.OnClickBottomfreebtn(itemname);

                        }

                        isprogress = false;
                    }
                } else {
                    // Checks local confirmation, then detour, then online confirmation, and loads
                    // the target scene on the first that passes.
                    bool bebase = NoMonoSingleton<ConfirmController>.Instance.IsLocaConfirm(packagename);
                    if (bebase) Go(toScenename);
                    else {
                        bool bedetour = NoMonoSingleton<ConfirmController>.Instance.IsDetour(packagename);
                        if (bedetour) Go(toScenename);
                        else {
                            bool beconfirm = NoMonoSingleton<ConfirmController>.Instance.IsConfirm(packagename);
                            if (beconfirm) Go(toScenename);
                            else {
                                // The package name is stored on ConfirmController before the
                                // "confirm" scene is loaded.
                                NoMonoSingleton<ConfirmController>.Instance.curConfirmpackagename = packagename;
                                Go("confirm");
                            }
                        }
                    }
                }
            }));
        } else {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("无缓存文件,开始下载资源", MyHelper.MsgType.normal);
            DownloadFromServer(curAbinfo.server, curAbinfo.localpath);
        }
    }

    public void DownloadFromServer(string fromUrl, string localpath) {
        // localpath is split into folder and file name for the download device; completion is
        // handled by the factory delegate.
        string dirname = Path.GetDirectoryName(localpath);
        string filename = Path.GetFileName(localpath);
        FilesFactory factory = new FilesFactory("AbFile");
        // Runs with the saved file's full name. It clears the progress text, resets both item
        // names so the item can be clicked again, unpacks the archive and frees isprogress.
        factory.loadAssetDelegate = delegate (string fullname) {
            downloadtext.text = string.Empty;
            curBottomitemname = lastBottomitemname = string.Empty;

            Unpack(fullname);
            isprogress = false;
        };
        DownLoadDevice device = factory.CreateDownloadDevice();
        // The factory is added as an observer before the download starts.
        device.AddObserver(factory);
        device.downloading = Downloading;
        device.DownLoadFileFromServer(fromUrl, dirname, filename);
    }

    private void Downloading(WWW www) {
        if (downloadtext == null) return;
        // Progress is truncated to a whole percent; for example, progress 0.456 shows 45%.
        downloadtext.text = "正在下载资源:" + (int)(www.progress * 100) + "%,请稍后";
    }

    public void OnEnableTips(bool enable) {
        if (tip == null) return;
        tip.enabled = enable;
    }

    private void Go(string scenename) {
        // Scene names are prefixed with "scenes/", so Go("confirm") loads "scenes/confirm" behind
        // the 2D loading screen.
        NoMonoSingleton<ZJUtility>.Instance.CutScene_Unsynchno("scenes/" + scenename, SceneloadingController.LoadingTYPE.twoD);
    }

    private LobbybottomiconModel Getbottomiteminfo(string itemname) {
        // Builds the list from the JSON array on the first lookup, so LoadBottomitemInfo must have
        // run. Find returns the first item whose name matches exactly, or null.
        if (bottomiteminfosList == null) {
            bottomiteminfosList = new List<LobbybottomiconModel>(bottomiteminfos.lobbybottomicon);
        }
        return bottomiteminfosList.Find(delegate (LobbybottomiconModel item) {
            return item.name == itemname;
        });
    }

    private bool Unpack(string fullname) {
        // Unpacks into the archive's own folder and deletes the archive only when unpacking
        // succeeded, so a failed archive stays on disk.
        string dir_name = Path.GetDirectoryName(fullname) + "/";
        bool b = ZipHelper.UnpackFiles(fullname, dir_name);
        if (b) {
            //删除压缩包
            NoMonoSingleton<FileHelper>.Instance.Delefile(fullname);
        }
        return b;
    }

    private IEnumerator LoadIntroduceSprite(string fullname, Action doneAction) {
        fullname = "file://" + fullname;
        WWW www = new WWW(fullname);
        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error)) {
            Texture2D texture = www.texture;
            // The sprite covers the whole texture with a centred pivot and replaces
            // curIntroduceInfo.introduce.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            curIntroduceInfo.introduce = sprite;
            if (doneAction != null) {
                doneAction();
            }
        }
        // Disposed whether loading succeeded or not.
        www.Dispose();
    }

    /// <summary>
    /// 主UI显示
    /// </summary>
    /// <param name="beshow">就是显示还是不显示</param>
    public void ShowMainUI(bool beshow) {
        // Toggles the GameObjects of the main-button and bottom-item panels together; the
        // introduction panel is not changed here.
        mainbtnpanelMediator.ShowView(beshow);
        bottomitempanelMediator.ShowView(beshow);
    }

    /// <summary>
    /// 获取介绍信息
    /// </summary>
    /// <returns>The cur introduce info.</returns>
    public IntroduceInfo GetcurintroduceInfo() {
        // Returns the same object each time; ShowIntroduce and LoadIntroduceSprite fill it in
        // place.
        return curIntroduceInfo;
    }
    /// <summary>
    /// 下载文件的根路径
    /// </summary>
    /// <returns></returns>
    public string Getroot() {
        return NoMonoSingleton<Global>.Instance.GetPathroot();
    }
}
