/*
 * Plays a one-shot video and then a looping video on a tracked image target. Start builds both
 * video containers through ModelManager, hides their renderers and attaches an MP4Player to each.
 * When tracking is found, both are parented to the target and the one-shot video starts; its end
 * callback switches to the looping one. The excute flag lets that switch happen once per
 * detection, and OnTrackingFound clears it again. Losing tracking stops both players.
 */
using UnityEngine;
public class DonatebloodController : MonoSingleton<DonatebloodController>
{
    MP4Player performVideomp4player;
    MP4Player loopVideomp4player;

    string performvideopath
    {
        get
        {
            // The iPhone player gets the .mp4 path; every other platform gets the same name ending
            // in .m.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return "donateblood/video/perform.mp4";
            }
            return "donateblood/video/perform.m";
        }
    }
    string loopvideopath
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return "donateblood/video/loop.mp4";
            }
            return "donateblood/video/loop.m";
        }
    }

    void Start()
    {
        if (performVideomp4player == null)
        {
            string resourcepath = "prefabs/Model/donateblood/" + AssetKeys.Donateblood.ModelKeys.performvideocontainer;
            MonoSingleton<ModelManager>.Instance.Addresource(resourcepath, null, true);

            MediaPlayerCtrl ctrl = MonoSingleton<ModelManager>.Instance.Getresource(AssetKeys.Donateblood.ModelKeys.performvideocontainer).GetComponent<MediaPlayerCtrl>();
            // Both renderers start hidden; MP4Player shows each one half a second after it starts
            // playing.
            ctrl.GetComponent<Renderer>().enabled = false;

            // The player is added to the same object as the MediaPlayerCtrl. OnEnd and beloop are
            // set before Init so that they are in place when Init runs.
            performVideomp4player = ctrl.gameObject.AddComponent<MP4Player>();
            performVideomp4player.OnEnd = OnVideoEnd;
            performVideomp4player.beloop = false;
            performVideomp4player.Init(performvideopath);

        }
        if (loopVideomp4player == null)
        {
            string resourcepath = "prefabs/Model/donateblood/" + AssetKeys.Donateblood.ModelKeys.loopvideocontainer;
            MonoSingleton<ModelManager>.Instance.Addresource(resourcepath, null, true);

            MediaPlayerCtrl ctrl = MonoSingleton<ModelManager>.Instance.Getresource(AssetKeys.Donateblood.ModelKeys.loopvideocontainer).GetComponent<MediaPlayerCtrl>();
            ctrl.GetComponent<Renderer>().enabled = false;

            loopVideomp4player = ctrl.gameObject.AddComponent<MP4Player>();
            // The looping player has no end callback, so nothing follows it until tracking is
            // lost.
            loopVideomp4player.OnEnd = null;
            loopVideomp4player.beloop = true;
            loopVideomp4player.Init(loopvideopath);

        }
    }
    /// <summary>
    /// Relies on Start having already created both players; before that both fields are null.
    /// </summary>
    public void OnTrackingFound(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        // Parenting happens only on the first detection. Passing true keeps each container's world
        // pose at the moment it is attached.
        if (performVideomp4player.transform.parent == null)
        {
            performVideomp4player.transform.SetParent(mTrackableBehaviour.transform, true);
        }
        if (loopVideomp4player.transform.parent == null)
        {
            loopVideomp4player.transform.SetParent(mTrackableBehaviour.transform, true);
        }
        // Clearing the flag lets the next end of the one-shot video switch to the loop again.
        excute = false;

        performVideomp4player.Play();
    }

    public void OnTrackingLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        if (performVideomp4player != null)
        {
            performVideomp4player.Stop();
        }
        if (loopVideomp4player != null)
        {
            loopVideomp4player.Stop();
        }
    }
    bool excute;
    /// <summary>
    /// Ignores every end callback after the first until OnTrackingFound clears excute.
    /// </summary>
    void OnVideoEnd(string videoname)
    {
        if (excute)
            return;
        excute = true;
        loopVideomp4player.GetComponent<Renderer>().enabled = true;
        loopVideomp4player.Play();
        performVideomp4player.Stop();
    }

    /// <summary>
    /// Returns to the main scene with the 2D loading screen.
    /// </summary>
    public void OnClick_Back()
    {
        NoMonoSingleton<ZJUtility>.Instance.CutScene_Unsynchno("scenes/main",SceneloadingController.LoadingTYPE.twoD);
    }
}
