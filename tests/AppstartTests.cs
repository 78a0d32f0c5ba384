/*
 * Drives the app from its start scene through the version check and network checks, and then
 * through several component scenes, asserting on scene objects, files and logged output. Launch
 * writes the chosen local version file under persistentDataPath before loading "start". This lets
 * each version test pick between no file, a matching file and a different one. The server copy
 * lives under Host.WebRoot; tests that move or replace files there put them back in finally
 * blocks. Output.Of captures what a delegate logs, which is how tests see the Application.OpenURL
 * and Application.Quit calls. The "Host" collection keeps xUnit from running these tests in
 * parallel with the other host-driven classes.
 */
using System;
using System.IO;
using UnityEngine;
using Vuforia;
using Xunit;

[Collection("Host")]
public class AppstartTests
{
    /// <summary>
    /// Path prefix of the confirm dialog's canvas; callers append "content" or "buttons/left btn"
    /// and similar to reach its parts.
    /// </summary>
    const string Confirm = "MessageBoxConfirm/messageboxconfirm canvas/";
    /// <summary>
    /// Folder that the frame-copy test creates, relative to a fresh working directory, and fills
    /// with the fixture files from the "frames" folder beside the test binaries.
    /// </summary>
    const string Frames = @"F:\Work\Big智游侠资源\献血\序列帧";
    /// <summary>
    /// Folder where the copies are expected: 001.png and 003.png must exist and 000.png must not,
    /// so the numbering starts at 001.
    /// </summary>
    const string Copies = @"C:\Users\Administrator\Desktop\05\";

    /// <summary>
    /// The app's own version file; tests compare its text with Server after a download or an
    /// update.
    /// </summary>
    static string Local { get { return Application.persistentDataPath + "/ralsario/appversion.txt"; } }
    /// <summary>
    /// The served copy of the version file; its relative path repeats the host and path of the URL
    /// checked in UrlFormatNeedsADottedName.
    /// </summary>
    static string Server { get { return Path.Combine(Host.WebRoot, "www.appserver.example/web/appab/ralsario/appversion.txt"); } }

    /// <summary>The app starts at "start" with this local version file (null: none) and network state.</summary>
    static void Launch(string local, bool network = true)
    {
        // The host is started before the file is written, so the file is already in place when
        // "load start" runs the version check.
        Host.Start("confirm");
        if (local != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Local));
            File.WriteAllText(Local, local);
        }
        // Network must be switched off before the start scene loads, because the check happens as
        // soon as it loads.
        if (!network) Host.Do("network off");
        Host.Do("load start");
        // Gives the version request and any scene switch time to finish, because callers assert
        // immediately after Launch returns.
        Host.Do("wait 0.2");
    }

    static string Text(string path)
    {
        return Host.Get(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void FirstStartDownloadsTheVersionFileAndLoadsMain()
    {
        // With no local file, the server file is stored verbatim (both texts are equal) and main
        // loads without a dialog.
        Launch(null);
        Assert.Equal(File.ReadAllText(Server), File.ReadAllText(Local));
        Assert.NotNull(Engine.Find("MainController"));
    }

    [Fact]
    public void SameVersionAfterTrimmingLoadsMain()
    {
        // The local text is padded with a space, a trailing space and CRLF around the server's
        // trimmed version; the app still counts it as equal, so surrounding whitespace is ignored.
        Launch(" " + File.ReadAllText(Server).Trim() + " \r\n");
        Assert.NotNull(Engine.Find("MainController"));
        Assert.Null(Engine.Find("MessageBoxConfirm"));
    }

    [Fact]
    public void OtherVersionAsksToUpdateThenOpensThePageSavesTheVersionAndQuits()
    {
        // "0.9" differs from the served version, so the confirm dialog shows with an update button
        // and main is not loaded.
        Launch("0.9");
        Assert.Equal("APP需要更新", Text(Confirm + "content"));
        Assert.Equal("更新", Text(Confirm + "buttons/left btn/text"));
        Assert.Null(Engine.Find("MainController"));
        string log = Output.Of(delegate
        {
            // The left button is the update choice; the log captured around the click should show
            // the page being opened, the version being stored, and then a quit.
            Host.Do("click " + Confirm + "buttons/left btn");
            Host.Do("wait 0.2");
        });
        Assert.Contains("Application.OpenURL http://www.appserver.example/web/ralsario/index.html", log);
        Assert.Equal(File.ReadAllText(Server), File.ReadAllText(Local));
        Assert.Contains("Application.Quit", log);
        // After the update, reloading start finds matching versions and goes straight to main.
        Host.Do("load start");
        Host.Do("wait 0.2");
        Assert.NotNull(Engine.Find("MainController"));
    }

    [Fact]
    public void OtherVersionExitQuitsAndKeepsTheOldVersion()
    {
        Launch("0.9");
        string log = Output.Of(delegate
        {
            // The right button quits without opening the page and leaves the old "0.9" in place.
            Host.Do("click " + Confirm + "buttons/right btn");
            Host.Do("wait 0.2");
        });
        Assert.Contains("Application.Quit", log);
        Assert.DoesNotContain("Application.OpenURL", log);
        Assert.Equal("0.9", File.ReadAllText(Local));
    }

    [Fact]
    public void FailingVersionRequestLogsAndGoesOnToMain()
    {
        Host.Start("confirm");
        // Moving the served file away makes the version request fail; the finally block moves it
        // back for later tests.
        File.Move(Server, Server + ".off");
        try
        {
            string log = Output.Of(delegate { Launch("0.9"); });
            // A failed request only logs its error text; the app carries on to main as if the
            // versions matched.
            Assert.Contains("资源版本号请求错误", log);
            Assert.NotNull(Engine.Find("MainController"));
            Assert.Null(Engine.Find("MessageBoxConfirm"));
        }
        finally { File.Move(Server + ".off", Server); }
    }

    [Fact]
    public void WithoutNetworkBothButtonsQuit()
    {
        // The whole launch is repeated for each button, because each click quits the app.
        foreach (string button in new[] { "left btn", "right btn" })
        {
            Launch(null, false);
            Assert.Equal("无网络请开启网络后重启APP", Text(Confirm + "content"));
            // Without network the version file is never written, even though none existed before.
            Assert.False(File.Exists(Local));
            Assert.Contains("Application.Quit", Output.Of(delegate { Host.Do("click " + Confirm + "buttons/" + button); }));
        }
    }

    [Fact]
    public void InitShowsTheFrameWithNetworkElseAsksForATapUntilItIsBack()
    {
        // With network, init shows the frame and the AR marks.
        Host.Start("init");
        Assert.True(Host.Get("Canvas/frame").activeSelf);
        Assert.True(Host.Get("ARMarks").activeSelf);

        Host.Do("network off");
        Host.Do("load init");
        // Without network, a tip appears instead; it hides itself within 4 s, each tap brings it
        // back while the network stays off, and the first tap after the network returns shows the
        // frame and marks.
        Assert.Equal("当前无网络，请检测网络后点击屏幕进行刷新", Text("MessageBox/messagebox canvas/content"));
        Host.Do("wait 4");
        Assert.False(Host.Get("MessageBox/messagebox canvas").activeSelf);
        Host.Do("tap 10 10");
        Assert.True(Host.Get("MessageBox/messagebox canvas").activeSelf);
        Assert.False(Host.Get("Canvas/frame").activeSelf);
        Host.Do("network on");
        Host.Do("tap 10 10");
        Assert.True(Host.Get("Canvas/frame").activeSelf);
        Assert.True(Host.Get("ARMarks").activeSelf);
    }

    [Fact]
    public void PhotoButtonHidesItsCanvasSavesAPngAndShowsTheCanvasAgain()
    {
        Host.Start("components");
        Canvas canvas = Host.Get("photo canvas").GetComponent<Canvas>();
        string log = Output.Of(delegate
        {
            // The canvas is already disabled right after the click, so the photo button UI is kept
            // out of the shot; the short wait lets the capture finish and re-enable it.
            Host.Do("click photo canvas/photo btn");
            Assert.False(canvas.enabled);
            Host.Do("wait 0.1");
        });
        Assert.True(canvas.enabled);
        Assert.Equal("图片已保存在本地", Text("MessageBox/messagebox canvas/content"));
        // Exactly one PNG is saved in photoshow; the log names it with forward slashes, and its
        // size equals the screen's.
        string[] photos = Directory.GetFiles(Application.persistentDataPath + "/photoshow");
        Assert.Single(photos);
        Assert.Contains("IOSAlbumCamera: save " + photos[0].Replace('\\', '/'), log);
        Texture2D shot = new Texture2D();
        Assert.True(shot.LoadImage(File.ReadAllBytes(photos[0])));
        Assert.Equal(Screen.width, shot.width);
        Assert.Equal(Screen.height, shot.height);

        // a shot that can't be saved still brings the canvas back
        Directory.Delete(Application.persistentDataPath + "/photoshow", true);
        // A plain file named photoshow now occupies the folder's path, so the next save cannot be
        // written there.
        File.WriteAllText(Application.persistentDataPath + "/photoshow", "");
        Host.Do("wait 3");
        Host.Do("click photo canvas/photo btn");
        Host.Do("wait 0.1");
        Assert.True(canvas.enabled);
        // A save that fails still re-enables the canvas, but no message box is left showing.
        Assert.False(Host.Get("MessageBox/messagebox canvas").activeSelf);
    }

    [Fact]
    public void DatasetGivesOneTargetPerNameWithWidthTwoAndTheDefaultHandler()
    {
        Host.Start("components");
        // Gives the dataset time to load before its targets are looked up.
        Host.Do("wait 0.1");
        // Each of the three names gets its own target object carrying TurnOffBehaviour,
        // DefaultTrackableEventHandler and a scale of 2.
        foreach (string name in new[] { "wanguobank", "wanguochurch", "wanguotower" })
        {
            GameObject target = Host.Get(name);
            Assert.Equal(name, target.GetComponent<ImageTargetBehaviour>().TrackableName);
            Assert.NotNull(target.GetComponent<TurnOffBehaviour>());
            Assert.NotNull(target.GetComponent<DefaultTrackableEventHandler>());
            Assert.Equal(new Vector3(2, 2, 2), target.transform.localScale);
        }
        // DataSet.Load names every target it creates "New Game Object"; none are left, so the
        // loader renames each one after its trackable.
        Assert.Null(Engine.Find("New Game Object"));
        // Four ImageTargetBehaviours in all: the three dataset targets plus one other target
        // object in the scene.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<ImageTargetBehaviour>().Length);
    }

    [Fact]
    public void DatasetThatDoesNotLoadIsLogged()
    {
        Host.Start("components");
        // BeginLoad is called directly with a path that does not exist, so DataSet.Load returns
        // false and the loader logs the failure with the path.
        string log = Output.Of(delegate { MonoSingleton<VuforiaDynamicDataSetLoader>.Instance.BeginLoad("nowhere/wanguobuilding.xml", null); });
        Assert.Contains("Failed to load dataset: 'nowhere/wanguobuilding.xml'", log);
    }

    [Fact]
    public void VuforiaBehaviourPicksThePlayerForThePlatform()
    {
        Host.Start("components");
        Assert.NotNull(Host.Get("ARCamera").GetComponent<ComponentFactoryStarterBehaviour>());
        // Each platform switch is followed by a scene reload, and the log names the player chosen:
        // Android, the editor, or the null player for other platforms.
        Host.Do("platform Android");
        Assert.Contains("Vuforia: AndroidUnityPlayer", Output.Of(delegate { Host.Do("load components"); }));
        Host.Do("platform WindowsEditor");
        Assert.Contains("Vuforia: PlayModeUnityPlayer", Output.Of(delegate { Host.Do("load components"); }));
        Host.Do("platform WindowsPlayer");
        Assert.Contains("Vuforia: NullUnityPlayer", Output.Of(delegate { Host.Do("load components"); }));
    }

    [Fact]
    public void WireframeHandlerTurnsItsPartsOnWhenFoundAndOffOnAnyOtherStatus()
    {
        Host.Start("components");
        // Gives the scene time to set up the wireframe target before the found and lost commands
        // are sent.
        Host.Do("wait 0.1");
        GameObject cube = Host.Get("wireframe target/cube");
        Host.Do("found wireframe");
        // Found followed by lost must leave the renderer, collider and WireframeBehaviour all off.
        Host.Do("lost wireframe");
        Assert.False(cube.GetComponent<Renderer>().enabled);
        Assert.False(cube.GetComponent<Collider>().enabled);
        Assert.False(cube.GetComponent<WireframeBehaviour>().enabled);
        Host.Do("found wireframe");
        Assert.True(cube.GetComponent<Renderer>().enabled);
        Assert.True(cube.GetComponent<Collider>().enabled);
        Assert.True(cube.GetComponent<WireframeBehaviour>().enabled);
        // A direct call with EXTENDED_TRACKED as the second status also turns the cube's renderer
        // off; only the found status keeps the parts on.
        Host.Get("wireframe target").GetComponent<WireframeTrackableEventHandler>().OnTrackableStateChanged(
            TrackableBehaviour.Status.TRACKED, TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.False(cube.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void Mp3PlayerPlaysPausesMutesAndStopsTheClipsOfItsBundle()
    {
        Host.Start("components");
        // Empty mp3 files in the clips bundle folder are enough for the player to list clips named
        // after the files.
        string bundle = Application.persistentDataPath + "/ralsario/" + Scenes.Clips;
        Directory.CreateDirectory(bundle);
        File.WriteAllText(bundle + "/intro.mp3", "");
        File.WriteAllText(bundle + "/outro.mp3", "");
        // Load reads the bundle, intro selects a clip and play starts it once, without looping.
        Host.Do("click sound canvas/load");
        Host.Do("click sound canvas/intro");
        Host.Do("click sound canvas/play");
        AudioSource mp3 = Host.Get("mp3").GetComponent<AudioSource>();
        Assert.Equal("intro", mp3.clip.name);
        Assert.True(mp3.isPlaying);
        Assert.False(mp3.loop);
        Host.Do("click sound canvas/mute");
        Assert.True(mp3.mute);
        // Pause stops playback while keeping the clip; play resumes it; stop also clears the clip.
        Host.Do("click sound canvas/pause");
        Assert.False(mp3.isPlaying);
        Host.Do("click sound canvas/play");
        Assert.True(mp3.isPlaying);
        Host.Do("click sound canvas/stop");
        Assert.False(mp3.isPlaying);
        Assert.Null(mp3.clip);
    }

    [Fact]
    public void VocalcordsPlaysTheClipOnce()
    {
        Host.Start("components");
        AudioSource source = Host.Get("Vocalcords").GetComponent<AudioSource>();
        // The source does not play on awake; one click plays the clip once, and it has stopped 1.1
        // s later.
        Host.Do("click sound canvas/phonate");
        Assert.True(source.isPlaying);
        Assert.False(source.playOnAwake);
        Host.Do("wait 1.1");
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void ShadowCameraDrawsIntoTheTextureThePlaneShows()
    {
        Host.Start("components");
        // The shadow camera renders into a texture named shadowplane, and the same texture object
        // is the plane's main texture.
        RenderTexture t = Host.Get("ShadowController/shadow camera").GetComponent<Camera>().targetTexture;
        Assert.Equal("shadowplane", t.name);
        Assert.Same(t, Host.Get("ShadowController/shadowplane").GetComponent<Renderer>().material.mainTexture);
    }

    [Fact]
    public void KeySSetsCutoffAndRangeOnTheModelsMaterial()
    {
        Host.Start("components");
        Material mat = Host.Get("Test/model").GetComponent<Renderer>().material;
        // _Cutoff starts at 0; key S sets both _Cutoff and _Range to 0.5.
        Assert.Equal(0f, mat.GetFloat("_Cutoff"));
        Host.Do("key S");
        Assert.Equal(0.5f, mat.GetFloat("_Cutoff"));
        Assert.Equal(0.5f, mat.GetFloat("_Range"));
    }

    [Fact]
    public void ClickSpawnsThePrefabFifteenUnitsInFrontOfTheMainCamera()
    {
        Host.Start("components");
        // The camera moves to (1, 2, 3); with no rotation, a point 15 units in front of it is (1,
        // 2, 3 + 15) = (1, 2, 18).
        Host.Get("ARCamera").transform.position = new Vector3(1, 2, 3);
        Host.Do("tap 640 360");
        Host.Do("click AlphaClickTest");
        Host.Do("click AlphaClickTest");
        // Each of the two clicks spawns one clone.
        Assert.Equal(2, Array.FindAll(UnityEngine.Object.FindObjectsOfType<MeshRenderer>(), r => r.name == "alpha cube(Clone)").Length);
        Assert.Equal(new Vector3(1, 2, 18), Host.Get("alpha cube(Clone)").transform.position);
    }

    [Fact]
    public void BaiduApiTestCopiesThePngFramesNumberedAndKeyALogsTheTokenOrTheError()
    {
        // The working directory is switched to a fresh folder so the relative frame and copy paths
        // land inside it; finally restores the previous one.
        string old = Directory.GetCurrentDirectory();
        string cwd = Host.NewFolder("cwd");
        Directory.SetCurrentDirectory(cwd);
        string src = Path.Combine(cwd, Frames);
        Directory.CreateDirectory(src);
        foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "frames")))
            File.Copy(f, Path.Combine(src, Path.GetFileName(f)));
        // A non-PNG file among the frames; the copies are numbered by PNGs only.
        File.WriteAllText(Path.Combine(src, "notes.txt"), "");
        string token = null;
        try
        {
            Host.Start("components");
            Assert.True(File.Exists(Path.Combine(cwd, Copies + "001.png")));
            Assert.True(File.Exists(Path.Combine(cwd, Copies + "003.png")));
            Assert.False(File.Exists(Path.Combine(cwd, Copies + "000.png")));
            // With the token file served, key A logs a response containing "access_token".
            Assert.Contains("\"access_token\"", Output.Of(delegate { Host.Do("key A"); Host.Do("wait 0.2"); }));
            token = Path.Combine(Host.WebRoot, "openapi.baidu.com/oauth/2.0/token");
            // Once the token file is moved away, the same request logs a 404 error; finally
            // restores the file only if it was moved.
            File.Move(token, token + ".off");
            Assert.Contains("ERROR: 404 Not Found", Output.Of(delegate { Host.Do("key A"); Host.Do("wait 0.2"); }));
        }
        finally
        {
            Directory.SetCurrentDirectory(old);
            if (token != null && File.Exists(token + ".off")) File.Move(token + ".off", token);
        }
    }

    [Fact]
    public void UrlFormatNeedsADottedName()
    {
        // Any text containing a dotted name passes, even "see a.b"; "localhost", blank text and
        // null fail.
        Assert.True(Utility.CheckIsUrlFormat("http://www.appserver.example/web/appab/ralsario/appversion.txt"));
        Assert.True(Utility.CheckIsUrlFormat("see a.b"));
        Assert.False(Utility.CheckIsUrlFormat("localhost"));
        Assert.False(Utility.CheckIsUrlFormat("  "));
        Assert.False(Utility.CheckIsUrlFormat(null));
    }
}
