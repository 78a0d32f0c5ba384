/*
 * Pinch detector. On each frame with exactly two touches it compares the finger distance with the
 * previous frame's and fires OnEnlarge or OnShrink. An equal distance fires neither.
 */
using System;
using UnityEngine;

/// <summary>
/// 双指缩放手势：两指距离变大时调用OnEnlarge，变小时调用OnShrink(每帧一次)
/// </summary>
public class GestureManager : MonoBehaviour
{
    public Action OnEnlarge;
    public Action OnShrink;

    /// <summary>
    /// 上一帧两指的距离，0表示上一帧不是双指
    /// </summary>
    float lastdistance;

    void Update()
    {
        if (Input.touchCount != 2)
        {
            // Resetting to 0 means the first two-finger frame only records a distance. For
            // example, 100 px and then 120 px fires OnEnlarge on the second frame.
            lastdistance = 0;
            return;
        }
        float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        if (lastdistance > 0)
        {
            if (distance > lastdistance && OnEnlarge != null)
            {
                OnEnlarge();
            }
            else if (distance < lastdistance && OnShrink != null)
            {
                OnShrink();
            }
        }
        lastdistance = distance;
    }
}
