/*
 * Shows and hides a tracked target's content as Vuforia tracking changes. Start registers this
 * handler with the TrackableBehaviour on the same object; if there is none, no callbacks arrive.
 * OnTrackableStateChanged treats DETECTED and TRACKED as found and every other status as lost. The
 * two private methods then enable or disable every Renderer, Collider and WireframeBehaviour on
 * this object and its children, inactive ones included, and log the trackable's name.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
 
        /// <summary>
        /// Set in Start; both log lines read its TrackableName, so they depend on the component
        /// having been found.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;
 
        #endregion // PRIVATE_MEMBER_VARIABLES
 
 
 
        #region UNTIY_MONOBEHAVIOUR_METHODS
        
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }
 
        #endregion // UNTIY_MONOBEHAVIOUR_METHODS
        
         
 
        #region PUBLIC_MEMBER_METHODS
 
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
            TrackableBehaviour.Status previousStatus,
            TrackableBehaviour.Status newStatus)
        {
            // Only the new status matters; the previous one is ignored, so a repeated status
            // simply re-applies the same state.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }
        #endregion // PUBLIC_MEMBER_METHODS
 
    
 
        #region PRIVATE_MEMBER_METHODS
 
        private void OnTrackingFound()
        {
            // true includes components on inactive children, and every one is switched on, even
            // those that were disabled on purpose beforehand.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            var wireframeBehaviours = GetComponentsInChildren<WireframeBehaviour>(true);
            
            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }
 
            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }
 
            // Enable WireframeBehaviour:
            foreach (var wireframeBehaviour in wireframeBehaviours)
            {
                wireframeBehaviour.enabled = true;
            }
            
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }
 
 
        private void OnTrackingLost()
        {
            // Only components are disabled; the GameObjects stay active, so scripts on them keep
            // running while the target is lost.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            var wireframeBehaviours = GetComponentsInChildren<WireframeBehaviour>(true);
 
            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }
 
            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }
 
            // Disable WireframeBehaviour:
            foreach (var wireframeBehaviour in wireframeBehaviours)
            {
                wireframeBehaviour.enabled = false;
            }
 
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }
 
        #endregion // PRIVATE_MEMBER_METHODS
    }
}
