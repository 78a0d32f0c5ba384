using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A component for accessing the Vuforia SDK in a Unity app.
    /// The Vuforia object provides core SDK global event handling and app lifecycle
    /// support for Android and iOS.
    /// </summary>
    public class VuforiaBehaviour : VuforiaAbstractBehaviour
    {
        /// <summary>
        /// Gets the current VuforiaBehaviour instance (only one instance per scene is allowed)
        /// </summary>
        public static VuforiaBehaviour Instance
        {
            get
            {
                // Cached after the first scene search that finds one; a null result is not cached,
                // so later calls search again.
                if (mVuforiaBehaviour == null)
                    mVuforiaBehaviour = FindObjectOfType<VuforiaBehaviour>();

                return mVuforiaBehaviour;
            }
        }

        static VuforiaBehaviour mVuforiaBehaviour = null;

        #region UNITY_MONOBEHAVIOUR_METHODS

        protected override void Awake()
        {
            // Fallback for when none of the platform checks below match, so
            // SetUnityPlayerImplementation never receives null. The checks run in order and the
            // first match wins.
            IUnityPlayer player = new NullUnityPlayer();

            // instantiate the platform dependent player implementation depending
            // on the (active) target platform.
            // this provides the platform specific core functionality 
            // of the Vuforia unity extensions.
            if (Application.platform == RuntimePlatform.Android)
            {
                player = new AndroidUnityPlayer();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                player = new IOSUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsPlayMode())
            {
                player = new PlayModeUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsWSARuntime())
            {
                player = new WSAUnityPlayer();
            }

            // Set before base.Awake() is called, so the base class already has a player when its
            // own Awake runs.
            SetUnityPlayerImplementation(player);

            // Added to this same GameObject before base.Awake() is called.
            gameObject.AddComponent<ComponentFactoryStarterBehaviour>();

            // Ensure abstract Awake is called
            base.Awake();
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}
