/*
 * Clock model that can move its leaf parts out to a circle and back. OnLost records every leaf
 * transform and its local position once. Resolve tweens the leaves to evenly spaced points on a
 * circle around the model, and Assemble tweens them back. status holds the current layout (1
 * assembled, 0 resolved), and progress blocks hits while tweens run.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Ralsario.Freetrail
{
    /// <summary>
    /// 钟表模型
    /// </summary>
    public class Freetrialclockmodel : FreetrialModelbase
    {
        //拆分时的位置列表
        List<Transform> childlist = new List<Transform>();
        /// <summary>
        /// Saved local positions, at the same index as childlist, used as the Assemble targets.
        /// </summary>
        List<Vector3> childposlist = new List<Vector3>();
        int count;
        float step;
        float angle;
        Vector3 center = Vector3.zero;
        float r = 3;
        bool progress;
        int status = 1;

        public override void OnLost()
        {
            // Leaves are collected only on the first call; later calls only reset rotation and
            // scale.
            if (childlist.Count == 0)
            {
                Transform[] tranarray = GetComponentsInChildren<Transform>();
                for (int i = 0; i < tranarray.Length; i++)
                {
                    if (tranarray[i].childCount == 0)
                    {
                        childlist.Add(tranarray[i]);
                        childposlist.Add(tranarray[i].localPosition);
                    }
                }
                count = childlist.Count;
                center = transform.position;
                // Angle between neighbouring parts; for example, 12 leaves give 30 degrees.
                step = 360f / count;
            }
            transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
            transform.localScale = Vector3.one;
        }
        public override void Resttransform()
        {
        }

        public override void OnRecognitionend(string str)
        {
            // The checks run in order, so a result that matches both sets of substrings resolves.
            if (str.Contains("fen") || str.Contains("jie") || str.Contains("chai") || str.Contains("cai"))
            {
                Resolve();
            }
            else if (str.Contains("zu") || str.Contains("he") || str.Contains("zhu") || str.Contains("zhuang"))
            {
                Assemble();
            }
        }

        public override float GetlostcameraDistance()
        {
            return 7;
        }

        public void Resolve()
        {
            if (status == 0)
            {
                return;
            }
            // Leaf i goes to the current position plus (cos, sin) of i*step, times radius 3, in
            // the XY plane. With a step of 30, leaf 3 lands 3 units above the centre.
            center = transform.position;
            for (int i = 0; i < count; i++)
            {
                angle = i * step;
                float x = Mathf.Cos(angle / 180 * Mathf.PI) * r;
                float y = Mathf.Sin(angle / 180 * Mathf.PI) * r;
                Vector3 pos = center + new Vector3(x, y, 0);
                // The lambda shares the loop variable, which equals count once the loop ends, so
                // each completed tween clears progress.
                childlist[i].DOMove(pos, 2).SetAutoKill(true).OnComplete(() =>
                {
                    if (i >= count)
                    {
                        progress = false;
                    }
                });
            }
            status = 0;
        }

        public void Assemble()
        {
            if (status == 1)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                childlist[i].DOLocalMove(childposlist[i], 1).SetAutoKill(true).OnComplete(() =>
                {
                    if (i >= count)
                    {
                        progress = false;
                    }
                });
            }
            status = 1;
        }

        /// <summary>
        /// Hits are ignored while progress is set; otherwise a hit switches between the two
        /// layouts.
        /// </summary>
        public override void OnHit()
        {
            if (progress)
            {
                return;
            }
            progress = true;
            if (status == 0)
            {
                Assemble();
            }
            else if (status == 1)
            {
                Resolve();
            }
        }
    }
}
