/*
 * Records one microphone clip at a time from the default device and hands it to the single
 * registered callback when stopped. Startrecond and Stoprecond must be called in pairs, because
 * the isRecording flag makes a second start do nothing until a stop clears it.
 */
using UnityEngine;

public class SoundRecording : MonoSingleton<SoundRecording>
{

    public delegate void recodDelegate(AudioClip clip);
    private AudioClip curRecodingclip;
    /// <summary>
    /// Clip length in seconds is the sample position divided by this rate, so 4000 samples gives
    /// 0.5 s, which is still rejected as too short.
    /// </summary>
    private const int samplingrate = 8000;
    private const int maxRecordingsec = 30;
    //录音结束后的回调
    private recodDelegate recordEnd;
    //录音是否开始
    private bool isRecording;

    //开始录音的方法
    public void Startrecond()
    {
        if (isRecording == true)
        {
            return;
        }
        isRecording = true;
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
        }
        curRecodingclip = Microphone.Start(null, false, maxRecordingsec, samplingrate);
    }

    public void Stoprecond()
    {
        float length = 0;
        int 输出位置 = Microphone.GetPosition(null);
        if (Microphone.IsRecording(null))
        {
            length = 输出位置 / (float)samplingrate;

        }
        else if (isRecording)
        {
            // 录满最长时间后麦克风已自己停止
            length = maxRecordingsec;
        }
        Microphone.End(null);
        if (length <= 0.5f)
        {
            Debug.Log("error : 录音时间太短");
        }
        else
        {
            if (recordEnd != null)
                recordEnd(curRecodingclip);
        }
        isRecording = false;
    }
    //注册事件
    public void AddRecordlistener(recodDelegate recordEnd)
    {
        // Replaces any earlier listener, so only one callback is kept.
        this.recordEnd = recordEnd;
    }
}
