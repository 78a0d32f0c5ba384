/*
 * Forwards a trackable's found and lost events to the scene controller singleton's OnFound and
 * OnLost, passing the trackable through unchanged.
 */
using UnityEngine;
using Vuforia;

public class PribenexTrackableEventhandle : PribenexTrackableEventhandlebase
{
    public override void OnTrackingFound(TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<Ralsario.SinglePackageSceneControllerBase>.Instance.OnFound(mTrackableBehaviour);
    }

    public override void OnTrackingLost(TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<Ralsario.SinglePackageSceneControllerBase>.Instance.OnLost(mTrackableBehaviour);
    }
}
