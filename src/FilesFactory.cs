using System;
using UnityEngine;

/// <summary>
/// 文件工厂: 生产下载设备, 并作为观察者接收下载完成的通知
/// </summary>
public class FilesFactory
{
    /// <summary>
    /// 工厂名称(文件种类)
    /// </summary>
    private string factoryname;

    /// <summary>
    /// 文件下载完毕后的处理, 参数为文件完整路径
    /// </summary>
    public Action<string> loadAssetDelegate;

    public FilesFactory(string factoryname)
    {
        this.factoryname = factoryname;
    }

    public DownLoadDevice CreateDownloadDevice()
    {
        return new GameObject(factoryname + " downloaddevice").AddComponent<DownLoadDevice>();
    }

    /// <summary>
    /// 下载设备完成后通知
    /// </summary>
    public void OnDownloaded(string fullname)
    {
        if (loadAssetDelegate != null)
        {
            loadAssetDelegate(fullname);
        }
    }
}
