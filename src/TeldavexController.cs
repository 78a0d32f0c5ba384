/*
 * Singleton that runs the marker scene. When a marker is found, it loads a video container for
 * that marker, plays it, and on the video's end hands over to GulingvideoContainer to build the
 * model. When the marker is lost, it stops the video, parks the model, and creates once a lost
 * camera, two ray checks and a gesture manager, so the model can still be viewed. Shared state
 * lives in curInfo. Changes are broadcast with SendMsg to TeldavexIMsg listeners: a bool for found
 * or lost, and a BuildStage when the stage changes.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Vuforia;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TeldavexController : MonoSingleton<TeldavexController>
{
    /// <summary>
    /// Info is a struct held in a field. Writes such as Instance.curInfo.effectmp4 change the
    /// controller's copy, while changes made to a local copy are lost.
    /// </summary>
    public struct Info
    {
        /// <summary>
        /// 容器,也可以说是视频
        /// </summary>
        public MP4Player mp4;
        /// <summary>
        /// mp4播放完后的建筑实体
        /// </summary>
        public GameObject building;

        /// <summary>
        /// 播放单栋建筑动画时创建出来的建筑对象
        /// </summary>
        public GameObject singlebuilding;

        /// <summary>
        /// 特效
        /// </summary>
        public MP4Player effectmp4;
        /// <summary>
        /// 清除引用
        /// </summary>
        public void Clear()
        {
            // Releases the video and the model through ModelManager by GameObject name, then drops
            // both references. singlebuilding and effectmp4 are kept.
            if (mp4 != null)
            {
                MonoSingleton<ModelManager>.Instance.Removeresource(mp4.name);
            }
            if(building!=null)
            {
                MonoSingleton<ModelManager>.Instance.Removeresource(building.name);
            }
            mp4 = null;
            building = null;
        }
    }
    /// <summary>
    /// 创建的资源根目录
    /// </summary>
    private const string rootfolder = "teldavex";

    /// <summary>
    /// 构建阶段
    /// </summary>
    [HideInInspector]
    public BuildStage curbuildStage;
    /// <summary>
    /// None is set when a marker's video is freshly loaded, and All is set when a single view is
    /// restored. The UI and the message handler treat Single as single-building view.
    /// </summary>
    public enum BuildStage
    {
        None,
        All,
        Single
    }

    /// <summary>
    /// 便捷索引
    /// </summary>
    public Info curInfo;
    /// <summary>
    /// 当前丢失后的摄像机
    /// </summary>
    CommonLostcamera lostcamera;

    RotCameraController rotCameracontroller;
    /// <summary>
    /// 射线碰撞检测，指定相机后
    /// 相机可以任意移动
    /// </summary>
    RayCheck raycheck;
    /// <summary>
    /// 建筑
    /// </summary>
    TeldavexBuidling realbuilding;
    /// <summary>
    /// 投影框的手势
    /// </summary>
    GestureManager gestureManager;

    /// <summary>
    /// OnFound compares the two mark names to tell a new marker from the same one found again.
    /// </summary>
    private string curmarkname = string.Empty;

    private string lastmarkname = string.Empty;

    private string videosuffix
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor ? ".mp4" : ".m";
        }
    }

    /// <summary>
    /// ui
    /// </summary>
    TeldavexMaincanvasMediator uimediator;

    /// <summary>
    /// 告诉外界此时需要开始执行容器的OnVideoEnd方法
    /// </summary>
    bool videoendexcute;

    GulinggongyisheRaycheck gongyishemovieraycheck;

    BuildingMP4Controller mp4controller;

    public List<TeldavexIMsg> msglistgos = new List<TeldavexIMsg>();

    private void Start()
    {
        // Only the uicanvas component is resolved here; if the scene has no TeldavexMaincanvas, the
        // mediator gets null.
        curInfo = new Info() { mp4 = null, building = null, singlebuilding = null };
        TeldavexMaincanvas uicanvas = GameObject.FindObjectOfType<TeldavexMaincanvas>();
        uimediator = new TeldavexMaincanvasMediator(uicanvas);
        // Canvas button clicks reach OnClick_Showguling and OnClick_gongyishebtn through the
        // mediator.
        uimediator.AddBtnListener(OnClick_Showguling, OnClick_gongyishebtn);

        // AddMsggo appends, so these two listeners get each broadcast before any listener added
        // later.
        AddMsggo(new GameObject("TeldavexMsghandle").AddComponent<TeldavexMsghandle>());
        AddMsggo(uimediator);
    }

    private void OnDestroy()
    {
        Facade.Instance.RemoveMediator(TeldavexMaincanvasMediator.NAME);
    }

    private void OnClick_Showguling()
    {
        // Acts as a loss of tracking. The null argument is harmless because OnLost never reads it.
        OnLost(null);
        if(realbuilding!=null)
        {
            realbuilding.StopClip();
        }
    }

    private void OnClick_gongyishebtn()
    {
        // Switches from the canvas movie back to the building movie. It uses the mp4controller
        // found by the last OnHitbuilding that showed a building.
        uimediator.Stopmovie();
        uimediator.Showguling(true);
        EnableVuforiaTracker(true);
        Getgesture().enabled = true;
        mp4controller.Playmovie();
    }

    /// <summary>
    /// 点击工艺舍的视频
    /// </summary>
    public void OnHitgongyishemovie()
    {
        mp4controller.Stopmovie();
        // The reverse of OnClick_gongyishebtn: tracking and gestures are switched off while the
        // canvas movie plays.
        EnableVuforiaTracker(false);
        Getgesture().enabled = false;
        uimediator.Showguling(false);
        uimediator.Playmovie();
    }

    //发现
    public void OnFound(TrackableBehaviour mTrackableBehaviour)
    {
        // On the first find, lastmarkname is empty, so any named marker counts as new.
        lastmarkname = curmarkname;
        curmarkname = mTrackableBehaviour.name;

        //并不是一个新的视频就执行播放
        if (!curmarkname.Equals(lastmarkname))
        {
            // Building listeners from the old model are dropped, and its video and model are
            // released, so the branch below loads the new marker's container.
            msglistgos.RemoveAll(msggo => msggo is TeldavexBuidling);
            curInfo.Clear();
        }

        //视频
        if (curInfo.mp4 == null)
        {
            // For marker "abc", the prefab is "abccontainer" under prefabs/Model/teldavex/videos/,
            // and on iPhone the video is "teldavex/videos/show/abc.mp4".
            string videocontainername = curmarkname + "container";
            MonoSingleton<ModelManager>.Instance.Addresource("prefabs/Model/teldavex/videos/" + videocontainername);
            //播放
            MP4Player mp4 = MonoSingleton<ModelManager>.Instance.Getresource(videocontainername).GetComponent<MP4Player>();
            mp4.GetComponent<MeshRenderer>().enabled = false;
            videoendexcute = true;
            mp4.beloop = false;
            mp4.OnEnd = OnVideoEnd;
            mp4.Init(rootfolder + "/videos/show/" + curmarkname + videosuffix);
            mp4.Play();
            mp4.gameObject.AddComponent<GulingvideoContainer>();
            curInfo.mp4 = mp4;

            //初始化进度条
            SetbuildStage(BuildStage.None);
        }
        else if (curInfo.building == null)
        {
            // The video was loaded but no model was built yet, so the video resumes.
            curInfo.mp4.Play();
        }
        else
        {
            // The model already exists, so it returns to the pose saved by KeptOriginepos.
            TeldavexBuidling building = curInfo.building.GetComponentInChildren<TeldavexBuidling>();
            if (building != null)
            {
                building.OnFound();
            }
        }
        // The broadcast comes after curInfo is updated, so listeners see the new state.
        SendMsg(true);

        if(realbuilding!=null)
        {
            realbuilding.StopClip();
        }
    }

    public void OnLost(TrackableBehaviour mTrackableBehaviour)
    {
        //视频控制
        MP4Player mp4 = curInfo.mp4;
        GameObject building = curInfo.building;
        if (mp4 != null)
        {
            mp4.Stop();
        }
        if (building != null)
        {
            TeldavexBuidling buidling = building.GetComponentInChildren<TeldavexBuidling>();
            if (buidling != null)
            {
                buidling.OnLost();
            }
        }

        //摄像机控制
        if (lostcamera == null)
        {
            MonoSingleton<ModelManager>.Instance.Addresource("prefabs/Model/common/camera/" + AssetKeys.CommonKeys.ModelKeys.lostcamera);
            lostcamera = MonoSingleton<ModelManager>.Instance.Getresource(AssetKeys.CommonKeys.ModelKeys.lostcamera).GetComponent<CommonLostcamera>();
            // The lost camera gets the main camera's depth plus one, for example 0 gives 1, so it
            // draws after the main camera.
            int depth = (int)Camera.main.depth;
            lostcamera.SetCamerapos(new Vector3(200, 0, -3));
            lostcamera.SetCameraDepth(++depth);


            // Both ray checks are created only along with the lost camera, and both cast from it.
            if (raycheck == null)
            {
                raycheck = new GameObject("raycheck").AddComponent<RayCheck>();
                raycheck.InitCamera(lostcamera.GetComponent<Camera>());
            }


            if (gongyishemovieraycheck == null)
            {
                gongyishemovieraycheck = new GameObject("gongyishemovieraycheck").AddComponent<GulinggongyisheRaycheck>();
                gongyishemovieraycheck.InitCamera(lostcamera.GetComponent<Camera>());
            }
        }
        if (building != null)
        {
            // On each loss, the lost camera is aimed at the current model.
            lostcamera.SetInfo(building.transform);
        }

        //手势控制投影框
        if (gestureManager == null)
        {
            // Created on the first loss and wired to the zoom handlers below.
            gestureManager = new GameObject("gestureManager").AddComponent<GestureManager>();
            gestureManager.OnShrink = OnShrink;
            gestureManager.OnEnlarge = OnEnlarge;
        }

        SendMsg(false);
    }
    /// <summary>
    /// 容器播放完视频后执行的方法
    /// </summary>
    private void OnVideoEnd(string videoname)
    {
        if (!videoendexcute)
        {
            return;
        }
        // Cleared before any work, so a repeated end callback returns at the check above.
        videoendexcute = false;

        //视频控制
        MP4Player mp4 = curInfo.mp4;
        mp4.Stop();

        //创建建筑
        GulingvideoContainer container = mp4.GetComponent<GulingvideoContainer>();
        // Building the model is left to the container, which is given this controller and the
        // marker name.
        container.OnRecived(this,curmarkname);
    }

    void SendMsg(object o)
    {
        // Only the one-argument OnRecevie is called, in list order. Adding or removing listeners
        // during a broadcast makes this foreach throw.
        foreach (TeldavexIMsg msggo in msglistgos)
        {
            msggo.OnRecevie(o);
        }
    }

    public void AddMsggo(TeldavexIMsg go)
    {
        // A listener is stored once, however often it is added.
        if (msglistgos.Contains(go))
        {
            return;
        }
        msglistgos.Add(go);
       
    }

    /// <summary>
    /// 建筑
    /// </summary>
    public void SetbuildStage(BuildStage curbuildStage)
    {
        // The stage is broadcast before it is stored, so during the broadcast curbuildStage still
        // holds the old stage. Listeners should use the payload.
        SendMsg(curbuildStage);
        this.curbuildStage = curbuildStage;
    }

    public void OnHitbuilding(string buildingname)
    {
        //通过名字播放单栋建筑动画
        if (realbuilding == null)
        {
            // The component is taken from the first hit's model, so curInfo.building must exist by
            // then. It stays cached afterwards.
            realbuilding = curInfo.building.GetComponentInChildren<TeldavexBuidling>();
        }
        realbuilding.PlayClip(buildingname);
        //显示单栋建筑
        Transform singlebuildingtransform = realbuilding.ShowChildbuild(buildingname);
        if (singlebuildingtransform != null)
        {
            curInfo.singlebuilding = singlebuildingtransform.gameObject;
            lostcamera.SetInfo(singlebuildingtransform,0.7f,false);


            //工艺舍mp4控制
            mp4controller = curInfo.singlebuilding.GetComponentInChildren<BuildingMP4Controller>();
            mp4controller.Playmovie();
            mp4controller.Playeffect();
        }
    }

    public GestureManager Getgesture()
    {
        return gestureManager;
    }

    public RayCheck Getraycheck()
    {
        return raycheck;
    }

    public CommonLostcamera Getlostcamera()
    {
        return lostcamera;
    }

    /// <summary>
    /// The counter wraps at 60 and is shared by both zoom handlers. Only calls that land on an even
    /// count move the distance by 0.1, and the distance is clamped to 0.2–5. For example, from
    /// count 1 an enlarge call reaches 2 and distance 1.0 becomes 0.9.
    /// </summary>
    float gesNum;
    void OnEnlarge()
    {
        if (lostcamera == null)
        {
            return;
        }

        gesNum += 1;
        gesNum %= 60;
        if (gesNum % 2 == 0)
        {
            lostcamera.curDistance -= 0.1f;
        }
        lostcamera.curDistance = Mathf.Clamp(lostcamera.curDistance, 0.2f, 5);


    }

    void OnShrink()
    {
        // Like enlarge it needs the lost camera; unlike enlarge it also waits for the model.
        if (curInfo.building == null || lostcamera == null)
        {
            return;
        }

        gesNum += 1;
        gesNum %= 60;
        if (gesNum % 2 == 0)
        {
            lostcamera.curDistance += 0.1f;
        }
        lostcamera.curDistance = Mathf.Clamp(lostcamera.curDistance, 0.2f, 5);
    }

    /// <summary>
    /// 做些与Vuforia有关的统一操作
    /// </summary>
    public void EnableVuforiaTracker(bool enable)
    {
        NoMonoSingleton<Global>.Instance.EnableVuforiaTracker(enable);
    }
    private void Update()
    {
        // Any nonzero horizontal axis zooms in and any nonzero vertical axis zooms out, once per
        // frame.
        if (Input.GetAxisRaw("Horizontal") != 0)
        {
            OnEnlarge();
        }
        if (Input.GetAxisRaw("Vertical") != 0)
        {
            OnShrink();
        }
    }
}
