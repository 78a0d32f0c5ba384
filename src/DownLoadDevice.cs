/*
 * One-shot downloader. A FilesFactory creates it on a new GameObject and registers as an observer,
 * then DownLoadFileFromServer starts a coroutine. The coroutine reports progress through
 * downloading each frame and writes the bytes to dir/filename on success. It then notifies every
 * observer with that path and destroys its own GameObject, so one device serves a single download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 下载设备: 用WWW下载一个文件写到本地, 完成后通知观察者, 然后销毁自己
/// </summary>
public class DownLoadDevice : MonoBehaviour
{
    private List<FilesFactory> observers = new List<FilesFactory>();

    /// <summary>
    /// 下载过程中每帧回调, 用于显示进度
    /// </summary>
    public Action<WWW> downloading;

    public void AddObserver(FilesFactory factory)
    {
        observers.Add(factory);
    }

    public void DownLoadFileFromServer(string url, string dir, string filename)
    {
        StartCoroutine(Download(url, dir, filename));
    }

    /// <summary>
    /// 出错时不写文件, 但仍然通知观察者, 由观察者处理(例如解压失败)
    /// </summary>
    private IEnumerator Download(string url, string dir, string filename)
    {
        // For example, dir 'a/b' and filename 'c.zip' give 'a/b/c.zip'.
        string fullname = dir + "/" + filename;
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            if (downloading != null)
            {
                downloading(www);
            }
            yield return null;
        }
        // The loop exits without reporting the final frame, so this extra call lets the listener
        // see the finished request.
        if (downloading != null)
        {
            downloading(www);
        }
        if (string.IsNullOrEmpty(www.error))
        {
            NoMonoSingleton<FileHelper>.Instance.CreateFolder(dir);
            File.WriteAllBytes(fullname, www.bytes);
        }
        else
        {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("下载失败:" + url + " " + www.error, MyHelper.MsgType.error);
        }
        // Observers receive the path even after a failure, when no file was written by this
        // download.
        for (int i = 0; i < observers.Count; i++)
        {
            observers[i].OnDownloaded(fullname);
        }
        Destroy(gameObject);
    }
}
