/*
 * Gives found and lost empty bodies for subclasses to override.
 */
using UnityEngine;
using Vuforia;
public class TeldavexTrackableEventhandlerbase : TrackableEventHandlerbase
{
    public TeldavexTrackableEventhandlerbase() { }

    public override void OnTrackingFound(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {

    }

    public override void OnTrackingLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {

    }
}
