/*
 * Listener that turns controller broadcasts into scene toggles. It keeps the latest found flag and
 * the latest BuildStage, each from its own kind of message. From these it switches the ray check,
 * the lost camera and the gesture manager. These three come lazily from the controller and stay
 * null until the first OnLost creates them. Until then, their steps are skipped.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;
public class TeldavexMsghandle : MonoBehaviour, TeldavexIMsg
{
    RayCheck _raycheck;
    RayCheck raycheck
    {
        get
        {
            if (_raycheck == null)
            {
                // A null result is not cached, so the lookup repeats until the controller has
                // created the object.
                _raycheck = MonoSingleton<TeldavexController>.Instance.Getraycheck();
            }
            return _raycheck;
        }
    }
    CommonLostcamera _lostcamera;
    CommonLostcamera lostcamera
    {
        get
        {
            if (_lostcamera == null)
            {
                _lostcamera = MonoSingleton<TeldavexController>.Instance.Getlostcamera();
            }
            return _lostcamera;
        }
    }

    GestureManager _gesture;
    GestureManager gesture
    {
        get
        {
            if (_gesture == null)
            {
                _gesture = MonoSingleton<TeldavexController>.Instance.Getgesture();
            }
            return _gesture;
        }
    }

    bool befound;
    TeldavexController.BuildStage curbuildStage;

    public void OnRecevie()
    {

    }

    public void OnRecevie(object o)
    {
        Type oType = o.GetType();
        // A message updates only its own kind of state, so a stage message re-applies the toggles
        // with the last found flag.
        if (oType.Equals(typeof(bool)))
        {
            befound = (bool)o;
        }
        else if(oType.Equals(typeof(TeldavexController.BuildStage)))
        {
            curbuildStage = (TeldavexController.BuildStage)o;
        }

        //射线检测
        if(raycheck!=null)
        {
            // Ray checks run only while tracking is lost, and Single stage forces them off.
            raycheck.enabled = !befound;
        }
        //如果处于单栋建筑阶段
        //射线检测会切换到一个camera上，
        //如果要点选单栋建筑，射线检测关掉，手势控制开启
        if (curbuildStage.Equals(TeldavexController.BuildStage.Single) && raycheck != null)
        {
            raycheck.enabled = false;
        }
        if (befound)
        {
            if (lostcamera != null)
            {
                // On found, the camera loses its target. In Single stage it is also reset to
                // (-200, 0, -3), and it is then hidden.
                lostcamera.SetInfo(null);
                //如果处于单栋建筑阶段  应该还原被创建的镜头位置
                if (curbuildStage.Equals(TeldavexController.BuildStage.Single))
                {
                    lostcamera.SetInfo(3);
                    lostcamera.SetCamerapos(new Vector3(-200, 0, -3));
                }
                lostcamera.gameObject.SetActive(false);
            }

        }
        else
        {
            if (lostcamera != null)
            {
                lostcamera.SetInfo(3);
                lostcamera.gameObject.SetActive(true);
            }

        }
        //如果处于显示全景时 还原单栋建筑的景象
        if (curbuildStage.Equals(TeldavexController.BuildStage.All))
        {
            // Whenever the stored stage is All, the controller's single building reference is
            // cleared.
            MonoSingleton<TeldavexController>.Instance.curInfo.singlebuilding = null;
        }

        //手势控制
        if (gesture != null)
        {
            // Gestures work only while tracking is lost.
            gesture.enabled = !befound;
        }
    }

    public void OnRecevie(object o1, object o2)
    {

    }
}
