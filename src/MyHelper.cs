/*
 * Writes messages to the Unity console, as errors only for MsgType.error and as plain log entries
 * otherwise.
 */
using UnityEngine;

/// <summary>
/// 调试输出
/// </summary>
public class MyHelper : NoMonoSingleton<MyHelper>
{
    public enum MsgType
    {
        normal,
        error
    }

    public void MyDebugLog(string msg, MsgType type = MsgType.normal)
    {
        if (type == MsgType.error)
        {
            Debug.LogError(msg);
        }
        else
        {
            Debug.Log(msg);
        }
    }
}
