/*
 * Plays one AudioClip at a time through an AudioSource created on first Play: Loadclips fills the
 * name-to-clip table, Setdata picks the current clip and loop flag, and Play applies both.
 */
using System.Collections.Generic;
using UnityEngine;

public class MP3Player : MyPlayer<AudioSource>
{
    AudioClip currentClip;

    Dictionary<string, AudioClip> clips;

    bool loop;

    public override void Play()
    {
        if(player == null)
        {
            // The source lives on its own new "mp3" GameObject, not on this component's object.
            player = new GameObject("mp3").AddComponent<AudioSource>();
            player.loop = false;
            player.playOnAwake = false;
        }
        if (player == null || currentClip == null)
        {
            return;
        }
        if (player.isPlaying)
        {
            Stop();
        }
        player.clip = currentClip;
        // Loop is reapplied from the last Setdata on every Play.
        player.loop = loop;
        player.Play();
    }

    public override void Pause()
    {
        if(player == null)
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
        // A paused source reports isPlaying false, so Stop then does nothing and the clip stays
        // assigned.
        if (player.isPlaying)
        {
            player.Stop();
            player.clip = null;
        }
    }

    public void Mute()
    {
        if (player == null)
        {
            return;
        }
        player.mute = !player.mute;
    }

    public void Setdata(string clipname,bool loop)
    {
        // An unknown name sets currentClip to null, so the next Play returns without playing.
        clips.TryGetValue(clipname, out currentClip);
        this.loop = loop;
    }

    public void Loadclips(string clippath)
    {
        clips = MonoSingleton<LoaderCtrl>.Instance.GetAssets2Dic<AudioClip>(clippath, false);
    }

}
