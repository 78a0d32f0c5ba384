// Stand-in for the Vuforia AR SDK's trackables and their event handlers (Vuforia), for running the scripts without the SDK and its camera.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            UNKNOWN,
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        // The target's name in its dataset; the host sets it when it builds the scene.
        public string TrackableName { get; set; }

        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            handlers.Add(trackableEventHandler);
        }

        // Like the SDK's tracker update: the handlers hear only a change of status.
        internal void SetStatus(Status newStatus)
        {
            Status previousStatus = CurrentStatus;
            if (previousStatus == newStatus)
                return;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers.ToArray())
                handler.OnTrackableStateChanged(previousStatus, newStatus);
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        // The target's width in scene units is its scale.
        public void SetWidth(float width)
        {
            transform.localScale = new Vector3(width, width, width);
        }
    }

    // The SDK's sample handler: shows the target's children while it is tracked.
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        TrackableBehaviour mTrackableBehaviour;

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            bool found = newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
            foreach (Renderer component in GetComponentsInChildren<Renderer>(true))
                component.enabled = found;
            foreach (Collider component in GetComponentsInChildren<Collider>(true))
                component.enabled = found;
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + (found ? " found" : " lost"));
        }
    }

    // In the SDK it removes the target's editor-only mesh at run time; there is none here.
    public class TurnOffBehaviour : MonoBehaviour
    {
    }

    // In the SDK it draws the target's wireframe; nothing is drawn here.
    public class WireframeBehaviour : MonoBehaviour
    {
    }

    // The host's part: the camera sees a marker or loses it.
    public static class VuforiaCamera
    {
        public static void Found(string trackableName)
        {
            See(trackableName, TrackableBehaviour.Status.TRACKED);
        }

        public static void Lost(string trackableName)
        {
            See(trackableName, TrackableBehaviour.Status.NOT_FOUND);
        }

        // Acts on the active TrackableBehaviours whose TrackableName or GameObject name matches;
        // while the app has the tracker stopped the camera sees nothing.
        static void See(string trackableName, TrackableBehaviour.Status status)
        {
            if (!TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive)
            {
                Debug.Log("Vuforia: tracker stopped, " + trackableName + " " + status + " not seen");
                return;
            }
            bool any = false;
            foreach (TrackableBehaviour tb in Object.FindObjectsOfType<TrackableBehaviour>())
            {
                if (tb.TrackableName == trackableName || tb.name == trackableName)
                {
                    any = true;
                    tb.SetStatus(status);
                }
            }
            if (!any)
                Debug.Log("Vuforia: no trackable named " + trackableName);
        }
    }
}
