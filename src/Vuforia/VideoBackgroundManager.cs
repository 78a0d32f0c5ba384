/*
 * Vuforia video background manager whose static Instance finds the scene's VideoBackgroundManager
 * on first access and caches it. It returns null when none exists and searches again on the next
 * access.
 */
using UnityEngine;

namespace Vuforia
{
    public class VideoBackgroundManager : VideoBackgroundManagerAbstractBehaviour
    {
        /// <summary>
        /// Gets the VideoBackgroundManager instance set on Awake()
        /// </summary>
        public static VideoBackgroundManager Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = FindObjectOfType<VideoBackgroundManager>();

                return mInstance;
            }
        }

        static VideoBackgroundManager mInstance = null;
    }
}
