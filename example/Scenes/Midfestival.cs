// The mid-festival greeting scenes ("midfestivalcreate", "midfestivalinput") and the prefabs their controllers load (the lost camera is registered in Freetrial.cs).
using Ralsario.MidFestival;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the two scenes, which share one builder and differ only in the value given to the
    /// controller's type field. It also registers the canvases and the text container their
    /// controllers load.
    /// </summary>
    static partial void Midfestival()
    {
        // "midfestivalcreate" gets Createpwd and "midfestivalinput" gets Inputpwd.
        Engine.RegisterScene("midfestivalcreate", delegate { MidfestivalScene(MidFestivalController.MidFestivalType.Createpwd); });
        Engine.RegisterScene("midfestivalinput", delegate { MidfestivalScene(MidFestivalController.MidFestivalType.Inputpwd); });

        Engine.RegisterPrefab("prefabs/UI/midfestival/createpwd main canvas", delegate
        {
            // The create canvas carries both MidFestivalModelbase and
            // MidFestivalcreatepwdmaincanvas. It sits at (0, 0, 5), the marker's position in these
            // scenes.
            GameObject go = Make("createpwd main canvas", null, typeof(Canvas), typeof(MidFestivalModelbase), typeof(MidFestivalcreatepwdmaincanvas));
            go.transform.position = new Vector3(0, 0, 5);
            Make("upload btn", go, typeof(Image), typeof(Button));
            // "lock" is a child of "preview btn", so its path runs through that button.
            Make("lock", Make("preview btn", go, typeof(Image), typeof(Button)), typeof(Image));
            Make("record btn", go, typeof(Image), typeof(RecordSoundBtn));
            Make("inputbox", go, typeof(Image), typeof(InputField));
            return go;
        });
        Engine.RegisterPrefab("prefabs/UI/midfestival/waitforupload canvas", delegate
        {
            GameObject go = Make("waitforupload canvas", null, typeof(Canvas));
            // The text is set on the same object that carries MidFestivalWaitforuploadcanvas, so
            // that component starts with this text already in place.
            Make("text", go, typeof(Text), typeof(MidFestivalWaitforuploadcanvas)).GetComponent<Text>().text = "正在上传...";
            return go;
        });
        Engine.RegisterPrefab("prefabs/UI/midfestival/inputpwd main canvas", delegate
        {
            GameObject go = Make("inputpwd main canvas", null, typeof(Canvas), typeof(MidFestivalinputpwdmaincanvas));
            Make("inputpwd btn", go, typeof(Image), typeof(Button));
            Make("back", go, typeof(Image), typeof(Button));
            // The mask panel groups the input box with its ok and close buttons, so showing or
            // hiding the panel affects all three.
            GameObject panel = Make("inputbox mask panel", go, typeof(Image));
            Make("inputbox", panel, typeof(Image), typeof(InputField));
            Make("ok btn", panel, typeof(Image), typeof(Button));
            Make("close btn", panel, typeof(Image), typeof(Button));
            // The progress Text sits under "download mask panel" and starts with a fixed text.
            Make("progress", Make("download mask panel", go, typeof(Image)), typeof(Text)).GetComponent<Text>().text = "正在下载...";
            return go;
        });
        Engine.RegisterPrefab("prefabs/Model/midfestival/text container", delegate
        {
            GameObject go = Make("text container", null, typeof(TextMesh), typeof(MeshRenderer), typeof(MidFestivalcreatepwdtextcontainer));
            // The text container is placed half a unit above the marker position, at (0, 0.5, 5).
            go.transform.position = new Vector3(0, 0.5f, 5);
            return go;
        });
    }

    /// <summary>
    /// Builds either scene. The camera, the "midfestival" image target and the controller are all
    /// roots, woken in that order.
    /// </summary>
    static void MidfestivalScene(MidFestivalController.MidFestivalType type)
    {
        Camera("ARCamera", "MainCamera").AddComponent<Vuforia.VuforiaBehaviour>();
        // In these scenes the target carries only ImageTargetBehaviour, with no trackable event
        // handler component.
        GameObject target = Root("ImageTarget", typeof(Vuforia.ImageTargetBehaviour));
        target.GetComponent<Vuforia.ImageTargetBehaviour>().TrackableName = "midfestival";
        target.transform.position = new Vector3(0, 0, 5);
        // The type is written before Wake, so the controller's first run already sees which mode
        // it is in.
        Host.Set(Root("MidFestivalController", typeof(MidFestivalController)).GetComponent<MidFestivalController>(), "type", type);
        Wake();
    }
}
