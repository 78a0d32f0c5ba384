/*
 * Caches AssetBundles keyed by the last segment of their path and loads assets from them. Both
 * getters go through GetBundle, which loads from the download root on a cache miss. If the file
 * cannot be loaded, GetBundle logs an error and returns null; GetAsset then returns null and
 * GetAssets2Dic returns an empty dictionary. The unloadbundle flag drops the bundle but keeps the
 * loaded assets, while Clear unloads those assets too.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 从下载解压的资源包加载资源. 路径"包名/包内目录/ab名"对应根路径下同名的ab包(文件或者文件夹);
/// ab包以ab名缓存, Clear(ab名)卸载.
/// </summary>
public class LoaderCtrl : MonoSingleton<LoaderCtrl>
{
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// 加载ab包里与ab包同名的资源; unloadbundle为true时取出后卸载ab包(资源保留)
    /// </summary>
    public T GetAsset<T>(string path, bool unloadbundle) where T : Object
    {
        string abname;
        AssetBundle bundle = GetBundle(path, out abname);
        if (bundle == null)
        {
            return null;
        }
        T asset = bundle.LoadAsset<T>(abname);
        if (unloadbundle)
        {
            // Unloading with false frees the bundle but keeps the returned asset alive. A later
            // call loads the bundle from disk again.
            Unload(abname, false);
        }
        return asset;
    }

    /// <summary>
    /// 加载ab包里全部T类型的资源, 以资源名为键
    /// </summary>
    public Dictionary<string, T> GetAssets2Dic<T>(string path, bool unloadbundle) where T : Object
    {
        Dictionary<string, T> dic = new Dictionary<string, T>();
        string abname;
        AssetBundle bundle = GetBundle(path, out abname);
        if (bundle == null)
        {
            return dic;
        }
        foreach (T asset in bundle.LoadAllAssets<T>())
        {
            // An asset with the same name as an earlier one overwrites it, so the last one loaded
            // stays.
            dic[asset.name] = asset;
        }
        if (unloadbundle)
        {
            Unload(abname, false);
        }
        return dic;
    }

    /// <summary>
    /// 卸载ab包以及从中加载的资源
    /// </summary>
    public void Clear(string abname)
    {
        Unload(abname, true);
    }

    private AssetBundle GetBundle(string path, out string abname)
    {
        // Backslashes are normalized so that Windows-style paths give the same key and file path.
        path = path.Replace('\\', '/');
        // Bundles in different folders with the same last segment share one cache entry. For
        // example, 'a/house' and 'b/house' both use the key 'house'.
        abname = Path.GetFileName(path);
        AssetBundle bundle;
        if (!bundles.TryGetValue(abname, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(NoMonoSingleton<Global>.Instance.GetPathroot() + "/" + path);
            if (bundle == null)
            {
                NoMonoSingleton<MyHelper>.Instance.MyDebugLog("ab包不存在:" + path, MyHelper.MsgType.error);
                return null;
            }
            bundles.Add(abname, bundle);
        }
        return bundle;
    }

    private void Unload(string abname, bool unloadAllLoadedObjects)
    {
        AssetBundle bundle;
        if (bundles.TryGetValue(abname, out bundle))
        {
            bundle.Unload(unloadAllLoadedObjects);
            // Removing the entry stops the cache from returning an unloaded bundle.
            bundles.Remove(abname);
        }
    }
}
