using UnityEngine;
/// <summary>
/// Forwards Vuforia found and lost events for this target to the DonatebloodController singleton.
/// </summary>
public class DonatebloodTrackableEventHandler : TrackableEventHandlerbase
{
    public override void OnTrackingFound(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<DonatebloodController>.Instance.OnTrackingFound(mTrackableBehaviour);
    }

    public override void OnTrackingLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
    {
        MonoSingleton<DonatebloodController>.Instance.OnTrackingLost(mTrackableBehaviour);
    }
}
