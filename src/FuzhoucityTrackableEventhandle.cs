/*
 * Forwards Vuforia found and lost events to the SinglePackageSceneControllerBase singleton's
 * OnFound and OnLost.
 */
using Vuforia;

public class FuzhoucityTrackableEventhandle: FuzhoucityTrackableEventhandlebase
{
    public FuzhoucityTrackableEventhandle() { }
    public override void OnTrackingFound(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<Ralsario.SinglePackageSceneControllerBase>.Instance.OnFound(mTrackableBehaviour);
    }

    public override void OnTrackingLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<Ralsario.SinglePackageSceneControllerBase>.Instance.OnLost(mTrackableBehaviour);
    }
}
