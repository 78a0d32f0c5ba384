// The single-package marker scenes ("wanguobuilding", "fuzhoucity"): frames, then a model on each mark; the introduce panel.
using System;
using Ralsario;
using Ralsario.Fuzhoucity;
using Ralsario.Wanguobuilding;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The marks; each has its frames, clips, model and introduce pictures in the package.</summary>
    public static readonly string[] Wanguomarks = { "anxianlou", "xilinbieshu", "tianzhu", "libaitang" };
    /// <summary>
    /// Single places one image target per name here, and Singlepackage registers one model prefab
    /// for each.
    /// </summary>
    public static readonly string[] Fuzhoumarks = { "sanfangqixiang", "baita" };

    /// <summary>
    /// Registers two scenes, two container prefabs and six model prefabs: four for wanguobuilding
    /// and two for fuzhoucity.
    /// </summary>
    static partial void Singlepackage()
    {
        Engine.RegisterScene("wanguobuilding", delegate { Single(typeof(WanguobuildingController), typeof(WanguobuildingUI), typeof(PribenexTrackableEventhandle), Wanguomarks); });
        Engine.RegisterScene("fuzhoucity", delegate { Single(typeof(FuzhoucitySceneController), typeof(SinglePackageUIBase), typeof(FuzhoucityTrackableEventhandle), Fuzhoumarks); });
        Container("wanguobuilding", typeof(WanguobulidingContainer));
        Container("fuzhoucity", typeof(FuzhoucityContainer));
        // The animation types are paired with Wanguomarks by index, so both arrays must keep the
        // same length and order. For example, index 2 pairs "tianzhu" with WGBTianzhuAnimation.
        Type[] anims = { typeof(WGBAnxianlouAnimation), typeof(WGBXilinbieshuAnimation), typeof(WGBTianzhuAnimation), typeof(WGBLibaitangAnimation) };
        for (int i = 0; i < Wanguomarks.Length; i++)
            Model("wanguobuilding", Wanguomarks[i], anims[i]);
        // Every fuzhoucity mark uses the same animation type.
        foreach (string m in Fuzhoumarks)
            Model("fuzhoucity", m, typeof(WGBDrogAnimtionbase));
    }

    /// <summary>
    /// Builds a single-package scene. The roots are the camera, the canvas, the introduce canvas,
    /// the controller and one target per mark, woken in that order.
    /// </summary>
    static void Single(Type controller, Type ui, Type handler, string[] marks)
    {
        Camera("ARCamera", "MainCamera").AddComponent<Vuforia.VuforiaBehaviour>();
        GameObject canvas = Root("Canvas", typeof(Canvas), ui);
        // The cast requires the ui type to be SinglePackageUIBase or one of its subclasses. Any
        // other type throws InvalidCastException here.
        SinglePackageUIBase view = (SinglePackageUIBase)canvas.GetComponent(ui);
        // These buttons go through fields assigned directly. tips, introduceCanvas, ring and
        // content are written through Host.Set instead.
        view.introduce = SpButton("introduce", canvas);
        view.suona = SpButton("suona", canvas);
        view.backbtn = SpButton("back", canvas);
        Host.Set(view, "tips", Make("tips", canvas, typeof(Image)).GetComponent<Image>());
        // The introduce canvas is a separate root, so Wake activates it along with the main
        // canvas.
        GameObject intro = Root("introduce canvas", typeof(Canvas));
        Host.Set(view, "introduceCanvas", intro.GetComponent<Canvas>());
        Host.Set(view, "ring", Make("ring", intro, typeof(Image)).GetComponent<Image>());
        // The content Image sits under "scroll content", two levels below the introduce canvas.
        Host.Set(view, "content", Make("content", Make("scroll content", intro, typeof(RectTransform)), typeof(Image)).GetComponent<Image>());
        view.introduceclose = SpButton("close", intro);
        // GetComponent(controller) returns the controller component just added, so its sceneUI
        // field receives the view built above.
        Host.Set(Root("SceneController", controller).GetComponent(controller), "sceneUI", view);
        for (int i = 0; i < marks.Length; i++)
        {
            GameObject target = Root(marks[i], typeof(Vuforia.ImageTargetBehaviour), handler);
            target.GetComponent<Vuforia.ImageTargetBehaviour>().TrackableName = marks[i];
            // Targets are spaced three units apart along x at z 5. With Wanguomarks, anxianlou is
            // at x 0, xilinbieshu at 3, tianzhu at 6 and libaitang at 9.
            target.transform.position = new Vector3(3 * i, 0, 5);
        }
        Wake();
    }

    static Button SpButton(string name, GameObject parent)
    {
        return Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    /// <summary>The frames' canvas: an Image played by FrameSequence, driven by the package's container.</summary>
    static void Container(string folder, Type container)
    {
        // The path depends on the folder, for example "prefabs/UI/wanguobuilding/container
        // canvas".
        Engine.RegisterPrefab("prefabs/UI/" + folder + "/container canvas", delegate
        {
            GameObject go = Make("container canvas", null, typeof(Canvas));
            // The Image, FrameSequence and the package's container component all sit on one child
            // object.
            Make("container", go, typeof(Image), typeof(FrameSequence), container);
            return go;
        });
    }

    /// <summary>A mark's model in the package: its animation with its sound (20 s), three parts, a pose on the marker.</summary>
    static void Model(string pkg, string mark, Type anim)
    {
        // Both packages use the "prefabsmodelwanguobuilding" prefix. For example, fuzhoucity's
        // "baita" maps to "fuzhoucity/prefabs/Model/fuzhoucity/prefabsmodelwanguobuildingbaita".
        Engine.RegisterPrefab(pkg + "/prefabs/Model/" + pkg + "/prefabsmodelwanguobuilding" + mark, delegate
        {
            GameObject go = Make("prefabsmodelwanguobuilding" + mark, null, anim);
            // The clip has 20 × 44100 samples at 44100 Hz on one channel, which is 20 seconds, and
            // it is named after the mark.
            Add<AudioSource>(go).clip = AudioClip.Create(mark, 20 * 44100, 1, 44100, false);
            // The pose is half a unit up and turned 30 degrees about y. Since the prefab has no
            // parent, these local values equal its world values until it is parented.
            go.transform.localPosition = new Vector3(0, 0.5f, 0);
            go.transform.localRotation = Quaternion.Euler(0, 30, 0);
            for (int i = 0; i < 3; i++)
                Make("part" + i, go).transform.localPosition = new Vector3(i, 0, 0);
            return go;
        });
    }
}
