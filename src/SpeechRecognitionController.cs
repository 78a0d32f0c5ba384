/*
 * Passes start and stop calls through to SoundRecording and relays each finished clip to one
 * UnityAction listener. It registers OnRecordEnd with the recorder in Start, so a clip that
 * finishes before Start runs reaches no listener.
 */
using UnityEngine;
using UnityEngine.Events;


public class SpeechRecognitionController : MonoSingleton<SpeechRecognitionController>
{
    private UnityAction<AudioClip> RecordEndAction;//结束录音后触发事件

    void Start()
    {
        MonoSingleton<SoundRecording>.Instance.AddRecordlistener(OnRecordEnd);
    }

    public void Startrecond()
    {
        MonoSingleton<SoundRecording>.Instance.Startrecond();
    }

    public void Stoprecond()
    {
        MonoSingleton<SoundRecording>.Instance.Stoprecond();
    }

    public void AddRecordendListener(UnityAction<AudioClip> RecordEndAction)
    {
        // Overwrites any previous listener rather than adding to it.
        this.RecordEndAction = RecordEndAction;
    }

    /// <summary>
    /// 结束录音后的回调
    /// </summary>
    /// <param name="clip"></param>
    void OnRecordEnd(AudioClip clip)
    {
        // A null clip is dropped silently and the listener is not called.
        if (clip == null)
        {
            return;
        }
        if (RecordEndAction != null)
        {
            RecordEndAction(clip);//结束录音触发的事件
        }
    }
}
