// The first scene ("start"), the init scene ("init") and "components": the photo buttons, the marker datasets, Vuforia's scripts and the small components.
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static partial class Scenes
{
    /// <summary>The asset path of the clips the "load" button hands to MP3Player: a folder under the package root.</summary>
    public const string Clips = "components/clips/componentsclips";

    /// <summary>
    /// Stores a builder for each of the "start", "init" and "components" scenes, plus the alpha
    /// cube prefab that "components" loads by path. Each builder makes its root objects with Root,
    /// fills their fields, and ends with Wake.
    /// </summary>
    static partial void Appstart()
    {
        Engine.RegisterScene("start", delegate
        {
            // The "start" scene has a single root carrying AppversionContrl, so Wake activates
            // only that object.
            Root("AppversionContrl", typeof(AppversionContrl));
            Wake();
        });
        Engine.RegisterScene("init", delegate
        {
            // Canvas and AppinitController are roots and stay inactive until Wake. That way
            // AppinitController first runs with both of its fields already set.
            GameObject canvas = Root("Canvas", typeof(Canvas));
            GameObject frame = Make("frame", canvas, typeof(Image));
            frame.SetActive(false);
            // ARMarks is made with Make rather than Root, so it never enters the list that Wake
            // activates. It stays inactive until some component turns it on.
            GameObject marks = Make("ARMarks", null);
            marks.SetActive(false);
            AppinitController init = Root("AppinitController", typeof(AppinitController)).GetComponent<AppinitController>();
            // Host.Set looks the name up by reflection across the component's own type and its
            // base types. The strings "frame" and "ARMarks" must match a declared field exactly.
            Host.Set(init, "frame", frame);
            Host.Set(init, "ARMarks", marks);
            Wake();
        });
        Engine.RegisterScene("components", Components);
        // This path is the same string that Components passes to Resources.Load for
        // AlphaClickTest. Each load runs the delegate and gets a fresh cube with a MeshRenderer.
        Engine.RegisterPrefab("prefabs/components/alpha cube", delegate { return Make("alpha cube", null, typeof(MeshRenderer)); });
    }

    static void Components()
    {
        Camera("ARCamera", "MainCamera").AddComponent<VuforiaBehaviour>();
        Root("DynicMarkTest", typeof(DynicMarkTest));

        // The cube is a child of the target, so it becomes active when Wake activates the target.
        GameObject target = Root("wireframe target", typeof(ImageTargetBehaviour), typeof(WireframeTrackableEventHandler));
        target.GetComponent<ImageTargetBehaviour>().TrackableName = "wireframe";
        Make("cube", target, typeof(MeshRenderer), typeof(BoxCollider), typeof(WireframeBehaviour));

        GameObject photo = Root("photo canvas", typeof(Canvas));
        Make("photo btn", photo, typeof(Image), typeof(Button), typeof(TakephotoButton));
        Make("freetrial photo btn", photo, typeof(Image), typeof(Button), typeof(FreetrialTakephoto));

        MP3Player mp3 = Root("MP3Player", typeof(MP3Player)).GetComponent<MP3Player>();
        Vocalcords voice = Root("Vocalcords", typeof(AudioSource), typeof(Vocalcords)).GetComponent<Vocalcords>();
        GameObject sound = Root("sound canvas", typeof(Canvas));
        // Each listener captures the mp3 and voice components made above. The clicks only reach
        // components that exist once this scene is built.
        Btn("load", sound).AddListener(delegate { mp3.Loadclips(Clips); });
        Btn("intro", sound).AddListener(delegate { mp3.Setdata("intro", false); });
        Btn("play", sound).AddListener(mp3.Play);
        Btn("pause", sound).AddListener(mp3.Pause);
        Btn("stop", sound).AddListener(mp3.Stop);
        Btn("mute", sound).AddListener(mp3.Mute);
        // The clip is made once, when the scene is built. Every "phonate" click passes this same
        // instance.
        AudioClip hello = new AudioClip { name = "hello" };
        Btn("phonate", sound).AddListener(delegate { voice.Phonate(hello); });

        GameObject shadow = Root("ShadowController", typeof(ShadowController));
        Make("shadow camera", shadow, typeof(Camera));
        Make("shadowplane", shadow, typeof(MeshRenderer));

        Test test = Root("Test", typeof(Test)).GetComponent<Test>();
        // The model is assigned before Wake, so it is already set when Test first runs.
        test.model = Make("model", test.gameObject, typeof(MeshRenderer));

        Root("AlphaClickTest", typeof(AlphaClickTest)).GetComponent<AlphaClickTest>().prefab = Resources.Load<GameObject>("prefabs/components/alpha cube");
        Root("BaiduApiTest", typeof(BaiduApiTest));
        Wake();
    }

    static Button.ButtonClickedEvent Btn(string name, GameObject parent)
    {
        // Returns the button's onClick event so callers can chain AddListener. The Button itself
        // is not kept.
        return Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>().onClick;
    }
}
