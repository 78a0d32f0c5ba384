/*
 * Tap handler that acts only in the single-building stage. It triggers the first
 * TeldavexGongyishemovieHit found among all colliders along the tap ray.
 */
using UnityEngine;

/// <summary>
/// 工艺舍视频的点击检测：单栋建筑阶段普通射线检测是关掉的，这里只找工艺舍的视频，
/// 射线穿过建筑本身的碰撞体继续找
/// </summary>
public class GulinggongyisheRaycheck : RayCheck
{
    /// <summary>
    /// 上一帧结束时是否已在单栋阶段：点中工艺舍的那一下刚进入单栋阶段，不能同一下又点中视频
    /// </summary>
    bool single;

    protected override void OnTap(Ray ray)
    {
        if (!single)
        {
            return;
        }
        // RaycastAll returns hits in no guaranteed order, so the movie taken is the first one
        // found, not necessarily the nearest.
        foreach (RaycastHit hit in Physics.RaycastAll(ray))
        {
            TeldavexGongyishemovieHit movie = hit.collider.GetComponent<TeldavexGongyishemovieHit>();
            if (movie != null)
            {
                movie.OnHit();
                return;
            }
        }
    }

    void LateUpdate()
    {
        single = MonoSingleton<TeldavexController>.Instance.curbuildStage == TeldavexController.BuildStage.Single;
    }
}
