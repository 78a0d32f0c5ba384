/*
 * Plays a marker's frame sequence on the container's Image. Load builds the bundle path from the
 * prefix properties and the mark name, then starts the FrameSequence loading without looping and
 * hands it the stored end-of-sequence callback. A coroutine waits for loading, then clears the
 * previous marker's cached bundle. Enableframe shows the frames and plays the container clip
 * either at once or after loading finishes, depending on whether the marker is the same one; it
 * does nothing before the first Load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Ralsario
{
    public class SinglepackageContainerBase : MonoBehaviour
    {
        FrameSequence fs;
        /// <summary>
        /// 当前AB包名字
        /// </summary>
        string currentbundlename = string.Empty;

        /// <summary>
        /// Holds the marker loaded before the current one, so its cache can be cleared once the new
        /// sequence is ready.
        /// </summary>
        string lastbundlename = string.Empty;

        /// <summary>
        /// Set by RegisterPerFrameDone and passed to the sequence on each Load, so registering has
        /// to come first.
        /// </summary>
        FrameSequence.PerFrameDone frameDone;

        public SinglepackageContainerBase()
        {
        }

        /// <summary>
        /// The base prefixes are empty, so mark "A" loads "/A/A"; subclasses supply real folder and
        /// name prefixes.
        /// </summary>
        protected virtual string prefix
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual string uiabnameprefix
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The base returns null, and Enableframe calls Playcontainerclip on it, so showing frames
        /// depends on a subclass override.
        /// </summary>
        protected virtual SinglePackageSceneClipsBase singlePackageSceneclip
        {
            get
            {
                return null;
            }
        }

        public void Load(string markname)
        {
            if (fs == null)
            {
                fs = GetComponent<FrameSequence>();
            }
            lastbundlename = currentbundlename;
            currentbundlename = markname;

            // The sequence does not loop, so frameDone fires once it reaches its end.
            fs.Setloopvalue(false, frameDone);
            fs.Load(prefix + "/" + currentbundlename + "/" + uiabnameprefix + currentbundlename);

            StartCoroutine(Cleanbundle());
        }

        IEnumerator Cleanbundle()
        {
            while (!fs.IsLoaddone())
            {
                yield return null;
            }
            // A further quarter-second wait comes after loading is done and before the old bundle
            // is cleared.
            yield return new WaitForSeconds(0.25f);
            // Nothing is cleared on the first load (last empty) or when the same marker is loaded
            // again.
            if (!lastbundlename.Equals(currentbundlename) && !lastbundlename.Equals(string.Empty))
            {
                string assetName = uiabnameprefix + lastbundlename;
                //清除AB包资源缓存
                fs.Cacheclean(assetName);
            }
        }

        public void Enableframe(bool enable, bool samemark = false)
        {
            if (fs == null)
            {
                return;
            }
            // New or first marker: the frames are shown only after loading is done, so a
            // half-loaded sequence is not displayed.
            if (enable && !samemark)
            {
                StartCoroutine(WaitLoad());
            }
            else if (enable && samemark)
            {
                // Same marker: the sequence is already loaded, so it and the Image are enabled at
                // once and the container clip replays.
                fs.enabled = true;
                GetComponent<Image>().enabled = true;
                singlePackageSceneclip.Playcontainerclip(currentbundlename);
            }
            else if (!enable)
            {
                // Hiding disables both the sequence component and the Image; the loaded frames are
                // kept.
                fs.enabled = false;
                GetComponent<Image>().enabled = false;
            }
        }

        /// <summary>
        /// Polls once per frame until loading is done, then enables the sequence and Image and
        /// plays the marker's container clip.
        /// </summary>
        IEnumerator WaitLoad()
        {
            while (!fs.IsLoaddone())
            {
                yield return null;
            }
            fs.enabled = true;
            GetComponent<Image>().enabled = true;
            singlePackageSceneclip.Playcontainerclip(currentbundlename);
        }
        public void RegisterPerFrameDone(FrameSequence.PerFrameDone frameDone)
        {
            this.frameDone = frameDone;
        }
    }
}
