/*
 * Tests drive the teldavex scene through Host commands (marker found and lost, waits, taps,
 * pinches, keys and clicks) and check the controller's build stage, video player states, model
 * transforms and lost-camera settings. Start unpacks the package and loads the scene. Lost builds
 * on Start: it finds the marker, waits, then loses it. Tap projects an object through the lost
 * camera, so each tap lands on what that camera shows. Every test asserts straight on controller
 * fields, and some call receivers directly to reach states no command produces.
 */
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

/// <summary>
/// Joining the "Host" collection makes xUnit run these tests one after another with the other
/// classes in it, and Host.Clean runs once, when the collection's fixture is disposed.
/// </summary>
[Collection("Host")]
public class TeldavexTests
{
    /// <summary>
    /// Scene path of the building under the guling marker; the second marker's building is
    /// "guling2/guling2building".
    /// </summary>
    const string Model = "guling/gulingbuilding";

    /// <summary>The scene, with the teldavex package unpacked under the download root as the lobby leaves it.</summary>
    static TeldavexController Start()
    {
        Host.Start("confirm");
        // The overwrite flag lets each test unpack over files an earlier test in the run left in
        // place.
        ZipFile.ExtractToDirectory(Host.WebRoot + "/www.appserver.example/web/appab/ralsario/teldavex/teldavex.zip", Global.Instance.GetPathroot() + "/teldavex", true);
        Host.Do("load teldavex");
        // The scene creates this singleton, and the tests read its fields directly.
        return MonoSingleton<TeldavexController>.Instance;
    }

    /// <summary>Found, the intro video, the model dropped in and settled, then lost.</summary>
    static TeldavexController Lost()
    {
        TeldavexController c = Start();
        Host.Do("found guling");
        // Eight seconds covers the 1.5 s until the video plays and the 2 s more until the model
        // appears, as the first test measures them, before the marker is lost.
        Host.Do("wait 8");
        Host.Do("lost guling");
        return c;
    }

    static Transform T(string path)
    {
        return Host.Get(path).transform;
    }

    static MediaPlayerCtrl.MEDIAPLAYER_STATE State(string path)
    {
        return Host.Get(path).GetComponent<MediaPlayerCtrl>().GetCurrentState();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A tolerance of 1e-3 absorbs float error in transforms, and both vectors go into the
        // failure message.
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }

    /// <summary>Taps where the lost camera sees that object.</summary>
    static void Tap(TeldavexController c, string path)
    {
        // WorldToScreenPoint gives pixel coordinates, which are truncated to whole pixels for the
        // tap command; depth is dropped.
        Vector3 p = c.Getlostcamera().GetComponent<Camera>().WorldToScreenPoint(T(path).position);
        Host.Do("tap " + (int)p.x + " " + (int)p.y);
    }

    [Fact]
    public void MarkerFoundPlaysTheVideoThenDropsTheModelOnTheMarker()
    {
        TeldavexController c = Start();
        Host.Do("found guling");
        // Right after found, the player is only READY and no stage is set. Playback starts within
        // 1.5 s.
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.READY, State("gulingcontainer"));
        Assert.Equal(TeldavexController.BuildStage.None, c.curbuildStage);
        Host.Do("wait 1.5");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State("gulingcontainer"));
        // Losing and refinding before the model appears restarts neither the wait nor the drop:
        // the video plays again after 1.5 s and the model is still absent.
        Host.Do("lost guling");
        Host.Do("found guling");
        Host.Do("wait 1.5");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State("gulingcontainer"));
        Assert.Null(Engine.Find(Model));
        Host.Do("wait 2");
        // Two more seconds bring stage All, with the building registered as a message receiver and
        // placed at (0,0,5). Gulou starts above y=1, so it is still dropping.
        Assert.Equal(TeldavexController.BuildStage.All, c.curbuildStage);
        Assert.Contains(Host.Get(Model).GetComponent<TeldavexBuidling>(), c.msglistgos);
        Near(new Vector3(0, 0, 5), T(Model).position);
        Assert.True(T(Model + "/GL_WG/gulou").localPosition.y > 1);
        int receivers = c.msglistgos.Count;
        // Ending the marker video by hand adds no second model under guling and no duplicate
        // receivers.
        c.curInfo.mp4.OnEnd("guling");
        Assert.Equal(1, T("guling").childCount);
        Assert.Equal(receivers, c.msglistgos.Count);
        Host.Do("wait 5");
        // Five seconds later the two pieces rest at local x -1 and +1.
        Near(new Vector3(-1, 0, 0), T(Model + "/GL_WG/gulou").localPosition);
        Near(new Vector3(1, 0, 0), T(Model + "/GL_WG/gongyishe").localPosition);

        Host.Do("lost guling");
        Host.Do("found guling");
        // Refinding undoes the lost placement tested next, (200,-1,5) at 180 degrees, and puts the
        // model back at (0,0,5) with zero rotation.
        Near(new Vector3(0, 0, 5), T(Model).position);
        Near(Vector3.zero, T(Model).eulerAngles);

        // Another marker tears down the first container and model, and its own building appears
        // within 3.5 s.
        Host.Do("found guling2");
        Assert.Null(Engine.Find("gulingcontainer"));
        Assert.Null(Engine.Find(Model));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.READY, State("guling2container"));
        Host.Do("wait 3.5");
        Assert.NotNull(Engine.Find("guling2/guling2building"));

        // Back goes through the loading canvas and reaches the main buttons panel within 3 s.
        Host.Do("click TeldavexMaincanvas/back");
        Assert.NotNull(Engine.Find("loading canvas"));
        Host.Do("wait 3");
        Assert.NotNull(Engine.Find("Canvas/mainbtns panel"));
    }

    [Fact]
    public void MarkerLostMovesTheModelToTheLostCameraAndPinchMovesIt()
    {
        TeldavexController c = Lost();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, State("gulingcontainer"));
        // Losing the marker parks the model at (200,-1,5), turned 180 degrees about y. The camera
        // at (200,-1,2) is 3 units from it on z, drawn one depth above the main camera.
        Near(new Vector3(200, -1, 5), T(Model).position);
        Near(new Vector3(0, 180, 0), T(Model).eulerAngles);
        Near(Vector3.one, T(Model).localScale);
        CommonLostcamera cam = c.Getlostcamera();
        Assert.True(cam.gameObject.activeSelf && c.Getraycheck().enabled && c.Getgesture().enabled);
        Assert.Equal(Camera.main.depth + 1, cam.GetComponent<Camera>().depth);
        Near(new Vector3(200, -1, 2), cam.transform.position);

        Host.Do("found guling");
        Assert.False(cam.gameObject.activeSelf || c.Getraycheck().enabled || c.Getgesture().enabled);
        Host.Do("lost guling");
        Assert.True(cam.gameObject.activeSelf && c.Getraycheck().enabled && c.Getgesture().enabled);
        // A second loss reuses the one lost camera instead of creating another.
        Assert.Single(Object.FindObjectsOfType<CommonLostcamera>());

        // The figures fit 0.05 of distance per pinch unit inside 0.2..5: out 10 takes 3 to 2.5,
        // out 60 would reach -0.5 and clamps to 0.2, and five pinches in 25 would reach 6.45 and
        // clamp to 5. Two presses of an arrow key move it by 0.1; a single LeftArrow press leaves
        // it unchanged.
        Host.Do("pinch out 10");
        Assert.Equal(2.5f, cam.curDistance, 3);
        Host.Do("key LeftArrow");
        Assert.Equal(2.5f, cam.curDistance, 3);
        Host.Do("key LeftArrow");
        Assert.Equal(2.4f, cam.curDistance, 3);
        Host.Do("key UpArrow");
        Host.Do("key UpArrow");
        Assert.Equal(2.5f, cam.curDistance, 3);
        Host.Do("pinch out 60");
        Assert.Equal(0.2f, cam.curDistance, 3);
        for (int i = 0; i < 5; i++) Host.Do("pinch in 25");
        Assert.Equal(5f, cam.curDistance, 3);
    }

    [Fact]
    public void ShrinkingWaitsForTheModel()
    {
        TeldavexController c = Start();
        Host.Do("found guling");
        Host.Do("lost guling");
        // Lost before the model exists, the camera sits at (200,0,-3). Two UpArrow presses leave
        // the distance at 3, while two LeftArrow presses still shrink it to 2.9.
        Near(new Vector3(200, 0, -3), c.Getlostcamera().transform.position);
        Host.Do("key UpArrow");
        Host.Do("key UpArrow");
        Assert.Equal(3f, c.Getlostcamera().curDistance, 3);
        Host.Do("key LeftArrow");
        Host.Do("key LeftArrow");
        Assert.Equal(2.9f, c.Getlostcamera().curDistance, 3);
    }

    [Fact]
    public void TapOnAPieceShowsThatBuildingAloneAndTheButtonGoesBack()
    {
        TeldavexController c = Lost();
        Tap(c, Model + "/GL_WG/gulou");
        // Tapping a piece selects it: its audio plays, sibling pieces and the ground hide, and its
        // clip/single shows. The camera closes to 0.7 directly in front along -z, and the effect
        // video is reparented under the piece's effect point.
        Assert.Equal(TeldavexController.BuildStage.Single, c.curbuildStage);
        Assert.True(Host.Get(Model + "/GL_WG/gulou").GetComponent<AudioSource>().isPlaying);
        Assert.False(Host.Get(Model + "/GL_WG/gongyishe").activeSelf || Host.Get(Model + "/ground").activeSelf);
        Assert.True(Host.Get(Model + "/GL_WG/gulou/clip/single").activeInHierarchy);
        Assert.Equal(0.7f, c.Getlostcamera().curDistance, 3);
        Near(T(Model + "/GL_WG/gulou/clip/single").position + new Vector3(0, 0, -0.7f), c.Getlostcamera().transform.position);
        Assert.Equal(T(Model + "/GL_WG/gulou/clip/single/effect point"), c.curInfo.effectmp4.transform.parent);
        // Sending false to the main canvas mediator is what makes the show-all button appear here.
        c.msglistgos.OfType<TeldavexMaincanvasMediator>().Single().OnRecevie(false);
        Assert.True(Host.Get("TeldavexMaincanvas/showgulingbtn").activeSelf);

        Host.Do("click TeldavexMaincanvas/showgulingbtn");
        // The button restores stage All, stops the piece's audio, unhides everything, hides itself
        // and re-enables the raycheck.
        Assert.Equal(TeldavexController.BuildStage.All, c.curbuildStage);
        Assert.False(Host.Get(Model + "/GL_WG/gulou").GetComponent<AudioSource>().isPlaying);
        Assert.True(Host.Get(Model + "/GL_WG/gongyishe").activeSelf && Host.Get(Model + "/ground").activeSelf);
        Assert.False(Host.Get(Model + "/GL_WG/gulou/clip/single").activeSelf);
        Assert.False(Host.Get("TeldavexMaincanvas/showgulingbtn").activeSelf);
        Assert.True(c.Getraycheck().enabled);

        Host.Do("wait 0.1");
        Tap(c, Model + "/GL_WG/gongyishe");
        Assert.False(Host.Get(Model + "/GL_WG/gongyishe").GetComponent<AudioSource>().isPlaying);
        Assert.False(Host.Get(Model + "/GL_WG/gulou").activeSelf);
        // Refinding the marker while a piece is selected also restores stage All, the hidden
        // pieces and the on-marker placement.
        Host.Do("found guling");
        Assert.Equal(TeldavexController.BuildStage.All, c.curbuildStage);
        Assert.True(Host.Get(Model + "/GL_WG/gulou").activeSelf);
        Assert.False(Host.Get(Model + "/GL_WG/gongyishe/clip/single").activeSelf);
        Near(new Vector3(0, 0, 5), T(Model).position);

        string model2 = "guling2/guling2building";
        // With the marker scaled by 2, the model's world scale is still 2 after a select, return
        // and refind cycle.
        T("guling2").localScale = new Vector3(2, 2, 2);
        Host.Do("found guling2");
        Host.Do("wait 8");
        Host.Do("lost guling2");
        Tap(c, model2 + "/GL_WG/gulou");
        Host.Do("click TeldavexMaincanvas/showgulingbtn");
        Assert.True(Host.Get(model2 + "/GL_WG/gongyishe").activeSelf && Host.Get(model2 + "/ground").activeSelf);
        Host.Do("found guling2");
        Assert.Equal(2f, T(model2).lossyScale.x, 3);
    }

    [Fact]
    public void TheWorkshopMovieHandsOverToTheCanvasMovieAndBack()
    {
        TeldavexController c = Lost();
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        string movie = Model + "/GL_WG/gongyishe/clip/single/movie";
        // Tapping the workshop piece starts its movie after about 1.1 s.
        Tap(c, Model + "/GL_WG/gongyishe");
        Host.Do("wait 1.1");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State(movie));
        // Tapping that movie stops it and pauses the object tracker, gestures and the show-all
        // button while the canvas movie plays.
        Tap(c, movie);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, State(movie));
        Assert.False(tracker.IsActive || c.Getgesture().enabled || Host.Get("TeldavexMaincanvas/showgulingbtn").activeSelf);
        Host.Do("wait 1.1");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State("TeldavexMaincanvas/movie"));

        // Closing the canvas movie restores all three and resumes the in-scene movie after about
        // 1.1 s.
        Host.Do("click TeldavexMaincanvas/movie");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, State("TeldavexMaincanvas/movie"));
        Assert.True(tracker.IsActive && c.Getgesture().enabled && Host.Get("TeldavexMaincanvas/showgulingbtn").activeSelf);
        Host.Do("wait 1.1");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, State(movie));
    }

    [Fact]
    public void MsghandleKeepsVisibilityAndStageFromTheirOwnMessages()
    {
        TeldavexController c = Lost();
        TeldavexMsghandle handle = c.msglistgos.OfType<TeldavexMsghandle>().Single();
        // Single turns off the raycheck but keeps gestures and the lost camera.
        handle.OnRecevie(TeldavexController.BuildStage.Single);
        Assert.False(c.Getraycheck().enabled);
        Assert.True(c.Getgesture().enabled && c.Getlostcamera().gameObject.activeSelf);
        c.curInfo.singlebuilding = Host.Get(Model + "/ground");
        // All turns the raycheck back on and clears singlebuilding.
        handle.OnRecevie(TeldavexController.BuildStage.All);
        Assert.True(c.Getraycheck().enabled);
        Assert.Null(c.curInfo.singlebuilding);
        handle.OnRecevie(TeldavexController.BuildStage.Single);
        c.Getlostcamera().curDistance = 0.7f;
        // True hides everything and resets the distance from 0.7 to 3. A later All then leaves the
        // raycheck and gestures off, so the visibility message outranks the stage one.
        handle.OnRecevie(true);
        Assert.False(c.Getraycheck().enabled || c.Getgesture().enabled || c.Getlostcamera().gameObject.activeSelf);
        Assert.Equal(3f, c.Getlostcamera().curDistance, 3);
        handle.OnRecevie(TeldavexController.BuildStage.All);
        Assert.False(c.Getraycheck().enabled || c.Getgesture().enabled);
    }

    /// <summary>
    /// Counts single-argument messages only, which is how SetbuildStage reaches receivers in this
    /// test.
    /// </summary>
    class Receiver : TeldavexIMsg
    {
        public int count;
        public void OnRecevie() { }
        public void OnRecevie(object o) { count++; }
        public void OnRecevie(object o1, object o2) { }
    }

    [Fact]
    public void AddMsggoIgnoresAReceiverAlreadyAdded()
    {
        TeldavexController c = Start();
        Receiver r = new Receiver();
        c.AddMsggo(r);
        c.AddMsggo(r);
        c.SetbuildStage(TeldavexController.BuildStage.All);
        Assert.Equal(1, r.count);
        // The list grows by one to three, so the loaded scene already registers two receivers and
        // the repeated add is dropped.
        Assert.Equal(3, c.msglistgos.Count);
    }
}
