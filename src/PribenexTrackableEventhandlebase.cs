/*
 * Overrides both tracking callbacks with empty bodies, so subclasses react only to the events they
 * override.
 */
using UnityEngine;
using Vuforia;

public class PribenexTrackableEventhandlebase : TrackableEventHandlerbase
{
    public override void OnTrackingFound(TrackableBehaviour mTrackableBehaviour)
    {
    }

    public override void OnTrackingLost(TrackableBehaviour mTrackableBehaviour)
    {
    }
}
