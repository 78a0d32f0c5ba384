/*
 * Orbit camera used once tracking is lost. SetInfo gives it a target, a distance and permission to
 * rotate. Each LateUpdate then places it curDistance behind the target, along a rotation built
 * from accumulated drag angles. With no target it stays wherever SetCamerapos or Rest left it.
 * EnableCameraRot keeps its own flag and any RotCameraController on the same object in step.
 */
using UnityEngine;

/// <summary>
/// 丢失跟踪后的相机：有目标时绕目标保持curDistance的距离，允许旋转时按住拖动旋转；
/// 没有目标时停在SetCamerapos给的位置
/// </summary>
public class CommonLostcamera : MonoBehaviour
{
    public float curDistance = 3;

    Transform target;
    bool canrot = true;
    float speed = 150;
    float x;
    float y;
    Vector3 originepos;
    Quaternion originerot;

    void Awake()
    {
        // The local pose is captured once, on Awake, so that Rest can return to it.
        originepos = transform.localPosition;
        originerot = transform.localRotation;
    }

    public void SetCamerapos(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetCameraDepth(float depth)
    {
        GetComponent<Camera>().depth = depth;
    }

    /// <summary>
    /// 看向target(null则不再跟随)，可以旋转
    /// </summary>
    public void SetInfo(Transform target)
    {
        SetInfo(target, curDistance, true);
    }

    public void SetInfo(Transform target, float distance, bool canrot)
    {
        this.target = target;
        curDistance = distance;
        EnableCameraRot(canrot);
    }

    public void SetInfo(float distance)
    {
        curDistance = distance;
    }

    /// <summary>
    /// 回到初始位置和角度，不再跟随目标，可以旋转
    /// </summary>
    public void Rest()
    {
        target = null;
        // Clearing the angles makes a later target start from yaw 0 and pitch 0.
        x = y = 0;
        transform.localPosition = originepos;
        transform.localRotation = originerot;
        EnableCameraRot(true);
    }

    /// <summary>
    /// 同一相机上的RotCameraController也一起开关
    /// </summary>
    public void EnableCameraRot(bool enable)
    {
        canrot = enable;
        RotCameraController rot = GetComponent<RotCameraController>();
        if (rot != null)
        {
            rot.enabled = enable;
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        // Only mouse or single-finger drags rotate the camera. A two-finger touch never does.
        if (canrot && Input.GetMouseButton(0) && Input.touchCount < 2)
        {
            x += Input.GetAxis("Mouse X") * speed * Time.deltaTime;
            // Pitch is clamped to -80..80 degrees so the camera cannot go over the top. For
            // example, at speed 150 a Mouse Y of 1 over a 0.02 s frame lowers y by 3 degrees.
            y = Mathf.Clamp(y - Input.GetAxis("Mouse Y") * speed * Time.deltaTime, -80, 80);
        }
        transform.rotation = Quaternion.Euler(y, x, 0);
        // With x=y=0 and curDistance 3, the camera sits 3 units from the target on -z and looks
        // along +z at it.
        transform.position = target.position + transform.rotation * new Vector3(0, 0, -curDistance);
    }
}
