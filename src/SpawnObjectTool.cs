/*
 * Loads a prefab from Resources, instantiates it under the parent and renames it to the prefab's
 * name, dropping Unity's (Clone) suffix.
 */
using UnityEngine;

/// <summary>
/// 从Resources实例化预制
/// </summary>
public class SpawnObjectTool : NoMonoSingleton<SpawnObjectTool>
{
    /// <summary>
    /// 实例化path处的预制, 放到parent下
    /// </summary>
    public GameObject SpawnGameObject(string path, Transform parent, bool worldPositionStays)
    {
        GameObject pre = Resources.Load<GameObject>(path);
        GameObject go = Object.Instantiate(pre, parent, worldPositionStays);
        go.name = pre.name;
        return go;
    }
}
