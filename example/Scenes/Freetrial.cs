// The free trial's prefabs (AR free mode in "main"): the models of the freetrial package, the lost camera, the canvases, the blackhole effect.
using System;
using Ralsario.Freetrail;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Item names are appended without a separator. For example, "cube" gives
    /// "freetrial/prefabs/Model/freetrial/prefabsmodelfreetrialcube".
    /// </summary>
    const string FreetrialModels = "freetrial/prefabs/Model/freetrial/prefabsmodelfreetrial";
    /// <summary>The models are made at their OnLost place, away from the AR content; the orbit camera looks at it.</summary>
    static readonly Vector3 FreetrialSpawn = new Vector3(100, 0, 0);

    /// <summary>
    /// Registers only prefabs here; the free-trial objects are loaded from "main" by these paths.
    /// </summary>
    static partial void Freetrial()
    {
        FreetrialModel("cube", typeof(Freetrialcubemodel), typeof(MeshRenderer));
        Engine.RegisterPrefab(FreetrialModels + "clock", delegate
        {
            GameObject clock = Make("clock", null, typeof(Freetrialclockmodel), typeof(FreetrialclockAssemble), typeof(FreetrialclockResolve));
            clock.transform.position = FreetrialSpawn;
            GameObject face = Make("face", clock);
            // The face has twelve leaves stacked along z at 0.01 steps: leaf0 at z 0, leaf11 at z
            // 0.11.
            for (int i = 0; i < 12; i++)
                Make("leaf" + i, face).transform.localPosition = new Vector3(0, 0, 0.01f * i);
            return clock;
        });
        Engine.RegisterPrefab(FreetrialModels + "elephant", delegate
        {
            GameObject go = Make("elephant", null, typeof(Freetrialelephantmodel), typeof(Animator),
                typeof(FreetrialelephantEating), typeof(FreetrialelephantIdel), typeof(FreetrialelephantLiedown));
            // The elephant is placed one unit in front of the spawn point, at (100, 0, 1).
            go.transform.position = FreetrialSpawn + Vector3.forward;
            Animator animator = go.GetComponent<Animator>();
            // Adds the two named transitions idel2eating and idel2liedown to the animator, leading
            // to the states "eating" and "liedown".
            animator.AddTransition("idel2eating", "eating", 2);
            animator.AddTransition("idel2liedown", "liedown", 2);
            return go;
        });
        FreetrialModel("copter", typeof(Freetrialcoptermodel));
        FreetrialModel("eagle", typeof(Freetrialeaglemodel));
        FreetrialModel("fish", typeof(Freetrialfishmodel));
        // With no component types given, blackhole is a bare named object at the spawn point.
        FreetrialModel("blackhole");
        Engine.RegisterPrefab("prefabs/UI/lobby/freetrial/freetrial canvas", delegate
        {
            GameObject go = Make("freetrial canvas", null, typeof(Canvas));
            Make("record", go, typeof(Image), typeof(RecordSoundBtn));
            Make("rest", go, typeof(Image), typeof(FreetrialmodelrestBtn));
            // Only "takephoto" lists RectTransform among its components.
            Make("takephoto", go, typeof(RectTransform), typeof(Image), typeof(Button), typeof(FreetrialTakephoto));
            return go;
        });
        Engine.RegisterPrefab("prefabs/UI/lobby/freetrial/freetrial effect canvas", delegate
        {
            GameObject go = Make("freetrial effect canvas", null, typeof(Canvas));
            Make("inputtable", go, typeof(Image), typeof(FreetrialEffectinputtable));
            return go;
        });
    }

    /// <summary>
    /// The params array is captured once and reused by every load. Each load makes a new object
    /// named after the item and moves it to FreetrialSpawn.
    /// </summary>
    static void FreetrialModel(string item, params Type[] components)
    {
        Engine.RegisterPrefab(FreetrialModels + item, delegate
        {
            GameObject go = Make(item, null, components);
            go.transform.position = FreetrialSpawn;
            return go;
        });
    }
}
