/*
 * Covers the donateblood scene's two videos: a perform clip that plays once, followed by a looping
 * clip, driven by found and lost events for the marker. Start writes video files that each hold
 * only a number, sets RALSARIO_DATA to that folder for the Host.Start call alone, and then
 * restores the previous value. Perform and Loop look up the players through ModelManager by
 * container name on every access. Shown reports whether a player's renderer is enabled.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class DonatebloodTests
{
    static readonly MediaPlayerCtrl.MEDIAPLAYER_STATE Playing = MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
    static readonly MediaPlayerCtrl.MEDIAPLAYER_STATE Stopped = MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED;

    /// <summary>The scene with the package's videos (perform 4 s, loop 2 s) already under the download root.</summary>
    static void Start()
    {
        string data = Host.NewFolder("data");
        Directory.CreateDirectory(data + "/ralsario/donateblood/video");
        File.WriteAllText(data + "/ralsario/donateblood/video/perform.mp4", "4\n");
        File.WriteAllText(data + "/ralsario/donateblood/video/loop.mp4", "2\n");
        // The previous value is kept so the variable does not leak into other tests.
        string old = Environment.GetEnvironmentVariable("RALSARIO_DATA");
        Environment.SetEnvironmentVariable("RALSARIO_DATA", data);
        try { Host.Start("donateblood"); }
        finally { Environment.SetEnvironmentVariable("RALSARIO_DATA", old); }
    }

    static MP4Player Player(string container)
    {
        return MonoSingleton<ModelManager>.Instance.Getresource(container).GetComponent<MP4Player>();
    }

    static MP4Player Perform { get { return Player("performvideo container"); } }
    static MP4Player Loop { get { return Player("loopvideo container"); } }

    static bool Shown(MP4Player p)
    {
        return p.GetComponent<Renderer>().enabled;
    }

    [Fact]
    public void MarkerFoundPlaysThePerformVideoThenLoopsTheLoopVideo()
    {
        Start();
        Assert.False(Shown(Perform));
        Transform target = Host.Get("ImageTarget").transform;
        // Found parents both players under the marker's ImageTarget and places them at (0, 1, 5).
        Host.Do("found donateblood");
        Assert.Same(target, Perform.transform.parent);
        Assert.Same(target, Loop.transform.parent);
        Assert.Equal(new Vector3(0, 1, 5), Perform.transform.position);
        Assert.Equal(new Vector3(0, 1, 5), Loop.transform.position);

        // At 1.6 s only the perform video is playing and visible.
        Host.Do("wait 1.6");
        Assert.Equal(Playing, Perform.GetCurrentState());
        Assert.True(Shown(Perform));
        Assert.False(Shown(Loop));

        // At 5.1 s the 4 s perform clip has ended and is hidden, and the loop video is shown; 4 s
        // later the 2 s loop is still playing, so it repeats.
        Host.Do("wait 3.5");
        Assert.Equal(Stopped, Perform.GetCurrentState());
        Assert.False(Shown(Perform));
        Assert.True(Shown(Loop));
        Host.Do("wait 4");
        Assert.Equal(Playing, Loop.GetCurrentState());

        // The back button shows the loading canvas, and main's button panel is back within 3 s.
        Host.Do("click Canvas/back btn");
        Assert.NotNull(Engine.Find("loading canvas"));
        Host.Do("wait 3");
        Assert.NotNull(Engine.Find("Canvas/mainbtns panel"));
    }

    [Fact]
    public void ASecondEndEventSwitchesNothing()
    {
        Start();
        Host.Do("found donateblood");
        Host.Do("wait 6.5");
        Assert.Equal(Playing, Loop.GetCurrentState());
        // The loop is stopped by hand, and then the perform player's end event is fired a second
        // time.
        Loop.Stop();
        Perform.GetComponent<MediaPlayerCtrl>().OnEnd();
        Host.Do("wait 2");
        // The extra end event neither shows nor restarts the loop video.
        Assert.False(Shown(Loop));
        Assert.Equal(Stopped, Loop.GetCurrentState());
    }

    [Fact]
    public void LostStopsBothAndFoundAgainStartsOverAndSwitchesAgain()
    {
        Start();
        Host.Do("found donateblood");
        Host.Do("wait 3");
        // Lost at 3 s, mid-clip, stops the perform video and hides it.
        Host.Do("lost donateblood");
        Assert.Equal(Stopped, Perform.GetCurrentState());
        Assert.False(Shown(Perform));

        Host.Do("found donateblood");
        Host.Do("wait 4.5");
        // At 4.5 s the 4 s perform clip is still playing, so it started over on found instead of
        // resuming from 3 s, which would have ended it about 1 s in.
        Assert.Equal(Playing, Perform.GetCurrentState());
        Host.Do("wait 1");
        Assert.True(Shown(Loop));
        Host.Do("wait 1");
        // Lost while the loop plays stops and hides both videos.
        Host.Do("lost donateblood");
        Assert.Equal(Stopped, Perform.GetCurrentState());
        Assert.Equal(Stopped, Loop.GetCurrentState());
        Assert.False(Shown(Loop));

        Host.Do("found donateblood");
        // A third found repeats the full sequence, ending with the loop playing.
        Host.Do("wait 6.5");
        Assert.Equal(Stopped, Perform.GetCurrentState());
        Assert.True(Shown(Loop));
        Assert.Equal(Playing, Loop.GetCurrentState());
    }
}
