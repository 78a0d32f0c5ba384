/*
 * Orbits the camera around the pivot using accumulated yaw and pitch, updated in LateUpdate from
 * mouse-axis drags scaled by speed and frame time.
 */
using UnityEngine;

/// <summary>
/// 环绕相机：绕cameraPivot保持distance的距离，按住拖动时旋转；没有cameraPivot时不动相机
/// </summary>
public class RotCameraController : MonoBehaviour
{
    public Transform cameraPivot;
    public float distance = 3;

    float speed = 150;
    float x;
    float y;

    void LateUpdate()
    {
        if (cameraPivot == null)
        {
            return;
        }
        // 双指是缩放手势，不旋转
        if (Input.GetMouseButton(0) && Input.touchCount < 2)
        {
            x += Input.GetAxis("Mouse X") * speed * Time.deltaTime;
            // Pitch is clamped to ±80 degrees so the camera never passes over the top of the
            // pivot.
            y = Mathf.Clamp(y - Input.GetAxis("Mouse Y") * speed * Time.deltaTime, -80, 80);
        }
        transform.rotation = Quaternion.Euler(y, x, 0);
        transform.position = cameraPivot.position + transform.rotation * new Vector3(0, 0, -distance);
    }
}
