/*
 * Forwards each world-space click position to the controller's Blackholereceive, which places the
 * effect there.
 */
using UnityEngine;

public class Freetrialblackholeobserver : FreetrialEffectInputtableobserver
{

    public override void Receive(Vector3 worldpos)
    {
        MonoSingleton<Ralsario.Freetrail.FreetrialController>.Instance.Blackholereceive(worldpos);
    }
}
