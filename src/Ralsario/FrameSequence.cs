/*
 * Plays a loaded sprite list as a frame animation at a fixed 0.04 s per frame. Load pulls every
 * sprite in a package through LoaderCtrl, sorts them by ordinal name and resets playback. Update
 * then shows at most one frame per call once 0.04 s has built up, writing it to the Image on the
 * same object. Setloopvalue chooses looping and the end callback; before it is called, playback
 * does not loop and has no callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralsario
{
    /// <summary>
    /// 在同一物体的Image上按名字顺序播放包里的序列帧；不循环时播到最后一帧停住并回调PerFrameDone。
    /// 每次启用(enabled = true)从第一帧重新播放
    /// </summary>
    public class FrameSequence : MonoBehaviour
    {
        public delegate void PerFrameDone();

        const float frametime = 0.04f;

        List<Sprite> frames = new List<Sprite>();
        bool loop;
        PerFrameDone frameDone;
        bool loaddone;
        int index;
        float time;
        Image image;

        public void Setloopvalue(bool loop, PerFrameDone frameDone)
        {
            this.loop = loop;
            this.frameDone = frameDone;
        }

        public void Load(string path)
        {
            loaddone = false;
            Dictionary<string, Sprite> sprites = MonoSingleton<LoaderCtrl>.Instance.GetAssets2Dic<Sprite>(path, false);
            List<string> names = new List<string>(sprites.Keys);
            // Ordinal order only matches frame order when the numbers have equal width: frame_02
            // comes before frame_10, but frame_2 comes after frame_10.
            names.Sort(string.CompareOrdinal);
            frames.Clear();
            foreach (string n in names)
            {
                frames.Add(sprites[n]);
            }
            index = 0;
            time = 0;
            loaddone = true;
        }

        public bool IsLoaddone()
        {
            return loaddone;
        }

        /// <summary>
        /// 释放之前mark的序列帧AB包
        /// </summary>
        public void Cacheclean(string assetName)
        {
            MonoSingleton<LoaderCtrl>.Instance.Clear(assetName);
        }

        void OnEnable()
        {
            index = 0;
            time = 0;
        }

        void Update()
        {
            if (!loaddone || index >= frames.Count)
            {
                return;
            }
            time += Time.deltaTime;
            if (time < frametime)
            {
                return;
            }
            // Subtracting rather than zeroing keeps leftover time, so a 0.05 s frame carries 0.01
            // s toward the next one; after a long stall, still only one frame advances per Update.
            time -= frametime;
            if (image == null)
            {
                image = GetComponent<Image>();
            }
            image.sprite = frames[index];
            index++;
            if (index >= frames.Count)
            {
                // Without looping, index stays at Count, so the guard at the top halts Update and
                // frameDone fires once, until Load or OnEnable resets index.
                if (loop)
                {
                    index = 0;
                }
                else if (frameDone != null)
                {
                    frameDone();
                }
            }
        }
    }
}
