// Stand-in for the EasyMovieTexture video player plug-in (MediaPlayerCtrl), for running the scripts without it: nothing is shown, the video's time passes.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    public delegate void VideoEnd();

    public bool m_bAutoPlay = true;
    public bool m_bLoop = false;
    /// <summary>
    /// Nothing is ever drawn onto these objects, unlike the plug-in, which puts the video frames on
    /// their material.
    /// </summary>
    public GameObject[] m_TargetMaterial;
    public VideoEnd OnEnd;

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    string fileName;
    float duration;
    float position;

    // A video file whose first line is a number plays that many seconds; any other file 3 seconds.
    public void Load(string strFileName)
    {
        fileName = strFileName;
        string path = strFileName.StartsWith("file://") ? strFileName.Substring("file://".Length) : strFileName;
        position = 0;
        if (!File.Exists(path))
        {
            state = MEDIAPLAYER_STATE.ERROR;
            Debug.Log("MediaPlayerCtrl: load " + strFileName + " failed, no such file");
            return;
        }
        string firstLine;
        using (StreamReader reader = new StreamReader(path))
        {
            char[] head = new char[32];
            firstLine = new string(head, 0, reader.Read(head, 0, head.Length)).Split('\n')[0];
        }
        if (!float.TryParse(firstLine.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out duration))
            duration = 3f;
        state = MEDIAPLAYER_STATE.READY;
        Debug.Log("MediaPlayerCtrl: load " + strFileName + " (" + duration + " s)");
        if (m_bAutoPlay)
            Play();
    }

    // Resumes when paused; from the end it starts again.
    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY || state == MEDIAPLAYER_STATE.ERROR)
            return;
        if (state == MEDIAPLAYER_STATE.END)
            position = 0;
        state = MEDIAPLAYER_STATE.PLAYING;
        Debug.Log("MediaPlayerCtrl: play " + fileName + " at " + position + " s");
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING)
            state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY || state == MEDIAPLAYER_STATE.ERROR)
            return;
        state = MEDIAPLAYER_STATE.STOPPED;
        position = 0;
    }

    public void SeekTo(int iSeek)
    {
        position = Math.Min(iSeek / 1000f, duration);
    }

    public void UnLoad()
    {
        state = MEDIAPLAYER_STATE.NOT_READY;
        fileName = null;
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return state;
    }

    void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING)
            return;
        position += Time.deltaTime;
        if (position < duration)
            return;
        if (m_bLoop)
        {
            position = 0;
            return;
        }
        state = MEDIAPLAYER_STATE.END;
        Debug.Log("MediaPlayerCtrl: end " + fileName);
        if (OnEnd != null)
            OnEnd();
    }
}
