/*
 * Gives found and lost empty bodies, so a subclass overrides only the events it needs.
 */
using UnityEngine;
using Vuforia;
public class FuzhoucityTrackableEventhandlebase : TrackableEventHandlerbase
{
    public FuzhoucityTrackableEventhandlebase() { }
    public override void OnTrackingFound(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
    }

    public override void OnTrackingLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
    }
}
