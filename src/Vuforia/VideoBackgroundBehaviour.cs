using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour used to configure the Video Background.
    /// The Video Background renders the live video feed from the camera device in the background.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
    {
    }
}
