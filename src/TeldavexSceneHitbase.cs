/*
 * Base hit handler whose OnHit stores the TeldavexController singleton; subclasses call base.OnHit
 * first.
 */
using UnityEngine;

public class TeldavexSceneHitbase : MyHitBase
{
    public TeldavexSceneHitbase() { }
    protected TeldavexController controller;
    public override void OnHit()
    {
        controller = MonoSingleton<TeldavexController>.Instance;
    }
}
