/*
 * Compares the app's cached version text with a server copy before the main scene loads. Start
 * asks NetWorkManager for the network state. With a network, OnSearchnet either reads the local
 * version file and runs the CheckAppversion coroutine, or, when there is no local file, downloads
 * the server file to the local path and then loads the "main" scene. When the versions differ, the
 * user is offered the update page, and both choices end by quitting. Without a network, a confirm
 * box quits the app whichever button is pressed.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Events;

/// <summary>
/// Appversion controller.
/// </summary>
public class AppversionContrl : MonoBehaviour
{
    /// <summary>
    /// 服务器App版本文件地址.
    /// </summary>
    private const string serverappversion= "http://www.appserver.example/web/appab/ralsario/appversion.txt";

    /// <summary>
    /// Cache path for the version file, chosen by platform; on any platform other than the three
    /// checked, path stays empty and the result is just "/appversion.txt".
    /// </summary>
    private string localappversionpath
    {
        get
        {
            string path = string.Empty;
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                path = "F:/Work/Ralsario/mnt/sdcard/ralsario";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = "/mnt/sdcard/ralsario";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Application.persistentDataPath + "/ralsario";
            }

            return path + "/appversion.txt";
        }
    }

    void Start()
    {
        NoMonoSingleton<NetWorkManager>.Instance.SearchNetWork(OnSearchnet);
    }

    /// <summary>
    /// 搜索网络回调.
    /// </summary>
    /// <param name="hasnet"></param>
    private void OnSearchnet(bool hasnet)
    {
        if (hasnet)
        {
            string localappversionpath = this.localappversionpath;
            // Whether the cache exists decides the route: compare against it, or fetch a first
            // copy.
            bool exitfile = NoMonoSingleton<FileHelper>.Instance.isFileExist(localappversionpath);
            //ab包服务器地址.
            string assetsfromUrl = serverappversion;
            //ab包本地下载路径.
            string assetslocalpath = this.localappversionpath;
            if (exitfile)
            {
                NoMonoSingleton<MyHelper>.Instance.MyDebugLog("有Appversion缓存文件", MyHelper.MsgType.normal);
                string version = NoMonoSingleton<FileHelper>.Instance.GetstringFromFile(localappversionpath);
                // Trimmed so a trailing newline or space in the file doesn't break the comparison;
                // the server text is trimmed the same way in CheckAppversion.
                version = version.Trim();
                // The same URL is both the version to compare and the file to download, so an
                // update stores the server's version text as the new local cache.
                string versionfromUrl = serverappversion;
                //2.开始检测更新.
                StartCoroutine(CheckAppversion(version, versionfromUrl, assetsfromUrl, assetslocalpath, delegate
                {
                    //3.检测完毕直接进入首页
                    Go("main");                  
                }));
            }
            else
            {
                // No cache yet: the server file is saved as the first local copy and the app goes
                // on without comparing.
                Download(assetsfromUrl, assetslocalpath, delegate
                {
                    //3.检测完毕直接进入首页
                    Go("main");
                });
            }
        }
        else
        {
            // Both buttons quit, so the app can't go on without a network.
            MessageBoxConfirm.Instance.Show("无网络请开启网络后重启APP", "确定", "取消", delegate
            {
                Application.Quit();
            }, delegate
            {
                Application.Quit();
            });
        }
    }

    /// <summary>
    /// 检测资源的版本.
    /// </summary>
    /// <returns>The asset version.</returns>
    /// <param name="version">当前资源版本号.</param>
    /// <param name="versionfromUrl">将要更新的资源版本URL.</param>
    /// <param name="assetsfromUrl">将要更新的资源URL.</param>
    /// <param name="assetslocalpath">当前资源路径.</param>
    /// <param name="checkdone">Callback.</param>
    private IEnumerator CheckAppversion(string version, string versionfromUrl, string assetsfromUrl, string assetslocalpath, System.Action checkdone)
    {
        yield return null;
        WWW www = new WWW(versionfromUrl);

        // Polls once per frame until the request ends, whether it succeeded or failed.
        while (!www.isDone)
        {
            yield return null;
        }

        // On a request error the versions can't be compared, so the app goes on through checkdone,
        // as it does without a local version file.
        if (www.error != null)
        {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("资源版本号请求错误", MyHelper.MsgType.error);
            if (checkdone != null)
            {
                checkdone();
            }
        }

        yield return www;

        if (www.isDone)
        {
            //not error and success done.
            if (www.error == null)
            {
                string versionfromurl = www.text;

                // Example: local "1.2" and server "1.2\n" match after Trim, and no update is needed.
                bool issameVersion = versionfromurl.Trim().Equals(version);

                if (!issameVersion)
                {
                    NoMonoSingleton<MyHelper>.Instance.MyDebugLog("需要更新资源", MyHelper.MsgType.normal);
                    // A mismatch never calls checkdone, so the main scene isn't loaded on this
                    // route; the update button opens the download page, stores the new version
                    // file and then quits, and the exit button quits at once.
                    MessageBoxConfirm.Instance.Show("APP需要更新", "更新", "退出", delegate
                    {
                        Application.OpenURL("http://www.appserver.example/web/ralsario/index.html");
                        Download(assetsfromUrl, assetslocalpath, delegate
                        {
                            Application.Quit();
                        });
                    }, delegate
                    {
                        Application.Quit();
                    });
                }
                else if (checkdone != null)
                {
                    checkdone();
                }
            }
        }
        // Releases the request on every route, the error route included.
        www.Dispose();
    }

    /// <summary>
    /// 下载.
    /// </summary>
    /// <param name="assetsfromUrl">Assetsfrom URL.</param>
    /// <param name="assetslocalpath">Assetslocalpath.</param>
    /// <param name="doneAction">Done action.</param>
    private void Download(string assetsfromUrl, string assetslocalpath, Action doneAction)
    {
        // Splits, for example, "/mnt/sdcard/ralsario/appversion.txt" into folder
        // "/mnt/sdcard/ralsario" and name "appversion.txt".
        string localassetsroot = System.IO.Path.GetDirectoryName(assetslocalpath);
        string localassetsname = System.IO.Path.GetFileName(assetslocalpath);
        // doneAction is wrapped in the factory's loadAssetDelegate, whose string argument is
        // ignored; the delegate is set before the factory observes the device and before the
        // download starts.
        FilesFactory filefactory = new FilesFactory("AbFile");
        DownLoadDevice downloaddevice = filefactory.CreateDownloadDevice();
        filefactory.loadAssetDelegate = delegate (string str)
        {
            if (doneAction != null)
            {
                doneAction();
            }
        };
        downloaddevice.AddObserver(filefactory);
        downloaddevice.DownLoadFileFromServer(assetsfromUrl, localassetsroot, localassetsname);
    }

    /// <summary>
    /// 进入场景.
    /// </summary>
    /// <param name="scenename"></param>
    private void Go(string scenename)
    {
        SceneManager.LoadScene(scenename);
    }

}
