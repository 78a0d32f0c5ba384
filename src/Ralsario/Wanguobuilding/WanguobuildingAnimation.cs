/*
 * Per-building animations for the Wanguobuilding scene, built on a base whose Play and Stop start
 * and stop the AudioSource on the same object. Some subclasses offset their own local position or
 * rotation and tween it back with DOTween, calling Stop on completion so the sound ends with the
 * motion. The drop base instead offsets every child along the axis chosen by xyz and tweens each
 * one back with staggered durations. Drop subclasses must set xyz before calling base.Play,
 * because PlayAni reads it at once.
 */
using UnityEngine;
using DG.Tweening;

namespace Ralsario.Wanguobuilding
{
    public class WGBAnxianlouAnimation : WanguobuildingAnimationbase
    {
        public override void Play()
        {
            base.Play();

            // A Y target of 2880 degrees is eight full turns. FastBeyond360 makes the tween spin
            // through all of them instead of stopping at the equivalent angle, while X ends at
            // 270.
            Vector3 eulerAngles = new Vector3(270f, 2880f, 0f);

            transform.DOLocalRotate(eulerAngles, 8.515f, RotateMode.FastBeyond360).OnComplete(() =>
            {
                Stop();
            });
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    public class WGBBagualouAnimation : WGBDrogAnimtionbase
    {
        public override void Play()
        {
            // Children start 500 units out along local z; this is set before base.Play because
            // PlayAni reads it immediately.
            xyz = 1;
            base.Play();
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    /// <summary>
    /// 扫描时小模型下落
    /// </summary>
    public class WGBDrogAnimtionbase : WanguobuildingAnimationbase
    { 
        /// <summary>
        /// Axis selector for the drop: -1 adds 500 to x, 0 adds 50 to y, and 1 adds 500 to z. Any
        /// other value leaves curPosition at zero, so children start from the local origin.
        /// </summary>
        protected int xyz;
        public override void Play()
        {
            base.Play();
            PlayAni();
        }

        public override void Stop()
        {
            base.Stop();
        }

        void PlayAni()
        {
            // With no children, no tween runs and Stop is never called, so the audio keeps
            // playing.
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                Vector3 localPosition = child.localPosition;

                Vector3 curPosition = Vector3.zero;
                if (xyz == -1)
                {
                    curPosition = new Vector3(localPosition.x + 500, localPosition.y, localPosition.z);
                }
                else if (xyz == 0)
                {
                    curPosition = new Vector3(localPosition.x, localPosition.y + 50, localPosition.z);
                }
                else if (xyz == 1)
                {
                    curPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z + 500);
                }

                // Each child jumps to its offset position, then tweens back to the position it had
                // before.
                child.localPosition = curPosition;

                int index = i;
                // Duration grows with the index: child 0 takes 0.25 s, child 1 takes 0.5 s and
                // child 3 takes 1 s, so children land one after another.
                child.DOLocalMove(localPosition, (i + 1) * 0.25f).SetAutoKill().OnComplete(() =>
                {
                    // index copies i so each closure sees its own value. Only the last child,
                    // which has the longest tween, calls Stop, so the sound ends when all children
                    // have landed.
                    if (index == transform.childCount - 1)
                    {
                        Stop();
                    }
                });
            }
        }
    }


    public class WGBGuancailouAnimation : WanguobuildingAnimationbase
    {
        public override void Play()
        {
            base.Play();

            Vector3 originalPosition = transform.localPosition;
            // Starts 10 units lower on local x and slides back over 24.81 / 10 = 2.481 s.
            Vector3 curPosition = new Vector3(originalPosition.x - 10f, originalPosition.y, originalPosition.z);
            transform.localPosition = curPosition;
            transform.DOLocalMove(originalPosition, 24.81f / 10).SetAutoKill().OnComplete(() =>
            {
                Stop();
            });
        }

        public override void Stop()
        {
            base.Stop();
        }
    }


    public class WGBHuifengbankAnimation : WanguobuildingAnimationbase
    {
        public override void Play()
        {
            base.Play();

            Vector3 originalPosition = transform.localPosition;
            // Starts 10 units higher on local x and slides back over 2.638 s.
            Vector3 curPosition = new Vector3(originalPosition.x + 10f, originalPosition.y, originalPosition.z);
            transform.localPosition = curPosition;
            transform.DOLocalMove(originalPosition, 26.38f / 10).SetAutoKill().OnComplete(() =>
            {
                Stop();
            });
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    public class WGBJingualouAnimation : WGBDrogAnimtionbase
    {
        public override void Play()
        {
            xyz = 1;
            base.Play();
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    public class WGBLibaitangAnimation : WanguobuildingAnimationbase
    {
        public override void Play()
        {
            base.Play();

            Vector3 originalPosition = transform.localPosition;

            // Starts 10 units above and settles back down over 3.293 s.
            Vector3 curPosition = new Vector3(originalPosition.x, originalPosition.y + 10f, originalPosition.z);
            transform.localPosition = curPosition;
            transform.DOLocalMove(originalPosition, 32.93f / 10).SetAutoKill().OnComplete(() =>
            {
                Stop();
            });
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    public class WGBTianzhuAnimation : WanguobuildingAnimationbase
    {
        public override void Play()
        {
            base.Play();

            Vector3 originalPosition = transform.localPosition;

            // Starts 5 units below and rises back over 4.075 s.
            Vector3 curPosition = new Vector3(originalPosition.x, originalPosition.y - 5f, originalPosition.z);
            transform.localPosition = curPosition;
            transform.DOLocalMove(originalPosition, 40.75f / 10).SetAutoKill().OnComplete(() =>
            {
                Stop();
            });
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    public class WGBXilinbieshuAnimation : WGBDrogAnimtionbase
    {
        public override void Play()
        {
            // With xyz at 0, children drop 50 units in y rather than sliding 500 units along an
            // axis.
            xyz = 0;
            base.Play();
        }

        public override void Stop()
        {
            base.Stop();
        }
    }

    public class WanguobuildingAnimationbase : SinglePackageAnimationBase
    {
        public override void Play()
        {
            // The AudioSource is looked up on every call, so each animated object needs one, or
            // Play and Stop fail here.
            GetComponent<AudioSource>().Play();
        }

        public override void Stop()
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
