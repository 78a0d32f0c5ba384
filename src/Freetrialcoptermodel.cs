/*
 * Model whose OnLost puts it at local position (100, 0, 0), turned 150 degrees about Y, at unit
 * scale; OnHit does nothing.
 */
using UnityEngine;

public class Freetrialcoptermodel : Ralsario.Freetrail.FreetrialModelbase
{
    public override void OnLost()
    {
        transform.localPosition = new Vector3(100, 0, 0);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 150, 0));
        transform.localScale = Vector3.one;
    }
    public override void OnHit()
    {
    }
}
