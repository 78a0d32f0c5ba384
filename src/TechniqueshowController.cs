/*
 * Plays technique videos in an MP4 player on a RawImage. Choosing a bottom item loads the matching
 * file from the technique/video folder and plays it on a loop; tapping the video toggles pause and
 * shows a play icon; Clear unloads the video. curItemname tracks what is loaded, so picking the
 * same item again does nothing, and Clear returns early when nothing is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 技艺秀 视频展示
/// </summary>

public class TechniqueshowController : MonoSingleton<TechniqueshowController>
{
    const string typefolder = "technique";
    const string videofolder = "video";

    [SerializeField]
    MP4Player mp4container;//视频播放容器

    RawImage mp4Image;
    Button mp4Btn;
    Image playIcon;
    string videofolerpath = string.Empty;
    string curItemname = string.Empty;
    string lastItemname = string.Empty;

    void Start()
    {
        videofolerpath = typefolder + "/" + videofolder;
        mp4Image = mp4container.GetComponent<RawImage>();
        mp4Image.enabled = false;
        mp4Btn = mp4container.GetComponent<Button>();
        mp4Btn.onClick.AddListener(OnClickMP4);
        playIcon = mp4container.GetComponentInChildren<Image>();
        // The play icon is shown only while the video is paused.
        playIcon.gameObject.SetActive(false);
    }

    void OnClickMP4()
    {
        MediaPlayerCtrl.MEDIAPLAYER_STATE state = mp4container.GetCurrentState();

        // In any state other than playing or paused, a tap has no effect.
        if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            mp4container.Pause();
            playIcon.gameObject.SetActive(true);
        }
        else if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            mp4container.Play();
            playIcon.gameObject.SetActive(false);
        }
    }

    public void OnClickBottomfreebtn(string bottomitemname)
    {
        // Picking the current item again is ignored. After start or Clear the last name is empty,
        // so the unload step is skipped for the first selection.
        lastItemname = curItemname;
        curItemname = bottomitemname;

        if (curItemname.Equals(lastItemname))
            return;

        if (!lastItemname.Equals(string.Empty))
        {
            mp4container.Stop();
            mp4container.UnLoad();
        }

        mp4Image.enabled = false;
        playIcon.gameObject.SetActive(false);

        // When a video ends it restarts from time 0, so every video loops.
        mp4container.OnEnd = (string str) =>
        {
            mp4container.Play(0f, null);
        };

        string path = videofolerpath + "/" + bottomitemname + ".mp4";

        mp4container.Init(path);
        mp4container.Play();
    }


    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        if (curItemname.Equals(string.Empty))
            return;

        mp4container.Stop();
        mp4container.UnLoad();
        playIcon.gameObject.SetActive(false);
        // Resetting the name lets the next selection of any item, including the same one, load
        // again.
        curItemname = string.Empty;
    }
}
