/*
 * Base class for the trial models. While the pointer is on a model, dragging moves it across the
 * screen; while the pointer is off it, horizontal mouse motion rotates it about the world Y axis.
 * Subclasses can override hooks for the start transform, speech results and camera distance. The
 * pointer handlers switch canmove and the orbit camera's rotation so that one drag does not move
 * both the model and the camera. Screen conversions use the camera of CommonLostcamera, which is
 * found once and cached.
 */
using UnityEngine;

namespace Ralsario.Freetrail
{
    public class FreetrialModelbase : MyHitBase
    {
        CommonLostcamera _commoncamera;
        Camera _camera;
        bool canmove;
        float x;
        float y;
        float speed = 150;

        /// <summary>
        /// Looked up from ModelManager first, then by a scene search if that gives no component;
        /// the result is cached.
        /// </summary>
        CommonLostcamera commoncamera {
            get
            {
                if (_commoncamera == null)
                {
                    _commoncamera = MonoSingleton<ModelManager>.Instance.Getresource(AssetKeys.CommonKeys.ModelKeys.lostcamera).GetComponent<CommonLostcamera>();
                }
                if (_commoncamera == null)
                {
                    _commoncamera = GameObject.FindObjectOfType<CommonLostcamera>();
                }
                return _commoncamera;
            }
        }
        Camera camera
        {
            get
            {
                if (null == _camera)
                {
                    _camera = commoncamera.GetComponent<Camera>();
                }
                return _camera;
            }
        }

        /// <summary>
        /// 初始化时transform时的重置方法
        /// </summary>
        public virtual void Resttransform()
        {

        }

        /// <summary>
        /// 当摄像机丢失跟踪的时候或则刚加载出来的时候
        /// </summary>
        public virtual void OnLost()
        {

        }

        /// <summary>
        /// 语音识别回调
        /// </summary>
        /// <param name="str"></param>
        public virtual void OnRecognitionend(string str)
        {
            MyHelper.Instance.MyDebugLog("识别结果:" + str, MyHelper.MsgType.normal);

        }

        /// <summary>
        /// 获取摄像机后退距离
        /// </summary>
        /// <returns></returns>
        public virtual float GetlostcameraDistance()
        {
            // The controller uses this as the orbit radius for the model, and subclasses return
            // their own value.
            return 4;
        }


        private void OnMouseEnter()
        {
            // With the pointer over the model, rotation stops so that a drag moves the model
            // instead. OnMouseExit turns rotation back on.
            TurnOffMove(false);
        }

        private void OnMouseDown()
        {
            // Camera orbiting is turned off while the model is dragged, and OnClickRest turns it
            // back on.
            commoncamera.EnableCameraRot(false);
        }


        private void OnMouseDrag()
        {
            float x1 = 0;
            float y1 = 0;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Input.touchCount == 0)
            {
                x1 = Input.mousePosition.x;
                y1 = Input.mousePosition.y;
            }
            else
            {
                // Away from Windows the first touch is used, and the mouse when there is no touch.
                x1 = Input.touches[0].position.x;
                y1 = Input.touches[0].position.y;
            }
            // The model's current screen depth is reused, so the model follows the pointer on a
            // plane at a constant distance from the camera.
            Vector3 pos = camera.WorldToScreenPoint(transform.position);
            Vector3 posmove = camera.ScreenToWorldPoint(new Vector3(x1, y1, pos.z));
            transform.position = posmove;
        }
        /// <summary>
        /// 鼠标离开模型
        /// </summary>
        private void OnMouseExit()
        {
            TurnOffMove(true);
        }
        public void ColliderCheck()
        {
            // Unity sends OnMouse events only to objects with a collider, so a missing one is
            // added as a 2-unit cube centred on the pivot.
            BoxCollider col = gameObject.GetComponent<BoxCollider>();
            if (col == null)
            {
                col = gameObject.AddComponent<BoxCollider>();
                col.center = Vector3.zero;
                col.size = Vector3.one * 2;
            }
        }
        void Update()
        {
            if (!canmove)
            {
                return;
            }
            // Only the horizontal axis rotates the model. With Mouse X 0.5, deltaTime 0.02 and
            // speed 150, y is 1.5, which turns the model -1.5 degrees about world Y.
            if (Input.GetMouseButton(0))
            {
                y = Input.GetAxis("Mouse X") * Time.deltaTime * speed;
                x = Input.GetAxis("Mouse Y") * Time.deltaTime * speed;
            }
            else
            {
                x = y = 0;
            }
            transform.Rotate(new Vector3(0, -y, 0), Space.World);
        }

        public void TurnOffMove(bool bemove)
        {
            canmove = bemove;
        }

    }
}
