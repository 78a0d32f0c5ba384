/*
 * Three helpers: scene changes go through SceneloadingController's loading screen, Getroot climbs
 * from a transform, itself included, through its parents to the first one carrying a T, giving
 * null past the top, and OnRendererGo turns an object's drawing off or on while the object stays
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 常用工具
/// </summary>
public class ZJUtility : NoMonoSingleton<ZJUtility>
{
    /// <summary>
    /// 异步切换场景, 由加载界面显示进度
    /// </summary>
    public void CutScene_Unsynchno(string scene, SceneloadingController.LoadingTYPE loadingType)
    {
        MonoSingleton<SceneloadingController>.Instance.Enter(scene, loadingType);
    }

    /// <summary>
    /// 从自身开始向上找到第一个带T组件的节点
    /// </summary>
    public T Getroot<T>(Transform t) where T : Component
    {
        while (t != null)
        {
            T com = t.GetComponent<T>();
            if (com != null)
            {
                return com;
            }
            t = t.parent;
        }
        return null;
    }

    /// <summary>
    /// 显示或者隐藏物体的画面(渲染器以及自身的RawImage), 物体本身保持激活
    /// </summary>
    public void OnRendererGo(GameObject go, bool show)
    {
        // Inactive children are included, yet only go's own RawImage is toggled, not RawImages on
        // its children.
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = show;
        }
        RawImage image = go.GetComponent<RawImage>();
        if (image != null)
        {
            image.enabled = show;
        }
    }
}
