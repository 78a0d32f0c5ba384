/*
 * Drives the main lobby: mode buttons fill the bottom bar, and items download, unpack and
 * version-check their packages before opening panels, videos or other scenes. The constructor and
 * Dispose clear RALSARIO_WWW before and after every test. Items lists the active bar children by
 * name, and Sprite reads a mode button's sprite. Local and Server map a file to the download root
 * and to its served copy, while State and Shown read the technique video's player state and
 * visibility.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test gets its own copy of the sample server (some change it).</summary>
[Collection("Host")]
public class LobbyTests : IDisposable
{
    const string Btns = "Canvas/mainbtns panel/";
    const string Bar = "Canvas/bottom scroll/bottom items";
    const string Bottom = Bar + "/";
    const string Video = "Canvas/technique video";
    const MediaPlayerCtrl.MEDIAPLAYER_STATE NotReady = MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, Ready = MediaPlayerCtrl.MEDIAPLAYER_STATE.READY,
        Playing = MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Paused = MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED;

    public LobbyTests() { Environment.SetEnvironmentVariable("RALSARIO_WWW", null); }
    public void Dispose() { Environment.SetEnvironmentVariable("RALSARIO_WWW", null); }

    static List<string> Items()
    {
        List<string> names = new List<string>();
        // Inactive children are left out, so only the items the mode shows are counted.
        foreach (Transform t in Host.Get(Bar).transform)
            if (t.gameObject.activeSelf) names.Add(t.name);
        return names;
    }

    static string Sprite(string button)
    {
        return Host.Get(Btns + button).GetComponent<Image>().sprite.name;
    }

    static string Local(string file) { return Global.Instance.GetPathroot() + "/" + file; }
    static string Server(string file) { return Host.WebRoot + "/www.appserver.example/web/appab/ralsario/" + file; }
    static string Text(string path) { return Host.Get(path).GetComponent<Text>().text; }
    static bool Active(string path) { return Host.Get(path).activeInHierarchy; }
    static MediaPlayerCtrl.MEDIAPLAYER_STATE State() { return Host.Get(Video).GetComponent<MediaPlayerCtrl>().GetCurrentState(); }
    static bool Shown() { return Host.Get(Video).GetComponent<RawImage>().enabled; }

    /// <summary>The lobby in that mode.</summary>
    static void Start(string mode)
    {
        Host.Start("main");
        Host.Do("click " + Btns + mode);
    }

    /// <summary>A click on the item, and the time its download or version check takes.</summary>
    static void Click(string item)
    {
        Host.Do("click " + Bottom + item + "/content");
        Host.Do("wait 0.2");
    }

    [Fact]
    public void ModeButtonsFillTheBottomPanelAndLockTheirSprite()
    {
        // Starting main logs "startcmd execute" and registers both mediators and both proxies with
        // the PureMVC facade.
        Assert.Contains("startcmd execute", Output.Of(() => Host.Start("main")));
        Assert.NotNull(Facade.Instance.RetrieveMediator(MainbtnsPanelMediator.NAME));
        Assert.NotNull(Facade.Instance.RetrieveMediator(BottomitemspanelMediator.NAME));
        Assert.NotNull(Facade.Instance.RetrieveProxy(MainbtnsDataProxy.NAME));
        Assert.NotNull(Facade.Instance.RetrieveProxy(BottomitemDataProxy.NAME));

        Host.Do("click " + Btns + "ar free");
        // The bar lists the mode's items in order, the pressed button switches to its "-lock"
        // sprite, and the environment becomes FreeAR.
        Assert.Equal(Scenes.Arfree, Items());
        Assert.Equal("ar free-lock", Sprite("ar free"));
        Assert.Equal(ENV.FreeAR, Global.Instance.curEnv);
        // Seven items: the content is wider than the six cells shown.
        Assert.Equal(700, ((RectTransform)Host.Get(Bar).transform).sizeDelta.x);
        Assert.Equal(600, ((RectTransform)Host.Get("Canvas/bottom scroll").transform).sizeDelta.x);

        Host.Do("click " + Btns + "technique show");
        Assert.Equal(Scenes.Technique, Items());
        Assert.Equal("ar free", Sprite("ar free"));
        Assert.Equal("technique show-lock", Sprite("technique show"));
        // The scroll view narrows for technique show's shorter list.
        Assert.Equal(200, ((RectTransform)Host.Get("Canvas/bottom scroll").transform).sizeDelta.x);

        Host.Do("click " + Btns + "vr free");
        Host.Do("click " + Btns + "product try");
        Host.Do("click " + Btns + "enterprise");
        Assert.Equal(Scenes.Enterprise, Items());
        Assert.Equal(ENV.Enterprise, Global.Instance.curEnv);
        // After several mode clicks only the last button is locked; every other button is back on
        // its plain sprite.
        Assert.Equal(new[] { "ar free", "vr free", "product try", "enterprise-lock", "technique show" },
            new[] { Sprite("ar free"), Sprite("vr free"), Sprite("product try"), Sprite("enterprise"), Sprite("technique show") });
    }

    [Fact]
    public void ClickingTheCurrentModeAgainKeepsItsItems()
    {
        Start("vr free");
        GameObject first = Host.Get(Bottom + "teldavex");
        Host.Do("click " + Btns + "vr free");
        // Clicking the current mode again keeps the same item objects instead of rebuilding them.
        Assert.Same(first, Host.Get(Bottom + "teldavex"));
        Assert.Equal("vr free-lock", Sprite("vr free"));
    }

    [Fact]
    public void LeavingArFreeClearsTheFreeTrialModel()
    {
        Start("ar free");
        Click("cube");
        Click("cube");
        Host.Do("wait 1");
        Assert.NotEqual(0, Host.Get("Free Content").transform.childCount);
        Host.Do("click " + Btns + "vr free");
        // Leaving AR free empties Free Content; once back, a single click is enough because the
        // package is already downloaded.
        Assert.Equal(0, Host.Get("Free Content").transform.childCount);
        Host.Do("click " + Btns + "ar free");
        Click("cube");
        Host.Do("wait 1");
        Assert.NotEqual(0, Host.Get("Free Content").transform.childCount);
    }

    [Fact]
    public void SmallArrowSlidesThePanelOutAndBackDroppingClicksDuringASlide()
    {
        Host.Start("main");
        RectTransform panel = (RectTransform)Host.Get("Canvas/mainbtns panel").transform;
        MainbtnsDataProxy data = (MainbtnsDataProxy)Facade.Instance.RetrieveProxy(MainbtnsDataProxy.NAME);
        Host.Do("click " + Btns + "smallarrow");
        // The status turns Hide at once; halfway through the slide the panel lies between 1 and
        // 127.
        Assert.Equal(MainBTNStatus.Hide, data.GetMainBtnStatus());
        Host.Do("wait 0.5");
        Assert.InRange(panel.anchoredPosition.x, 1f, 127f);
        Host.Do("click " + Btns + "smallarrow");
        // A click during the slide is dropped, so the status stays Hide, and the slide ends at 128
        // with the arrow unflipped.
        Assert.Equal(MainBTNStatus.Hide, data.GetMainBtnStatus());
        Host.Do("wait 0.6");
        Assert.Equal(128f, panel.anchoredPosition.x, 3);
        Assert.Equal(Vector3.one, Host.Get(Btns + "smallarrow").transform.localScale);

        Host.Do("click " + Btns + "smallarrow");
        // The next click shows the panel again, returns it to 0 and mirrors the arrow (x scale
        // -1).
        Assert.Equal(MainBTNStatus.Show, data.GetMainBtnStatus());
        Host.Do("wait 1.1");
        Assert.Equal(0f, panel.anchoredPosition.x, 3);
        Assert.Equal(new Vector3(-1, 1, 1), Host.Get(Btns + "smallarrow").transform.localScale);
    }

    [Fact]
    public void IntroduceDownloadsFirstThenShowsItsPanelWhichCloses()
    {
        Start("product try");
        Host.Do("click " + Bottom + "wanguobuilding/content");
        Host.Do("wait 0.02");
        // While downloading, the text shows a percentage; it is cleared when done, the jpg is
        // unpacked, the zip is deleted, and the panel is not shown yet.
        Assert.Matches("^正在下载资源:[0-9]+%,请稍后$", Text("Canvas/download text"));
        Host.Do("wait 0.2");
        Assert.Equal("", Text("Canvas/download text"));
        Assert.True(File.Exists(Local("wanguobuilding/introduce/wanguobuilding.jpg")));
        Assert.False(File.Exists(Local("wanguobuilding/introduce/introduce.zip")));
        Assert.False(Active("Canvas/introduce panel"));

        // The second click opens the panel and hides the mode buttons and the bar; the picture is
        // the unpacked 4 by 3 image.
        Click("wanguobuilding");
        Assert.True(Active("Canvas/introduce panel"));
        Assert.False(Active("Canvas/mainbtns panel"));
        Assert.False(Active(Bar));
        Assert.Equal("wanguobuilding", Host.Get("Canvas/introduce panel/roll").GetComponent<Image>().sprite.name);
        Texture2D picture = Host.Get("Canvas/introduce panel/introduce").GetComponent<Image>().sprite.texture;
        Assert.Equal(new[] { 4, 3 }, new[] { picture.width, picture.height });
        Assert.Equal("wanguobuilding", Text("Canvas/introduce panel/name"));

        Host.Do("click Canvas/introduce panel/close btn");
        Assert.False(Active("Canvas/introduce panel"));
        Assert.True(Active("Canvas/mainbtns panel"));
        Assert.True(Active(Bar));
    }

    [Fact]
    public void IntroducePanelEntersTheItem()
    {
        Start("product try");
        Click("wanguobuilding");
        Click("wanguobuilding");
        // The panel's into button downloads the item's own package: version.txt is unpacked and
        // the zip removed.
        Host.Do("click Canvas/introduce panel/into btn");
        Host.Do("wait 0.2");
        Assert.False(Active("Canvas/introduce panel"));
        Assert.True(Active("Canvas/mainbtns panel"));
        Assert.True(File.Exists(Local("wanguobuilding/version.txt")));
        Assert.False(File.Exists(Local("wanguobuilding/wanguobuilding.zip")));
    }

    [Fact]
    public void EnteringDownloadsUnpacksBesideAndDeletesTheZipThenGoesOnWhenTheVersionIsEqual()
    {
        Start("technique show");
        Click("papercut");
        Assert.True(File.Exists(Local("technique/version.txt")));
        Assert.True(File.Exists(Local("technique/video/papercut.mp4")));
        Assert.False(File.Exists(Local("technique/technique.zip")));
        // The first click only downloads; the player stays not ready until the next click finds an
        // equal version and loads the video.
        Assert.Equal(NotReady, State());

        Click("papercut");
        Assert.Equal(Ready, State());
    }

    [Fact]
    public void ANewerServerVersionDownloadsThePackageAgain()
    {
        Start("technique show");
        Click("papercut");
        File.Delete(Local("technique/video/papercut.mp4"));
        // A differing served version makes the next click download and unpack again, restoring the
        // deleted video.
        File.WriteAllText(Server("technique/version.txt"), "2.0");
        Click("papercut");
        Assert.True(File.Exists(Local("technique/video/papercut.mp4")));
        Assert.False(File.Exists(Local("technique/technique.zip")));
        Assert.Equal(Ready, State());
    }

    [Fact]
    public void AJumpsceneItemLoadsItsSceneBehindTheLoadingCanvas()
    {
        Start("vr free");
        // The registered loader creates a marker object, so the loop can tell when the scene has
        // arrived.
        Engine.RegisterScene("scenes/donateblood", delegate { new GameObject("donateblood scene"); });
        Click("donateblood");
        Host.Do("click " + Bottom + "donateblood/content");
        List<string> shown = new List<string>();
        // Collects each distinct progress text, for up to 300 frames: exactly 100 of them, 1%
        // through 100%, and the old Canvas is gone.
        for (int i = 0; i < 300 && Engine.Find("donateblood scene") == null; i++)
        {
            GameObject progress = Engine.Find("loading canvas/progress");
            if (progress != null && progress.GetComponent<Text>().text != "" && !shown.Contains(progress.GetComponent<Text>().text)) shown.Add(progress.GetComponent<Text>().text);
            Engine.Frame();
        }
        Assert.NotNull(Engine.Find("donateblood scene"));
        Assert.Null(Engine.Find("Canvas"));
        Assert.Equal(100, shown.Count);
        Assert.Equal("请稍候:1%...", shown[0]);
        Assert.Equal("请稍候:100%...", shown[99]);
    }

    [Fact]
    public void AnItemThatNeedsConfirmingLeadsToTheConfirmScene()
    {
        Start("product try");
        Click("pribenex");
        Click("pribenex");
        // The second click leads into the confirm scene with pribenex as the pending package, not
        // yet confirmed locally.
        Host.Do("wait 3");
        Assert.NotNull(Engine.Find("confirm"));
        Assert.Null(Engine.Find("Canvas"));
        Assert.Equal("pribenex", ConfirmController.Instance.curConfirmpackagename);
        Assert.False(ConfirmController.Instance.IsLocaConfirm("pribenex"));
    }

    [Fact]
    public void AnUnreleasedItemAndAPackageFileReaderLacksShowTheTipAndStop()
    {
        Start("enterprise");
        Click("customized");
        // The unreleased item shows tip 2; a mode switch and 2 s later the box is gone, and vrtour
        // shows the same tip, with neither folder created.
        Assert.Equal(Global.Instance.Apptips[2], Text("MessageBox/messagebox canvas/content"));
        Host.Do("click " + Btns + "vr free");
        Host.Do("wait 2");
        Assert.False(Active("MessageBox/messagebox canvas"));
        Click("vrtour");
        Assert.Equal(Global.Instance.Apptips[2], Text("MessageBox/messagebox canvas/content"));
        Assert.True(Active("MessageBox/messagebox canvas"));
        Assert.False(Directory.Exists(Local("customized")));
        Assert.False(Directory.Exists(Local("vrtour")));
    }

    [Fact]
    public void ASecondClickIsIgnoredUntilTheDownloadFinishes()
    {
        Start("technique show");
        Host.Do("click " + Bottom + "papercut/content");
        Host.Do("click " + Bottom + "papercut/content");
        Host.Do("click " + Bottom + "lacquer/content");
        // Three quick clicks create only one downloader, and it is removed once the download
        // finishes.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DownLoadDevice>());
        Host.Do("wait 0.2");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DownLoadDevice>());
        Click("papercut");
        Assert.Equal(Ready, State());
    }

    [Fact]
    public void ClearButtonAsksThenDeletesThePackageFolder()
    {
        Start("technique show");
        Click("papercut");
        const string box = "MessageBoxConfirm/messageboxconfirm canvas";
        Host.Do("click " + Bottom + "papercut/clear");
        // Clear asks with tip 0; the right button cancels and keeps the files, while the left one
        // deletes the package folder and shows tip 1.
        Assert.Equal(Global.Instance.Apptips[0], Text(box + "/content"));
        Assert.Equal("确定", Text(box + "/buttons/left btn/text"));
        Assert.Equal("取消", Text(box + "/buttons/right btn/text"));
        Host.Do("click " + box + "/buttons/right btn");
        Assert.False(Active(box));
        Assert.True(File.Exists(Local("technique/version.txt")));

        Host.Do("click " + Bottom + "papercut/clear");
        Host.Do("click " + box + "/buttons/left btn");
        Assert.False(Directory.Exists(Local("technique")));
        Assert.Equal(Global.Instance.Apptips[1], Text("MessageBox/messagebox canvas/content"));
    }

    [Fact]
    public void ClearButtonOfAnItemWithNoPackageInfoDoesNothing()
    {
        Start("vr free");
        // Without package info, clear shows no confirm box.
        Host.Do("click " + Bottom + "vrtour/clear");
        Assert.Null(Engine.Find("MessageBoxConfirm"));
    }

    [Fact]
    public void DeleteKeyWipesThePlayerPrefs()
    {
        Host.Start("main");
        PlayerPrefs.SetString("somekey", "value");
        // The Delete key wipes all PlayerPrefs keys.
        Host.Do("key Delete");
        Assert.False(PlayerPrefs.HasKey("somekey"));
    }

    [Fact]
    public void TechniqueVideoPlaysAfterASecondShowsLaterPausesOnTapAndLoops()
    {
        Start("technique show");
        Click("papercut");
        Click("papercut");
        Assert.Equal(Ready, State());
        Host.Do("wait 0.9");
        // At 0.9 s the video is already playing but still hidden; it shows by 1.4 s.
        Assert.Equal(Playing, State());
        Assert.False(Shown());
        Host.Do("wait 0.5");
        Assert.True(Shown());

        // A click pauses and shows the play icon; the next click hides the icon and resumes within
        // a second.
        Host.Do("click " + Video);
        Assert.Equal(Paused, State());
        Assert.True(Active(Video + "/play icon"));
        Host.Do("click " + Video);
        Assert.False(Active(Video + "/play icon"));
        Host.Do("wait 1");
        Assert.Equal(Playing, State());

        string log = Output.Of(() => Host.Do("wait 5"));
        Assert.Contains("MediaPlayerCtrl: end", log);
        // At its end the video logs the end event and reopens the same file at 0 s, and it keeps
        // playing, so it loops.
        Assert.EndsWith("papercut.mp4 at 0 s", log.Trim());
        Assert.Equal(Playing, State());
    }

    [Fact]
    public void AnotherTechniqueItemReplacesTheVideoAndAModeSwitchClearsIt()
    {
        Start("technique show");
        Click("papercut");
        Click("papercut");
        Host.Do("wait 1.5");
        Host.Do("click " + Video);
        string log = Output.Of(() => Click("lacquer"));
        // Clicking another item loads its video and hides the old one until it plays.
        Assert.Contains("technique/video/lacquer.mp4", log);
        Assert.False(Shown() || Active(Video + "/play icon"));
        Host.Do("wait 1.5");
        Assert.Equal(Playing, State());
        // Clicking the item that is already playing logs nothing, so its video is not reloaded.
        Assert.Equal("", Output.Of(() => Click("lacquer")));
        Assert.True(Shown());

        Host.Do("click " + Video);
        Host.Do("click " + Btns + "ar free");
        // A mode switch resets the player to not ready and hides it; coming back, the item loads
        // its video afresh.
        Assert.Equal(NotReady, State());
        Assert.False(Shown() || Active(Video + "/play icon"));
        Host.Do("click " + Btns + "technique show");
        Assert.Contains("lacquer.mp4", Output.Of(() => Click("lacquer")));
    }

    [Fact]
    public void AFailedDownloadUnpacksNothingAndTheItemCanBeClickedAgain()
    {
        Start("product try");
        // With the served zip gone the download fails: nothing is unpacked, no zip is kept, and
        // the progress text is cleared.
        File.Delete(Server("wanguobuilding/wanguobuilding.zip"));
        Click("wanguobuilding");
        Click("wanguobuilding");
        Host.Do("click Canvas/introduce panel/into btn");
        Host.Do("wait 0.2");
        Assert.False(File.Exists(Local("wanguobuilding/version.txt")));
        Assert.False(File.Exists(Local("wanguobuilding/wanguobuilding.zip")));
        Assert.Equal("", Text("Canvas/download text"));
        // The item stays clickable afterwards, and its panel opens because the introduce package
        // came through.
        Click("wanguobuilding");
        Assert.True(Active("Canvas/introduce panel"));
    }

    [Fact]
    public void ACorruptZipIsNotUnpackedAndStays()
    {
        Start("technique show");
        File.WriteAllText(Server("technique/technique.zip"), "not a zip");
        Click("papercut");
        // A corrupt zip is kept but not unpacked, so no version.txt exists and a click on another
        // item only logs a message.
        Assert.True(File.Exists(Local("technique/technique.zip")));
        Assert.False(File.Exists(Local("technique/version.txt")));
        Assert.Contains("无缓存文件", Output.Of(() => Click("lacquer")));
    }

    [Fact]
    public void AnUnknownItemNameDoesNothing()
    {
        Start("technique show");
        Host.Get(Bottom + "papercut").name = "nosuch";
        // An item name with no configuration only logs a message: no downloader, no message box,
        // no folder.
        Assert.Contains("底部item信息未配置", Output.Of(() => Click("nosuch")));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<DownLoadDevice>());
        Assert.Null(Engine.Find("MessageBox"));
        Assert.False(Directory.Exists(Local("technique")));
    }
}
