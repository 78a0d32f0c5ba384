/*
 * Singleton base that instantiates prefabs and keys each instance by the last segment of its path,
 * so UI/Panels/Login becomes Login. Prefabs come either straight from Resources or, one frame
 * later, from LoaderCtrl's downloaded packages. Getresource and Removeresource look instances up
 * by that name, and a destroyed instance counts as absent. Two paths ending in the same segment
 * share one key, so the later instance replaces the earlier one in the dictionary while the
 * earlier object remains in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源实例管理: 实例以路径最后一段命名并登记, 按名字取出或删除
/// </summary>
public class ResourcemanagerBase<T> : MonoSingleton<T> where T : Component
{
    private Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();

    /// <summary>
    /// 从Resources实例化预制
    /// </summary>
    public void Addresource(string path, Transform parent = null, bool worldPositionStays = false)
    {
        Add(path, Resources.Load<GameObject>(path), parent, worldPositionStays);
    }

    /// <summary>
    /// 从下载的资源包(LoaderCtrl)加载预制, 下一帧实例化后回调
    /// </summary>
    public void AddresourceAsync(string path, Transform parent, bool worldPositionStays, Action<GameObject> done)
    {
        StartCoroutine(LoadAsync(path, parent, worldPositionStays, done));
    }

    private IEnumerator LoadAsync(string path, Transform parent, bool worldPositionStays, Action<GameObject> done)
    {
        // Waits one frame before loading, so done never runs inside the call to AddresourceAsync.
        yield return null;
        GameObject pre = MonoSingleton<LoaderCtrl>.Instance.GetAsset<GameObject>(path, false);
        if (pre == null)
        {
            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("资源不存在:" + path, MyHelper.MsgType.error);
            yield break;
        }
        GameObject go = Add(path, pre, parent, worldPositionStays);
        if (done != null)
        {
            done(go);
        }
    }

    private GameObject Add(string path, GameObject pre, Transform parent, bool worldPositionStays)
    {
        GameObject go = Instantiate(pre, parent, worldPositionStays);
        // Backslashes become slashes first, so Windows-style paths split the same way.
        go.name = Path.GetFileName(path.Replace('\\', '/'));
        resources[go.name] = go;
        return go;
    }

    /// <summary>
    /// 取出实例, 没有或者已销毁时为null
    /// </summary>
    public Component Getresource(string name)
    {
        GameObject go;
        if (resources.TryGetValue(name, out go) && go != null)
        {
            return go.transform;
        }
        return null;
    }

    public void Removeresource(string name)
    {
        GameObject go;
        if (resources.TryGetValue(name, out go))
        {
            resources.Remove(name);
            if (go != null)
            {
                Destroy(go);
            }
        }
    }
}
