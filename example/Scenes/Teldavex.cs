// The teldavex scene ("teldavex"): two markers, each with an intro video and a model of buildings that drops in; the lost camera.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The markers; each has its video container and its building model.</summary>
    public static readonly string[] Teldavexmarks = { "guling", "guling2" };

    /// <summary>
    /// Registers the scene builder, then two prefab builders for each marker. The building path
    /// built here, 'prefabs/Model/teldavex/buildings/' plus the marker plus 'building', is the same
    /// path GulingvideoContainer asks ModelManager for.
    /// </summary>
    static partial void Teldavex()
    {
        Engine.RegisterScene("teldavex", delegate
        {
            Camera("ARCamera", "MainCamera").AddComponent<Vuforia.VuforiaBehaviour>();
            Root("TeldavexController", typeof(TeldavexController));
            // Each marker gets an image target whose TrackableName equals its object name. The
            // targets are spaced 3 units apart on x at z 5, so guling sits at x 0 and guling2 at x
            // 3.
            for (int i = 0; i < Teldavexmarks.Length; i++)
            {
                GameObject target = Root(Teldavexmarks[i], typeof(Vuforia.ImageTargetBehaviour), typeof(TeldavexTrackableEventhandler));
                target.GetComponent<Vuforia.ImageTargetBehaviour>().TrackableName = Teldavexmarks[i];
                target.transform.position = new Vector3(3 * i, 0, 5);
            }
            GameObject canvas = Root("TeldavexMaincanvas", typeof(Canvas), typeof(TeldavexMaincanvas));
            Make("showgulingbtn", canvas, typeof(Image), typeof(Button));
            Make("back", canvas, typeof(Image), typeof(Button));
            // Autoplay is off, so the canvas movie does not start by itself.
            Make("movie", canvas, typeof(RawImage), typeof(Button), typeof(MediaPlayerCtrl), typeof(MP4Player)).GetComponent<MediaPlayerCtrl>().m_bAutoPlay = false;
            Wake();
        });
        foreach (string mark in Teldavexmarks)
        {
            // Copying the loop variable gives each delegate its own marker name when it runs
            // later, whatever the compiler's foreach capture rules are.
            string m = mark;
            Engine.RegisterPrefab("prefabs/Model/teldavex/videos/" + m + "container", delegate
            {
                GameObject go = Make(m + "container", null, typeof(MeshRenderer), typeof(MediaPlayerCtrl), typeof(MP4Player));
                go.GetComponent<MediaPlayerCtrl>().m_bAutoPlay = false;
                return go;
            });
            Engine.RegisterPrefab("prefabs/Model/teldavex/buildings/" + m + "building", delegate { return Buildings(m + "building"); });
        }
    }

    /// <summary>The model: ground and GL_WG, whose pieces are gulou and gongyishe (with the workshop movie).</summary>
    static GameObject Buildings(string name)
    {
        GameObject go = Make(name, null, typeof(TeldavexBuidling));
        Make("ground", go);
        GameObject wg = Make("GL_WG", go);
        string[] pieces = { "gulou", "gongyishe" };
        for (int i = 0; i < pieces.Length; i++)
        {
            GameObject piece = Make(pieces[i], wg, typeof(BoxCollider), typeof(GulingbuildingHit));
            // Local x is 2*i-1, which puts gulou at -1 and gongyishe at 1.
            piece.transform.localPosition = new Vector3(2 * i - 1, 0, 0);
            // Each piece gets a mono clip of 5*44100 samples at 44100 Hz, which is 5 seconds long.
            // GulingbuildingHit.PlayAudio plays this clip.
            Add<AudioSource>(piece).clip = AudioClip.Create(pieces[i], 5 * 44100, 1, 44100, false);
            // The hierarchy is piece/clip/single. The single node carries BuildingMP4Controller
            // and an effect point 0.5 units above it.
            GameObject single = Make("single", Make("clip", piece), typeof(BuildingMP4Controller));
            Make("effect point", single).transform.localPosition = new Vector3(0, 0.5f, 0);
            // Only the second piece, gongyishe, gets the clickable movie, found through
            // TeldavexGongyishemovieHit.
            if (i == 1)
                Make("movie", single, typeof(MeshRenderer), typeof(MediaPlayerCtrl), typeof(MP4Player), typeof(BoxCollider), typeof(TeldavexGongyishemovieHit))
                    .GetComponent<MediaPlayerCtrl>().m_bAutoPlay = false;
            // The single-building content starts hidden.
            single.SetActive(false);
        }
        return go;
    }
}
