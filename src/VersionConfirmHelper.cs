/*
 * Coroutine that fetches the server's version text and compares it, trimmed, with the client
 * version. On a match it calls doneAction at once. On a mismatch it downloads the package to
 * localpath through a FilesFactory observer, unpacks it into the same folder, deletes the archive
 * and then calls doneAction.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 版本确认: 与服务器版本一致则直接继续; 不一致则重新下载资源包, 解压后继续
/// </summary>
public class VersionConfirmHelper : MonoSingleton<VersionConfirmHelper>
{
    /// <param name="clientversion">本地版本号</param>
    /// <param name="serverversionurl">服务器版本文件地址</param>
    /// <param name="url">服务器资源包地址</param>
    /// <param name="localpath">资源包本地路径</param>
    /// <param name="doneAction">确认完毕</param>
    public IEnumerator ConfirmVersion(string clientversion, string serverversionurl, string url, string localpath, Action doneAction)
    {
        WWW www = new WWW(serverversionurl);
        yield return www;

        // 请求出错时不继续
        if (!string.IsNullOrEmpty(www.error))
        {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("资源版本号请求错误:" + www.error, MyHelper.MsgType.error);
            yield break;
        }
        // Trim drops surrounding whitespace, so a version file reading "1.2" followed by a newline
        // still matches "1.2".
        if (www.text.Trim().Equals(clientversion))
        {
            if (doneAction != null)
            {
                doneAction();
            }
            yield break;
        }

        NoMonoSingleton<MyHelper>.Instance.MyDebugLog("需要更新资源", MyHelper.MsgType.normal);
        FilesFactory factory = new FilesFactory("AbFile");
        factory.loadAssetDelegate = delegate (string fullname)
        {
            // If unpacking fails, the archive is kept and doneAction is not called.
            if (ZipHelper.UnpackFiles(fullname, Path.GetDirectoryName(fullname) + "/"))
            {
                NoMonoSingleton<FileHelper>.Instance.Delefile(fullname);
                if (doneAction != null)
                {
                    doneAction();
                }
            }
        };
        DownLoadDevice device = factory.CreateDownloadDevice();
        device.AddObserver(factory);
        device.DownLoadFileFromServer(url, Path.GetDirectoryName(localpath), Path.GetFileName(localpath));
    }
}
