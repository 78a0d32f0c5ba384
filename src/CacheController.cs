/*
 * Reports whether a package's downloads are present locally by testing for its version files. The
 * paths come from FileReader.Getabinfo, already prefixed with Global's download root. Init creates
 * that root folder.
 */
using UnityEngine;

/// <summary>
/// 本地缓存: 版本文件存在即说明资源包(或介绍)已下载解压
/// </summary>
public class CacheController : MonoSingleton<CacheController>
{
    /// <summary>
    /// 准备下载根目录
    /// </summary>
    public void Init()
    {
        NoMonoSingleton<FileHelper>.Instance.CreateFolder(NoMonoSingleton<Global>.Instance.GetPathroot());
    }

    public bool BesceneassetExitcache(string packagename)
    {
        // Getabinfo returns null for a package not listed in the config, so only configured names
        // can be checked here.
        AbInfo info = NoMonoSingleton<FileReader>.Instance.Getabinfo(packagename);
        return NoMonoSingleton<FileHelper>.Instance.isFileExist(info.localversionpath);
    }

    public bool BeintroduceExitcache(string packagename)
    {
        AbInfo info = NoMonoSingleton<FileReader>.Instance.Getabinfo(packagename);
        return NoMonoSingleton<FileHelper>.Instance.isFileExist(info.localintroduceversionpath);
    }
}
