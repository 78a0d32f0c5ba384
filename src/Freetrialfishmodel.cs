/*
 * Model whose OnLost puts it at local position (100, 0, 0), turned 150 degrees about Y, at unit
 * scale.
 */
using UnityEngine;

public class Freetrialfishmodel : Ralsario.Freetrail.FreetrialModelbase
{
    public override void OnLost()
    {
        transform.localPosition = new Vector3(100, 0, 0);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 150, 0));
        transform.localScale = Vector3.one;
    }
}
