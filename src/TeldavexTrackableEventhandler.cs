using Vuforia;

/// <summary>
/// Forwards Teldavex marker found and lost events to TeldavexController.
/// </summary>
public class TeldavexTrackableEventhandler : TeldavexTrackableEventhandlerbase
{
    public TeldavexTrackableEventhandler() { }
    public override void OnTrackingFound(TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<TeldavexController>.Instance.OnFound(mTrackableBehaviour);
    }
    public override void OnTrackingLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<TeldavexController>.Instance.OnLost(mTrackableBehaviour);
    }


}
