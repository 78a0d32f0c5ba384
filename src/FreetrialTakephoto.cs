/*
 * Subclass of TakephotoButton whose InitRect only defers to the base implementation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreetrialTakephoto : TakephotoButton
{

    public override void InitRect()
    {
        base.InitRect();
    }
}
