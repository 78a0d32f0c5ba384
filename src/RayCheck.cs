/*
 * Casts the ray only against the nearest collider. InitCamera must set the camera before the first
 * tap.
 */
using UnityEngine;

/// <summary>
/// 点击检测：点击(鼠标按下或单指触摸开始)时从指定相机发出射线，
/// 打中的碰撞体上的MyHitBase都会收到OnHit
/// </summary>
public class RayCheck : MonoBehaviour
{
    protected Camera checkcamera;

    public void InitCamera(Camera camera)
    {
        checkcamera = camera;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnTap(checkcamera.ScreenPointToRay(Input.mousePosition));
        }
        else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            OnTap(checkcamera.ScreenPointToRay(Input.GetTouch(0).position));
        }
    }

    protected virtual void OnTap(Ray ray)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            foreach (MyHitBase hitbase in hit.collider.GetComponents<MyHitBase>())
            {
                hitbase.OnHit();
            }
        }
    }
}
