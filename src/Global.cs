/*
 * Shared app state: the selected lobby mode, the tip texts indexed as described, the download root
 * for each platform, and a switch for Vuforia's object tracker.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 全局信息
/// </summary>
public class Global : NoMonoSingleton<Global>
{
    /// <summary>
    /// 当前大厅模式
    /// </summary>
    public ENV curEnv = ENV.None;

    /// <summary>
    /// 提示: 0 确认清除缓存, 1 缓存已清除, 2 尚未开放
    /// </summary>
    public string[] Apptips = new string[]
    {
        "确定要清除该项目的资源缓存吗?",
        "资源缓存已清除",
        "该项目尚未开放,敬请期待!"
    };

    /// <summary>
    /// 下载文件的根路径, 与AppversionContrl一样按平台区分
    /// </summary>
    public string GetPathroot()
    {
        // The editor and Android use fixed folders. Every other platform uses a folder under
        // persistentDataPath.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return "F:/Work/Ralsario/mnt/sdcard/ralsario";
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            return "/mnt/sdcard/ralsario";
        }
        return Application.persistentDataPath + "/ralsario";
    }

    /// <summary>
    /// 开启或者停止Vuforia的识别
    /// </summary>
    public void EnableVuforiaTracker(bool enable)
    {
        // Vuforia's ObjectTracker must already be initialized when this is called.
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        if (enable)
        {
            tracker.Start();
        }
        else
        {
            tracker.Stop();
        }
    }
}
