// The donate-blood scene ("donateblood") and its two video containers: a perform video on the marker, then a loop video.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers one scene and two video prefabs. The prefab paths are built from the container
    /// name, for example "prefabs/Model/donateblood/performvideo container".
    /// </summary>
    static partial void Donateblood()
    {
        Engine.RegisterScene("donateblood", delegate
        {
            Camera("ARCamera", "MainCamera").AddComponent<Vuforia.VuforiaBehaviour>();
            DonatebloodController controller = Root("DonatebloodController", typeof(DonatebloodController)).GetComponent<DonatebloodController>();
            GameObject target = Root("ImageTarget", typeof(Vuforia.ImageTargetBehaviour), typeof(DonatebloodTrackableEventHandler));
            target.GetComponent<Vuforia.ImageTargetBehaviour>().TrackableName = "donateblood";
            // The marker sits at (0, 0, 5). Each video container is placed one unit above it, at
            // (0, 1, 5).
            target.transform.position = new Vector3(0, 0, 5);
            GameObject canvas = Root("Canvas", typeof(Canvas));
            // The back button is wired to the controller before Wake, so the listener exists when
            // the scene starts.
            Make("back btn", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(controller.OnClick_Back);
            Wake();
        });
        VideoContainer("performvideo container");
        VideoContainer("loopvideo container");
    }

    static void VideoContainer(string name)
    {
        Engine.RegisterPrefab("prefabs/Model/donateblood/" + name, delegate
        {
            GameObject go = Make(name, null, typeof(MeshRenderer), typeof(MediaPlayerCtrl));
            // Every object this prefab makes starts with m_bAutoPlay false.
            go.GetComponent<MediaPlayerCtrl>().m_bAutoPlay = false;
            go.transform.position = new Vector3(0, 1, 5);
            return go;
        });
    }
}
