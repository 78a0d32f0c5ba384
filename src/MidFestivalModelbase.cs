using UnityEngine;

/// <summary>
/// Keeps the pose an object has on the card, and switches it between that pose and the lost pose
/// in front of the lost camera near x = 100.
/// </summary>
public  class MidFestivalModelbase : MonoBehaviour
{
    private Vector3     foundpos;
    private Quaternion  foundrot;
    private Vector3     foundscale;

    public  void    Keeptransform()
    {
        foundpos    =   transform.localPosition;
        foundrot    =   transform.localRotation;
        foundscale  =   transform.localScale;
    }

    public  void    SetFoundtransform()
    {
        transform.localPosition =   foundpos;
        transform.localRotation =   foundrot;
        transform.localScale    =   foundscale;
    }

    public  virtual void    SetLosttransform()
    {
        transform.position  =   new Vector3(100f, 0f, 0f);
    }
}
