/*
 * Once base.OnHit has set controller, the hit goes to OnHitgongyishemovie.
 */
using UnityEngine;

public class TeldavexGongyishemovieHit : TeldavexSceneHitbase
{
    public TeldavexGongyishemovieHit() { }
    public override void OnHit()
    {
        base.OnHit();
        controller.OnHitgongyishemovie();
    }


}
