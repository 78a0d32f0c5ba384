/*
 * Covers the AR free-trial mode. Clicks in the bottom bar load a model under "Free Content"
 * together with an orbit camera and a canvas; taps, pinches, drags, voice commands and the
 * blackhole item then act on it. Open reaches the mode from main, and Item waits one second after
 * each click. Current reads StateMgr's private curState field by reflection, so tests can check
 * the type of the active state. Say holds the record button for a given time and returns the body
 * posted to the speech endpoint under the web root, or null if nothing was posted.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Ralsario.Freetrail;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Host")]
public class FreetrialTests
{
    static void Item(string name)
    {
        Host.Do("click Canvas/bottom scroll/bottom items/" + name + "/content");
        Host.Do("wait 1");
    }

    /// <summary>AR free mode; the first click downloads the freetrial package, the second shows the item.</summary>
    static void Open(string item)
    {
        Host.Start("main");
        Host.Do("click Canvas/mainbtns panel/ar free");
        Item(item);
        Item(item);
    }

    static GameObject Model(string item)
    {
        return Engine.Find("Free Content/prefabsmodelfreetrial" + item);
    }

    static object Current()
    {
        // Depends on the private field name curState; renaming that field breaks every state
        // assertion.
        return typeof(StateMgr).GetField("curState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StateMgr.Instance);
    }

    static string Say(string words, float seconds = 1)
    {
        // With null, no hear command is sent, and whatever was set earlier stays.
        if (words != null) Host.Do("hear " + words);
        string posted = Path.Combine(Host.WebRoot, "vop.baidu.com", "server_api.posted");
        // Any earlier post is deleted first, so an existing file afterwards means this press
        // posted.
        File.Delete(posted);
        Host.Do("press Free Content/freetrial canvas/record");
        Host.Do("wait " + seconds);
        Host.Do("release Free Content/freetrial canvas/record");
        Host.Do("wait 0.5");
        return File.Exists(posted) ? File.ReadAllText(posted) : null;
    }

    static Color CubeColor()
    {
        return Model("cube").GetComponent<MeshRenderer>().material.color;
    }

    static List<Vector3> Leaves()
    {
        List<Vector3> list = new List<Vector3>();
        // World positions of the clock face's children, in child order; split and assemble are
        // judged by these.
        foreach (Transform t in Model("clock").transform.Find("face")) list.Add(t.position);
        return list;
    }

    [Fact]
    public void ModelItemSetsUpOnceThenSwapsModels()
    {
        Open("cube");
        GameObject cube = Model("cube");
        GameObject camera = Engine.Find("Free Content/lostcamera");
        GameObject canvas = Engine.Find("Free Content/freetrial canvas");
        // The cube gets a BoxCollider and sits at (100, 0, 0); the orbit camera pivots on it at
        // distance 4.
        Assert.NotNull(cube.GetComponent<BoxCollider>());
        Assert.Equal(new Vector3(100, 0, 0), cube.transform.localPosition);
        Assert.Equal(4, camera.GetComponent<RotCameraController>().distance);
        Assert.Equal(cube.transform.position, camera.GetComponent<RotCameraController>().cameraPivot.position);
        Assert.NotNull(Engine.Find("raycheck"));
        Vector3 before = camera.transform.position;
        Host.Do("drag 100 100 300 100 10");
        // A drag moves the camera by more than a unit while its distance to the cube stays 4 to
        // three decimals.
        Assert.True(Vector3.Distance(before, camera.transform.position) > 1);
        Assert.Equal(4f, Vector3.Distance(cube.transform.position, camera.transform.position), 3);

        // The clock replaces the cube but reuses the same camera and canvas objects; the distance
        // becomes 7 and the state count grows to 2.
        Item("clock");
        Assert.Null(Model("cube"));
        Assert.Same(camera, Engine.Find("Free Content/lostcamera"));
        Assert.Same(canvas, Engine.Find("Free Content/freetrial canvas"));
        Assert.Equal(7, camera.GetComponent<RotCameraController>().distance);
        Assert.Equal(2, StateMgr.Instance.GetStatusCount());

        Item("elephant");
        GameObject elephant = Model("elephant");
        Assert.Null(Model("clock"));
        Assert.Equal(3, StateMgr.Instance.GetStatusCount());
        // Clicking the shown item again keeps the same elephant object and does not add states.
        Item("elephant");
        Assert.Same(elephant, Model("elephant"));
        Assert.Equal(3, StateMgr.Instance.GetStatusCount());

        FreetrialController.Instance.OnClickBottomfreebtn("cube");
        // With no wait between the two calls, only the first call's model appears.
        FreetrialController.Instance.OnClickBottomfreebtn("fish");
        Host.Do("wait 0.1");
        Assert.NotNull(Model("cube"));
        Assert.Null(Model("fish"));
    }

    [Fact]
    public void PinchScalesInStepsAndResetRestoresModelAndCamera()
    {
        Open("cube");
        Transform cube = Model("cube").transform;
        // Pinching out by 10 gives scale 1.25 and by 60 gives 2.3; three pinches in by 29 end at
        // 0.5.
        Host.Do("pinch out 10");
        Assert.Equal(1.25f, cube.localScale.x, 3);
        Host.Do("pinch out 60");
        Assert.Equal(2.3f, cube.localScale.x, 3);
        for (int i = 0; i < 3; i++) Host.Do("pinch in 29");
        Assert.Equal(0.5f, cube.localScale.x, 3);

        RotCameraController rot = Engine.Find("Free Content/lostcamera").GetComponent<RotCameraController>();
        // A tap on the model disables the orbit camera controller.
        Host.Do("tap 640 360");
        Assert.False(rot.enabled);
        // a mouse drag on a Mac, with no touch, moves the model
        Host.Do("platform OSXEditor");
        Host.Do("drag 640 360 740 360 5");
        Assert.True(cube.position.x > 100.5f);
        // The rest button returns the model to (100, 0, 0) and re-enables the orbit camera.
        Host.Do("click Free Content/freetrial canvas/rest");
        Assert.Equal(new Vector3(100, 0, 0), cube.position);
        Assert.True(rot.enabled);
    }

    [Fact]
    public void TapSplitsAndAssemblesClockAndCyclesElephant()
    {
        Open("clock");
        List<Vector3> whole = Leaves();
        Host.Do("tap 640 360");
        // After a split each leaf lies 3 units from the clock's centre (100, 0, 0), in the plane z
        // = 0.
        Host.Do("wait 2.5");
        foreach (Vector3 p in Leaves())
        {
            Assert.Equal(3, Vector3.Distance(p, new Vector3(100, 0, 0)), 3);
            Assert.Equal(0, p.z, 3);
        }
        Host.Do("tap 640 360");
        // A second tap brings every leaf back to the exact starting position.
        Host.Do("wait 1.5");
        Assert.Equal(whole, Leaves());

        Item("elephant");
        Animator animator = Model("elephant").GetComponent<Animator>();
        Host.Do("tap 640 360");
        Assert.IsType<FreetrialelephantEating>(Current());
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("eating"));
        // Eating still holds at 1.8 s and has become idle by 2.0 s.
        Host.Do("wait 1.8");
        Assert.IsType<FreetrialelephantEating>(Current());
        Host.Do("wait 0.2");
        Assert.IsType<FreetrialelephantIdel>(Current());
        Host.Do("tap 640 360");
        Assert.IsType<FreetrialelephantLiedown>(Current());
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("liedown"));
        // Two more taps from lying down bring it back to eating.
        Host.Do("tap 640 360");
        Host.Do("tap 640 360");
        Assert.IsType<FreetrialelephantEating>(Current());
    }

    [Fact]
    public void VoiceCommandsReachTheModel()
    {
        Open("cube");
        // The posted body is JSON with format "wav", rate 8000 and the sample token; len equals
        // the decoded byte count, and the bytes start with "RIFF".
        UploadData upload = JsonUtility.FromJson<UploadData>(Say("hong"));
        Assert.Equal(Color.red, CubeColor());
        Assert.Equal("wav", upload.format);
        Assert.Equal(8000, upload.rate);
        Assert.Equal("sample-token", upload.token);
        byte[] wav = System.Convert.FromBase64String(upload.speech);
        Assert.Equal(wav.Length, upload.len);
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
        // A 0.8 s press and a 31 s press are both sent and acted on.
        Say("lan", 0.8f);
        Assert.Equal(Color.blue, CubeColor());
        Say("bian", 31);
        Assert.Equal(Color.yellow, CubeColor());

        Item("clock");
        List<Vector3> whole = Leaves();
        // The same voice path splits and reassembles the clock and drives the elephant's states.
        Say("chai");
        Host.Do("wait 2");
        Assert.NotEqual(whole, Leaves());
        Say("he");
        Host.Do("wait 1");
        Assert.Equal(whole, Leaves());

        Item("elephant");
        Say("chi");
        Assert.IsType<FreetrialelephantEating>(Current());
        Say("tang");
        Assert.IsType<FreetrialelephantLiedown>(Current());
    }

    [Fact]
    public void ShortPressOrErrorAnswerChangesNothing()
    {
        Open("cube");
        Host.Do("hear hong");
        // A 0.4 s press posts nothing, so the cube keeps its white colour.
        Assert.Null(Say(null, 0.4f));
        Assert.Equal(Color.white, CubeColor());
        File.WriteAllText(Path.Combine(Host.WebRoot, "vop.baidu.com", "server_api"),
            "{\"err_no\":\"3301\",\"err_msg\":\"speech quality error.\",\"sn\":\"1\",\"result\":[\"hong\"]}");
        Assert.NotNull(Say(null));
        Assert.Equal(Color.white, CubeColor());
    }

    [Fact]
    public void BlackholeClearsTheModelAndClonesVanishAfterThreeSeconds()
    {
        Open("cube");
        // Blackhole shows its tip and removes the model, the camera and the canvas; its effect
        // canvas is active a second later.
        Host.Do("click Canvas/bottom scroll/bottom items/blackhole/content");
        Host.Do("wait 0.2");
        Assert.Equal("点击屏幕会有意想不到的惊喜哟", Host.Get("MessageBox/messagebox canvas/content").GetComponent<Text>().text);
        Assert.Null(Model("cube"));
        Assert.Null(Engine.Find("Free Content/lostcamera"));
        Assert.Null(Engine.Find("Free Content/freetrial canvas"));
        Host.Do("wait 1");
        Assert.True(Host.Get("freetrial effect canvas").activeInHierarchy);

        Host.Do("tap 640 360");
        Host.Do("click freetrial effect canvas/inputtable");
        Host.Do("wait 0.1");
        // The first input click places the blackhole object at (0, 0, 15).
        Assert.Equal(new Vector3(0, 0, 15), Host.Get("prefabsmodelfreetrialblackhole").transform.position);
        Host.Do("click freetrial effect canvas/inputtable");
        Host.Do("wait 1");
        Host.Do("click freetrial effect canvas/inputtable");
        Host.Do("wait 1.9");
        // Clones made at about 0.1 s and 1.1 s: at 3.0 s both exist, at 3.2 s the first is gone,
        // and at 4.2 s none remain, which matches a life of about three seconds each.
        Assert.Equal(2, Clones());
        Host.Do("wait 0.2");
        Assert.Equal(1, Clones());
        Host.Do("wait 1");
        Assert.Equal(0, Clones());
        Assert.NotNull(Engine.Find("prefabsmodelfreetrialblackhole"));

        Host.Do("click freetrial effect canvas/inputtable");
        // Choosing a model item again removes the blackhole and its clones and hides the effect
        // canvas.
        Item("clock");
        Assert.NotNull(Model("clock"));
        Assert.Null(Engine.Find("prefabsmodelfreetrialblackhole"));
        Assert.Equal(0, Clones());
        Assert.False(Host.Get("freetrial effect canvas").activeSelf);

        // Switching to VR free mode clears the model and the camera.
        Host.Do("click Canvas/mainbtns panel/vr free");
        Host.Do("wait 0.1");
        Assert.Null(Model("clock"));
        Assert.Null(Engine.Find("Free Content/lostcamera"));
    }

    static int Clones()
    {
        int n = 0;
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.name == "prefabsmodelfreetrialblackhole(Clone)") n++;
        return n;
    }

    [Fact]
    public void AfterBlackholeANewModelGetsTapsAndOnlyItsStates()
    {
        Open("clock");
        Item("blackhole");
        Host.Do("wait 2");
        Item("elephant");
        // Three states, the elephant's alone, so the clock's states did not survive the blackhole.
        Assert.Equal(3, StateMgr.Instance.GetStatusCount());
        // Near the box's top edge: hit through the new camera (distance 4), not through the clock's (7).
        Host.Do("tap 640 520");
        Assert.IsType<FreetrialelephantEating>(Current());

        Item("blackhole");
        Host.Do("wait 2");
        Item("elephant");
        Assert.NotNull(Model("elephant"));
        // A second round through the blackhole again leaves the elephant with its own three
        // states.
        Assert.Equal(3, StateMgr.Instance.GetStatusCount());
    }

    [Fact]
    public void ClockSplitTwiceDoesNothing()
    {
        Open("clock");
        Freetrialclockmodel clock = Model("clock").GetComponent<Freetrialclockmodel>();
        clock.Resolve();
        Host.Do("wait 2.5");
        Transform leaf = Model("clock").transform.Find("face/leaf0");
        leaf.position = new Vector3(100, 9, 0);
        // The second Resolve leaves the moved leaf where it was, so a clock that is already split
        // is not split again.
        clock.Resolve();
        Host.Do("wait 2.5");
        Assert.Equal(new Vector3(100, 9, 0), leaf.position);
    }
}
