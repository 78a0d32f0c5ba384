/*
 * Wraps a MediaPlayerCtrl on the same GameObject. Init loads a local file and hooks the end
 * callback, and the Play methods schedule WaittoPlay through Unity's Invoke timer. WaittoPlay
 * starts the video, then WaittoShow calls ZJUtility.OnRendererGo with true half a second later.
 * Stop cancels both timers, rewinds, and calls OnRendererGo with false.
 */
using UnityEngine;

public class MP4Player : MyPlayer<MediaPlayerCtrl>
{
    public delegate void VideoEnd(string str);

    public VideoEnd OnEnd { get; set; }

    public bool beloop { get; set; }

    public void Init(string videoname)
    {
        var path = "file://" + Global.Instance.GetPathroot()+ "/" + videoname;
        player = GetComponent<MediaPlayerCtrl>();
        player.m_bLoop = beloop;
        // The end hook is set only if OnEnd is non-null here; once set, the lambda calls whatever
        // OnEnd holds when the video ends.
        if (OnEnd != null)
        {
            player.OnEnd = () =>
            {
                OnEnd?.Invoke(videoname);
            };
        }
        player.Load(path);
    }

    public override void Play()
    {
        if(player == null)
        {
            player = GetComponent<MediaPlayerCtrl>();
        }
        // Playback starts one second later, not immediately.
        Invoke("WaittoPlay", 1);
    }

    public override void Pause()
    {
        if (player == null)
        {
            return;
        }
        player.Pause();
    }

    public override void Stop()
    {
        if (player == null)
        {
            return;
        }
        // Cancelling both names keeps a pending start or show from firing after the stop.
        CancelInvoke("WaittoPlay");
        CancelInvoke("WaittoShow");
        player.SeekTo(0);
        player.Stop();
        ZJUtility.Instance.OnRendererGo(gameObject, false);
    }

    void WaittoPlay()
    {
        if (player == null)
        {
            return;
        }
        player.Play();
        Invoke("WaittoShow", 0.5f);
    }

    void WaittoShow()
    {
        ZJUtility.Instance.OnRendererGo(gameObject, true);
    }

    /// <summary>
    /// 设置延时播放
    /// </summary>
    /// <param name="delaytime"></param>
    /// <param name="onStart"></param>
    public void Play(float delaytime,System.Action onStart)
    {
        if (player == null)
        {
            player = GetComponent<MediaPlayerCtrl>();
        }
        // onStart runs at once, before the delay elapses.
        onStart?.Invoke();
        Invoke("WaittoPlay", delaytime);
    }

    public MediaPlayerCtrl.MEDIAPLAYER_STATE GetCurrentState()
    {
        if (player == null)
        {
            player = GetComponent<MediaPlayerCtrl>();
        }
        return player.GetCurrentState();
    }

    public void UnLoad()
    {
        if (player == null)
        {
            return;
        }
        player.UnLoad();
    }
} 
