/*
 * Finds a package's entry in the JSON text asset Resources/abinfo and turns its four local paths
 * into absolute paths under the download root. The asset is loaded and parsed on every call, so
 * each call returns a fresh AbInfo and the root prefix is never applied twice.
 */
using System;
using UnityEngine;

/// <summary>
/// 读取资源包配置(Resources/abinfo), 本地路径相对于下载根路径
/// </summary>
public class FileReader : NoMonoSingleton<FileReader>
{
    [Serializable]
    public class AbInfos
    {
        public AbInfo[] abinfos;
    }

    /// <summary>
    /// 资源包信息, 未配置的包返回null
    /// </summary>
    public AbInfo Getabinfo(string packagename)
    {
        TextAsset textAsset = Resources.Load<TextAsset>("abinfo");
        AbInfos infos = JsonUtility.FromJson<AbInfos>(textAsset.text);
        // The first entry whose name matches exactly is used. A name not found returns null before
        // any path is touched.
        AbInfo info = Array.Find(infos.abinfos, delegate (AbInfo item) {
            return item.name == packagename;
        });
        if (info == null) return null;
        // For example, a localpath of 'pkg/scene' becomes the root followed by '/pkg/scene'.
        string root = NoMonoSingleton<Global>.Instance.GetPathroot() + "/";
        info.localpath = root + info.localpath;
        info.localversionpath = root + info.localversionpath;
        info.localintroducepath = root + info.localintroducepath;
        info.localintroduceversionpath = root + info.localintroduceversionpath;
        return info;
    }
}
