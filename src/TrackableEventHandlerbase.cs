/*
 * Bridges Vuforia tracking-status changes to two abstract callbacks. Start registers this handler
 * with the TrackableBehaviour on the same object, if there is one. On each status change,
 * DETECTED, TRACKED and EXTENDED_TRACKED count as seen, and a callback fires only when the status
 * crosses between seen and not seen.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 注册到同一物体的TrackableBehaviour上：识别到时调用OnTrackingFound，识别到之后丢失时调用OnTrackingLost
/// </summary>
public abstract class TrackableEventHandlerbase : MonoBehaviour, ITrackableEventHandler
{
    protected TrackableBehaviour mTrackableBehaviour;

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour != null)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // A change from TRACKED to EXTENDED_TRACKED fires nothing, because both count as seen.
        if (Beseen(newStatus) && !Beseen(previousStatus))
        {
            OnTrackingFound(mTrackableBehaviour);
        }
        else if (!Beseen(newStatus) && Beseen(previousStatus))
        {
            OnTrackingLost(mTrackableBehaviour);
        }
    }

    static bool Beseen(TrackableBehaviour.Status status)
    {
        return status == TrackableBehaviour.Status.DETECTED || status == TrackableBehaviour.Status.TRACKED || status == TrackableBehaviour.Status.EXTENDED_TRACKED;
    }

    public abstract void OnTrackingFound(TrackableBehaviour mTrackableBehaviour);

    public abstract void OnTrackingLost(TrackableBehaviour mTrackableBehaviour);
}
