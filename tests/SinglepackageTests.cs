/*
 * Runs the building-tour scenes with sample packages copied into a fresh data folder. It checks
 * how a found mark plays its frame sequence and container clip, then loads its model and intro,
 * and how a lost mark hands the model to an orbit camera. Helpers look up loaded resources in the
 * managers by name and read a private field through reflection. Each test starts its scene with
 * Start, and the 0.3 s wait in Find covers the three 0.04 s frames plus the model load.
 */
using System;
using System.IO;
using System.Reflection;
using Ralsario;
using Ralsario.Fuzhoucity;
using Ralsario.Wanguobuilding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Host")]
public class SinglepackageTests
{
    /// <summary>The scene with both sample packages already unpacked under the download root.</summary>
    static void Start(string scene)
    {
        // A new data folder on each run keeps File.Copy from meeting existing files; RALSARIO_DATA
        // is set only around Host.Start and put back even if starting throws.
        string data = Host.NewFolder("data");
        // Each package's unpacked contents are copied to ralsario/<package> under the data folder.
        foreach (string pkg in new[] { "wanguobuilding", "fuzhoucity" })
            Copy(Path.Combine(AppContext.BaseDirectory, "server/www.appserver.example/web/appab/ralsario", pkg, pkg + ".zip"), data + "/ralsario/" + pkg);
        string old = Environment.GetEnvironmentVariable("RALSARIO_DATA");
        Environment.SetEnvironmentVariable("RALSARIO_DATA", data);
        try { Host.Start(scene); }
        finally { Environment.SetEnvironmentVariable("RALSARIO_DATA", old); }
    }

    static void Copy(string from, string to)
    {
        // Files are copied first, then each subfolder by recursion.
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    static T Field<T>(object o, string name)
    {
        // Type.GetField does not return private fields declared on a base class, so the loop
        // climbs the hierarchy; an unknown name throws ArgumentException.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new ArgumentException(name);
    }

    /// <summary>The AudioSource an MP3Player ("introclip" or "containerclip") plays on.</summary>
    static AudioSource Clip(string player)
    {
        return Field<AudioSource>(Host.Get(player).GetComponent<MP3Player>(), "player");
    }

    static Transform Model(string mark)
    {
        // Returns null until the model for that mark has loaded; the key uses the same prefix in
        // either scene.
        Component c = MonoSingleton<ModelManager>.Instance.Getresource("prefabsmodelwanguobuilding" + mark);
        return c == null ? null : c.transform;
    }

    /// <summary>
    /// The first child of the container canvas is the Image that shows the frame sequence.
    /// </summary>
    static GameObject Frames { get { return MonoSingleton<UIManager>.Instance.Getresource("container canvas").transform.GetChild(0).gameObject; } }
    static Transform Lostcamera { get { return MonoSingleton<ModelManager>.Instance.Getresource("lostcamera").transform; } }
    /// <summary>
    /// A button counts as shown when its Image is enabled, not when its object is active.
    /// </summary>
    static bool Shown(string button) { return Host.Get("Canvas/" + button).GetComponent<Image>().enabled; }

    static void Near(Vector3 want, Vector3 got)
    {
        // The 0.01 tolerance absorbs float error from movement and rotation.
        Assert.True(Vector3.Distance(want, got) < 0.01f, "want " + want + ", got " + got);
    }

    /// <summary>Found, frames played (3 frames of 0.04 s), the model loaded.</summary>
    static Transform Find(string mark)
    {
        Host.Do("found " + mark);
        Host.Do("wait 0.3");
        return Model(mark);
    }

    [Fact]
    public void NewMarkPlaysItsFramesWithTheContainerClipThenLoadsItsModelAndIntro()
    {
        Start("wanguobuilding");
        // Before any mark is found, the intro canvas and both buttons are hidden.
        Assert.False(Host.Get("introduce canvas").activeSelf || Shown("introduce") || Shown("suona"));
        Transform mark = Host.Get("anxianlou").transform;
        Host.Do("found anxianlou");
        // The frame canvas is parented to the found mark and the clip named after the mark starts,
        // while the model is not loaded yet.
        Assert.Same(mark, Frames.transform.parent.parent);
        Assert.Equal("anxianlou", Clip("containerclip").clip.name);
        Assert.True(Clip("containerclip").isPlaying);
        Assert.Null(Model("anxianlou"));
        Host.Do("wait 0.3");
        // After 0.3 s the frames have stopped on sprite "2", and the model sits 0.5 above the mark
        // with its own audio and the intro clip playing.
        Assert.Equal("2", Frames.GetComponent<Image>().sprite.name);
        Transform model = Model("anxianlou");
        Assert.Same(mark, model.parent);
        Near(new Vector3(0, 0.5f, 0), model.localPosition);
        Assert.True(model.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("anxianlou", Clip("introclip").clip.name);
        Assert.True(Clip("introclip").isPlaying);
        Assert.Equal(Camera.main.depth + 1, Lostcamera.GetComponent<Camera>().depth);
        Host.Do("wait 9");
        // Rotating one vector compares the rotations without depending on the quaternion's sign;
        // about 9 s later the model has turned to 270 about x and its sound has ended.
        Near(Quaternion.Euler(270, 0, 0) * new Vector3(1, 2, 3), model.localRotation * new Vector3(1, 2, 3));
        Assert.False(model.GetComponent<AudioSource>().isPlaying);

        Sprite oldframe = Frames.GetComponent<Image>().sprite;
        Host.Do("found xilinbieshu");
        while (Model("xilinbieshu") == null) Engine.Frame();
        Assert.True(oldframe != null);
        Transform drop = Model("xilinbieshu");
        // The second child starts above 40 and falls; the third reaches (2, 0, 0) after another
        // 0.6 s.
        Assert.True(drop.GetChild(1).localPosition.y > 40);
        Host.Do("wait 0.3");
        // Unity's == reports the destroyed sprite as null once the new frames have replaced it.
        Assert.True(oldframe == null);
        Near(Vector3.zero, drop.GetChild(0).localPosition);
        Assert.True(drop.GetChild(1).localPosition.y > 0);
        Host.Do("wait 0.6");
        Near(new Vector3(2, 0, 0), drop.GetChild(2).localPosition);
        Assert.False(drop.GetComponent<AudioSource>().isPlaying);
        // The managers and the container exist once, not once per found mark.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GestureManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<RotCameraController>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<WanguobulidingContainer>());
    }

    [Fact]
    public void LostMarkDetachesTheModelForTheOrbitCameraAndShowsTheButtons()
    {
        Start("wanguobuilding");
        Transform model = Find("anxianlou");
        Host.Do("lost anxianlou");
        Assert.False(Frames.GetComponent<FrameSequence>().enabled);
        Assert.False(Frames.GetComponent<Image>().enabled);
        Assert.Null(model.parent);
        // A lost detaches the model to world (100, 0, 0), and the orbit camera circles it from 3
        // units back.
        Near(new Vector3(100, 0, 0), model.position);
        RotCameraController rot = Lostcamera.GetComponent<RotCameraController>();
        Assert.Same(model, rot.cameraPivot);
        Assert.True(rot.enabled);
        Near(new Vector3(100, 0, -3), Lostcamera.position);
        Assert.True(Host.Get("Canvas/back").activeSelf);
        Assert.True(Shown("introduce"));
        Assert.True(Shown("suona"));

        // A 0.1 s mouse drag orbits the camera: its distance stays 3 while x drops below 100.
        Input.PressMouse(0);
        Input.SetAxis("Mouse X", 1);
        Host.Do("wait 0.1");
        Input.SetAxis("Mouse X", 0);
        Input.ReleaseMouse(0);
        Assert.Equal(3f, Vector3.Distance(model.position, Lostcamera.position), 3);
        Assert.True(Lostcamera.position.x < 100);

        Host.Do("pinch out 10");
        // Pinching out by 10 gives scale 1.25; two pinches in by 20 end at 0.5.
        Assert.Equal(1.25f, model.localScale.x, 3);
        Host.Do("pinch in 20");
        Host.Do("pinch in 20");
        Assert.Equal(0.5f, model.localScale.x, 3);
    }

    [Fact]
    public void ModelLoadedWhileLostTakesTheLostPoseAtOnce()
    {
        Start("wanguobuilding");
        Host.Do("found tianzhu");
        while (MonoSingleton<ModelManager>.Instance.Getresource("lostcamera") == null) Engine.Frame();
        Assert.Null(Model("tianzhu"));
        Host.Do("lost tianzhu");
        // The model then loads straight into the lost pose, detached at x = 103.5 and set as the
        // orbit pivot, and is at (103.5, 0.6, 1.95) after 4.2 s.
        Transform model = Model("tianzhu");
        Assert.Null(model.parent);
        Assert.Equal(103.5f, model.position.x, 3);
        Assert.Same(model, Lostcamera.GetComponent<RotCameraController>().cameraPivot);
        Host.Do("wait 4.2");
        Near(new Vector3(103.5f, 0.6f, 1.95f), model.position);
    }

    [Fact]
    public void SameMarkAgainPutsTheModelBackAndADifferentMarkDropsTheOldOne()
    {
        Start("wanguobuilding");
        Transform mark = Host.Get("xilinbieshu").transform;
        Transform model = Find("xilinbieshu");
        Host.Do("lost xilinbieshu");
        Host.Do("pinch out 10");
        // The clip is stopped here so the next found has to restart it.
        Clip("containerclip").Stop();
        Host.Do("found xilinbieshu");
        Assert.True(Frames.GetComponent<FrameSequence>().enabled);
        Assert.True(Frames.GetComponent<Image>().enabled);
        Assert.True(Clip("containerclip").isPlaying);
        // Finding the same mark restores the found pose: parent, local position, 30 degree yaw,
        // scale 1 after the pinch, orbit and gestures off, lost camera back at (100, 0, -3) and
        // buttons hidden.
        Assert.Same(mark, model.parent);
        Near(new Vector3(0, 0.5f, 0), model.localPosition);
        Near(new Vector3(0, 30, 0), model.localEulerAngles);
        Assert.Equal(1f, model.localScale.x, 3);
        Assert.False(Lostcamera.GetComponent<RotCameraController>().enabled);
        Assert.False(UnityEngine.Object.FindObjectOfType<GestureManager>().enabled);
        Near(new Vector3(100, 0, -3), Lostcamera.localPosition);
        Assert.False(Host.Get("Canvas/back").activeSelf);
        Assert.False(Shown("introduce"));
        Assert.False(Shown("suona"));

        Host.Do("found libaitang");
        // A different mark destroys the old model at once and stops the intro; the new intro plays
        // unmuted after its frames.
        Assert.True(model == null);
        Assert.False(Clip("introclip").isPlaying);
        Host.Do("wait 0.3");
        Assert.Equal("libaitang", Clip("introclip").clip.name);
        Assert.True(Clip("introclip").isPlaying);
        Assert.False(Clip("introclip").mute);

        // another mark found while the last frame's model still loads: that model is dropped
        Host.Do("found anxianlou");
        // 0.1 s is less than the 0.12 s of frames, so the anxianlou model is still pending when
        // tianzhu is found.
        Host.Do("wait 0.1");
        Host.Do("found tianzhu");
        Host.Do("wait 0.3");
        Assert.Null(Model("anxianlou"));
        Assert.Same(Host.Get("tianzhu").transform, Model("tianzhu").parent);
        Assert.Equal("tianzhu", Clip("introclip").clip.name);
    }

    [Fact]
    public void IntroduceShowsTheMarksPicturesMuteTogglesAndBackGoesToTheLobby()
    {
        Start("wanguobuilding");
        Find("anxianlou");
        Host.Do("lost anxianlou");
        Host.Do("click Canvas/introduce");
        Assert.True(Host.Get("introduce canvas").activeSelf);
        Image ring = Host.Get("introduce canvas/ring").GetComponent<Image>();
        Image content = Host.Get("introduce canvas/scroll content/content").GetComponent<Image>();
        // The intro pictures are named after the mark, and reopening reuses the same sprite.
        Assert.Equal("uiwanguobuildingintroduceringanxianlou", ring.sprite.name);
        Assert.Equal("uiwanguobuildingintroduceanxianlou", content.sprite.name);
        Sprite first = content.sprite;
        Host.Do("click introduce canvas/close");
        Assert.False(Host.Get("introduce canvas").activeSelf);
        Host.Do("click Canvas/introduce");
        Assert.Same(first, content.sprite);

        Find("xilinbieshu");
        Assert.True(Frames.GetComponent<Image>().enabled);
        Host.Do("lost xilinbieshu");
        Host.Do("click Canvas/introduce");
        Assert.Equal("uiwanguobuildingintroducexilinbieshu", content.sprite.name);
        // After another mark is found, the old picture has been destroyed.
        Assert.True(first == null);

        Host.Do("click Canvas/suona");
        // Mute stays on across a new mark and is cleared by a second click.
        Assert.True(Clip("introclip").mute);
        Transform libaitang = Find("libaitang");
        Host.Do("wait 3.3");
        Host.Do("lost libaitang");
        Near(new Vector3(100.9f, -0.19f, 0.3f), libaitang.position);
        Assert.True(Clip("introclip").mute);
        Host.Do("click Canvas/suona");
        Assert.False(Clip("introclip").mute);

        Host.Do("click Canvas/back");
        // Back stops the object tracker at once; the lobby panel appears within 3 s.
        Assert.False(Vuforia.TrackerManager.Instance.GetTracker<Vuforia.ObjectTracker>().IsActive);
        Host.Do("wait 3");
        Assert.NotNull(Engine.Find("Canvas/mainbtns panel"));
    }

    [Fact]
    public void FuzhoucityMarkPlaysItsFramesAndModelLikewise()
    {
        Start("fuzhoucity");
        Transform mark = Host.Get("baita").transform;
        Transform model = Find("baita");
        // The city scene shows the same frames, model reattachment and lost position under its own
        // container path.
        Assert.Equal("2", Host.Get("baita/container canvas/container").GetComponent<Image>().sprite.name);
        Assert.Same(mark, model.parent);
        Assert.NotNull(model.GetComponent<FuzhoucitySceneModel>());
        Host.Do("lost baita");
        Near(new Vector3(100, 0, 0), model.position);
        Host.Do("found baita");
        Assert.Same(mark, model.parent);
        Near(new Vector3(0, 0.5f, 0), model.localPosition);
    }
}
