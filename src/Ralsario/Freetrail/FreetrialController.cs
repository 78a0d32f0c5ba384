/*
 * Runs the free-trial scene, where a bottom-bar selection either loads a model with its orbit
 * camera, UI, gestures and states, or switches to the black hole effect mode. OnClickBottomfreebtn
 * is the entry point: it clears whichever mode was not chosen, and the progress flag blocks new
 * selections until a load or the effect prompt finishes. Loaded assets go through the ModelManager
 * and UIManager singletons and are removed by key in Clearmodel and Cleareffect. The record button
 * starts and stops recording, and the finished clip is turned into WAV bytes and sent to
 * recognition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Vuforia;
using Ralsario.UI;

namespace Ralsario.Freetrail
{
    public class FreetrialController : MonoSingleton<FreetrialController>
    {
        //assetbundle
        /// <summary>
        /// 根路径
        /// </summary>
        string assetpathrootfolder = "freetrial";
        /// <summary>
        /// 模型查找所在根路径
        /// </summary>
        string abmodelrootfolder = "prefabs/Model/freetrial";
        /// <summary>
        /// 模型名称前缀 作为查找模型的条件
        /// </summary>
        string abmodelnameprefix = "prefabsmodelfreetrial";
        /// <summary>
        /// 模型名称
        /// </summary>
        string curGoname = string.Empty;
        /// <summary>
        /// Holds the previous model name, which is compared with curGoname to decide whether a new
        /// model has to be loaded.
        /// </summary>
        string lastGoname = string.Empty;

        /// <summary>
        /// The loaded model instance. It is set only in the load callback and is read by the reset,
        /// gesture, recording and clear handlers.
        /// </summary>
        GameObject curGo;

        /// <summary>
        /// 摄像机看向模型的点
        /// </summary>
        Transform cameraLookPoint;
        /// <summary>
        /// 体验内容的根节点
        /// </summary>
        GameObject freeContentroot;
        /// <summary>
        /// 摄像机
        /// </summary>
        Transform lostCamera;
        /// <summary>
        /// 摄像机控制脚本
        /// </summary>
        RotCameraController rotCameraController;
        /// <summary>
        /// 体验UI
        /// </summary>
        Canvas freetrialCanvas;
        /// <summary>
        /// 手势管理
        /// </summary>
        GestureManager gesture;
        /// <summary>
        /// 模型状态类
        /// </summary>
        StateBase animationState;
        /// <summary>
        /// 点击检测
        /// </summary>
        RayCheck raycheck;

        /// <summary>
        /// 当前点击是否是特效部分
        /// </summary>
        bool itembelongeffect;
        /// <summary>
        /// 特效
        /// </summary>
        string[] effectname = new string[] { "blackhole" };
        /// <summary>
        /// Asset name of the selected effect, made of the prefix plus the button name. An empty
        /// value means no effect is selected, and Blackholereceive then ignores clicks.
        /// </summary>
        string cureffectname = string.Empty;
        /// <summary>
        /// 当前特效
        /// </summary>
        GameObject cureffectGo;
        /// <summary>
        /// 特效canvs
        /// </summary>
        Component freetrialeffectcanvas;
        /// <summary>
        /// 特效接收者
        /// </summary>
        Freetrialblackholeobserver blackholeobserver;
        /// <summary>
        /// Clones of the effect waiting for timed destruction, oldest first, in the same order as
        /// the pending DestroyTempeffect invokes.
        /// </summary>
        Queue<GameObject> tempeffects = new Queue<GameObject>();

        /// <summary>
        /// True while a selection is being handled. OnClickBottomfreebtn ignores clicks until a
        /// load callback, Wait, Clearmodel or Cleareffect clears it.
        /// </summary>
        bool progress;
        /// <summary>
        /// Shared counter for the pinch callbacks, so that only every second callback changes the
        /// scale.
        /// </summary>
        int gesNum;

        private void Start()
        {
            // The recording-finished listener is registered once for the controller's lifetime.
            MonoSingleton<SpeechRecognitionController>.Instance.AddRecordendListener(OnRecordEnd);
        }

        /// <summary>
        /// Invoked by name one second after the effect canvas is shown, so that selections are
        /// accepted again.
        /// </summary>
        void Wait()
        {
            progress = false;
        }

        /// <summary>
        ///  模型点击回调
        /// </summary>
        /// <param name="bottomitemname"></param>
        public void OnClickBottomfreebtn(string bottomitemname)
        {
            // A second selection made while a model is loading or the effect prompt is open is
            // dropped.
            if (progress)
            {
                return;
            }

            itembelongeffect = IsClickEffect(bottomitemname);   //判断
            if (itembelongeffect)     //如果点击的是特效部分:加载特效
            {
                // Entering effect mode removes the current model, camera and UI first. progress
                // stays set until Wait runs.
                Clearmodel();
                progress = true;
                MessageBox.Instance.Show("示例工作室", "点击屏幕会有意想不到的惊喜哟", 1.0f, () =>
                {
                    // The first time, the effect canvas is loaded and the observer is subscribed
                    // to its input table. Later times the hidden canvas is only shown again,
                    // because the observer is already subscribed.
                    if (freetrialeffectcanvas == null)
                    {
                        string path = "prefabs/UI/lobby/freetrial/" + AssetKeys.Freetrial.UIKeys.freetrialeffectcanvas;
                        MonoSingleton<UIManager>.Instance.Addresource(path, null, true);
                        freetrialeffectcanvas = MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.Freetrial.UIKeys.freetrialeffectcanvas);
                        if (null == blackholeobserver)  //默认只有黑洞效果
                        {
                            blackholeobserver = new Freetrialblackholeobserver();
                        }
                        freetrialeffectcanvas.GetComponentInChildren<FreetrialEffectinputtable>().AddListener(blackholeobserver);
                    }
                    else
                    {
                        freetrialeffectcanvas.gameObject.SetActive(true);
                    }
                    Invoke("Wait", 1.0f);
                });
                return;
            }

            // Leaving effect mode destroys the clones, removes the effect asset and hides its
            // canvas before the model is set up.
            Cleareffect();
            progress = true;
            InitEnv();
            // For example, the button name cube gives the asset name prefabsmodelfreetrialcube and
            // the bundle path freetrial/prefabs/Model/freetrial/prefabsmodelfreetrialcube.
            string resname = abmodelnameprefix + bottomitemname;
            lastGoname = curGoname;
            curGoname = resname;
            // Selecting the model already shown does nothing except clear progress.
            if (!curGoname.Equals(lastGoname))
            {
                // The old model and all states registered for it are removed before the new model
                // is requested.
                if (curGo != null)
                {
                    MonoSingleton<ModelManager>.Instance.Removeresource(lastGoname);
                    MonoSingleton<StateMgr>.Instance.RemoveAllState();
                }
                if (lostCamera != null)
                {
                    lostCamera.GetComponent<CommonLostcamera>().Rest();
                }
                Component com = MonoSingleton<ModelManager>.Instance.Getresource(curGoname);
                // The model is loaded asynchronously under the Free Content root, and everything
                // that depends on the instance waits for this callback.
                if (com == null)
                {
                    string path = assetpathrootfolder + "/" + abmodelrootfolder + "/" + curGoname;
                    //加载
                    MonoSingleton<ModelManager>.Instance.AddresourceAsync(path, freeContentroot.transform, false, (go) =>
                    {
                        curGo = go;
                        // The look point is created once and moved to each new model's position
                        // before OnLost runs. OnClickRest later moves the model back to this
                        // point.
                        if (cameraLookPoint == null)
                        {
                            cameraLookPoint = new GameObject("cameraLookPoint").transform;
                        }
                        cameraLookPoint.position = curGo.transform.position;
                        //组合模型动画逻辑
                        curGo.GetComponent<FreetrialModelbase>().ColliderCheck();
                        // By this point ColliderCheck has made sure there is a BoxCollider, which
                        // the model's OnMouse events need. OnLost then applies the model's own
                        // start transform.
                        curGo.GetComponent<FreetrialModelbase>().OnLost();
                        // A model may carry one state per slot type, and every state found in its
                        // hierarchy is registered with StateMgr.
                        if (curGo.GetComponentInChildren<FreetrialmodelState1>() != null)
                        {
                            MonoSingleton<StateMgr>.Instance.AddState(curGo.GetComponentInChildren<FreetrialmodelState1>());
                        }
                        if (curGo.GetComponentInChildren<FreetrialmodelState2>() != null)
                        {
                            //添加到状态管理类
                            MonoSingleton<StateMgr>.Instance.AddState(curGo.GetComponentInChildren<FreetrialmodelState2>());
                        }
                        if (curGo.GetComponentInChildren<FreetrialmodelState3>() != null)
                        {
                            //添加到状态管理类
                            MonoSingleton<StateMgr>.Instance.AddState(curGo.GetComponentInChildren<FreetrialmodelState3>());
                        }
                        // The new model's handler is added to speech recognition, which drops the
                        // handlers of destroyed models.
                        MonoSingleton<SpeechRecognition>.Instance.AddRecognitionlistener(curGo.GetComponent<FreetrialModelbase>().OnRecognitionend);
                        // ControlModel hooks the orbit camera and pinch gestures to the new model,
                        // and after that selections are accepted again.
                        ControlModel();
                        progress = false;
                    });
                }
            }
            else
            {
                progress = false;
            }

        }

        private void Update()
        {

        }

        /// <summary>
        /// 特效处理
        /// </summary>
        /// <param name="worldpos"></param>
        public void Blackholereceive(Vector3 worldpos)
        {
            // Clicks are ignored unless an effect is selected.
            if (cureffectname.Equals(string.Empty))
            {
                return;
            }
            // The first click loads the effect asset and places it at the click, where it stays
            // until Cleareffect removes the asset.
            if (cureffectGo == null)  //如果之前没有加载过特效
            {
                string path = assetpathrootfolder + "/" + abmodelrootfolder + "/" + cureffectname;
                MonoSingleton<ModelManager>.Instance.AddresourceAsync(path, null, false, (go) =>
                {
                    cureffectGo = go;
                    cureffectGo.transform.position = worldpos;
                });
            }
            else //克隆一个特效
            {
                // Later clicks clone the effect. Each clone is queued and one DestroyTempeffect is
                // scheduled 3 seconds ahead, so clones disappear in the order they were made,
                // after about 3 seconds each.
                GameObject temp = GameObject.Instantiate(cureffectGo);
                temp.transform.position = worldpos;
                tempeffects.Enqueue(temp);
                Invoke("DestroyTempeffect", 3.0f);
            }
        }

        /// <summary>
        /// 删除克隆的特效
        /// </summary>
        private void DestroyTempeffect()
        {
            if (tempeffects.Count == 0)
            {
                return;
            }
            // Takes the oldest clone; one that is already destroyed reads as null in Unity and is
            // skipped.
            GameObject temp = tempeffects.Dequeue();
            if (temp != null)
            {
                GameObject.DestroyImmediate(temp);
            }
        }

        /// <summary>
        /// 判断是否点击的是特效按钮
        /// </summary>
        /// <param name="bottomitemname"></param>
        /// <returns></returns>
        bool IsClickEffect(string bottomitemname)
        {
            // Only names listed in effectname count. A match also stores the effect's asset name
            // in cureffectname.
            foreach (var item in effectname)
            {
                if (item.Equals(bottomitemname))
                {
                    cureffectname = abmodelnameprefix + bottomitemname;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 第一次初始化 ：获取资源
        /// </summary>
        void InitEnv()
        {
            // Each part is created only when it is missing, so this runs on every model selection.
            // The Free Content root must exist, because the camera and UI are parented to it.
            if (freeContentroot == null)
            {
                 freeContentroot = GameObject.Find("Free Content");
            }
            //摄像机
            if (lostCamera == null)
            {
                MonoSingleton<ModelManager>.Instance.Addresource("prefabs/Model/common/camera/" + AssetKeys.CommonKeys.ModelKeys.lostcamera, freeContentroot.transform, true);
                lostCamera = MonoSingleton<ModelManager>.Instance.Getresource(AssetKeys.CommonKeys.ModelKeys.lostcamera).transform;
                // Rest is called on a newly loaded camera, and OnClickBottomfreebtn also calls it
                // when the model changes.
                lostCamera.GetComponent<CommonLostcamera>().Rest();
            }
            //加载射线检测组件
            if (raycheck == null)
            {
                raycheck = new GameObject("raycheck").AddComponent<RayCheck>();
            }
            // Raycasts must use the orbit camera, not the AR camera (a new one after Clearmodel).
            raycheck.InitCamera(lostCamera.GetComponent<Camera>());
            // The UI canvas is loaded once, and its record and reset buttons are wired to this
            // controller's handlers.
            if (freetrialCanvas == null)
            {
                MonoSingleton<UIManager>.Instance.Addresource("prefabs/UI/lobby/freetrial/" + AssetKeys.Freetrial.UIKeys.freetrial, freeContentroot.transform, true);
                freetrialCanvas = MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.Freetrial.UIKeys.freetrial).GetComponent<Canvas>();

                RecordSoundBtn btn = freetrialCanvas.GetComponentInChildren<RecordSoundBtn>();
                btn.clickdown = OnClickRecorddown;
                btn.clickup = OnClickRecordup;

                FreetrialmodelrestBtn modelrestBtn = freetrialCanvas.GetComponentInChildren<FreetrialmodelrestBtn>();
                modelrestBtn.click = OnClickRest;
            }

        }

        /// <summary>
        /// 复位当前模型
        /// </summary>
        private void OnClickRest()
        {
            // Reset puts the model at the look point captured when it loaded, turns camera
            // orbiting back on and stops mouse rotation of the model.
            if (curGo == null)
            {
                return;
            }
            curGo.transform.position = cameraLookPoint.position;
            lostCamera.GetComponent<CommonLostcamera>().EnableCameraRot(true);
            curGo.GetComponent<FreetrialModelbase>().TurnOffMove(false);
        }

        //控制模型相机
        void ControlModel()
        {
            // This needs both the camera and a model. The look point becomes the orbit pivot and
            // the model's own distance becomes the orbit radius, for example 7 for the clock and 4
            // by default.
            if (lostCamera == null || curGo == null)
            {
                return;
            }
            if (rotCameraController == null)
            {
                rotCameraController = lostCamera.GetComponent<RotCameraController>();
            }
            // The gesture manager is created once, and its callbacks are reassigned on each load.
            if (gesture == null)
            {
                gesture = new GameObject("GestureManager").AddComponent<GestureManager>();
            }
            rotCameraController.distance = curGo.GetComponent<FreetrialModelbase>().GetlostcameraDistance();
            rotCameraController.cameraPivot = cameraLookPoint;
            gesture.OnEnlarge = OnEnlarge;
            gesture.OnShrink = OnShrink;
        }
        void OnEnlarge()
        {
            if (curGo == null)
            {
                return;
            }
            // OnEnlarge and OnShrink share gesNum, so every second pinch callback applies a 0.05
            // step: starting from scale 1.0, two callbacks give 1.05. Wrapping at 60 keeps the odd
            // and even steps alternating, since 59 goes to 0. The x component is stepped, clamped
            // to 0.5 through 2.3 and applied to all three axes.
            gesNum = (gesNum + 1) % 60;
            if (gesNum % 2 == 0)
            {
                float temp = curGo.transform.localScale.x + 0.05f;
                temp = Mathf.Clamp(temp, 0.5f, 2.3f);
                curGo.transform.localScale = Vector3.one * temp;
            }
        }

        void OnShrink()
        {
            if (curGo == null)
            {
                return;
            }
            // Uses the same stepping as OnEnlarge in the other direction: 0.55 shrinks to 0.5 and
            // then stays at the lower bound.
            gesNum = (gesNum + 1) % 60;
            if (gesNum % 2 == 0)
            {
                float temp = curGo.transform.localScale.x - 0.05f;
                temp = Mathf.Clamp(temp, 0.5f, 2.3f);
                curGo.transform.localScale = Vector3.one * temp;
            }
        }
        public void Clearmodel()
        {
            // Nothing is cleared until both a model and the UI exist.
            if (curGo == null || freetrialCanvas == null)
            {
                return;
            }
            // The model, orbit camera and UI canvas are removed by key and all states are dropped.
            // Emptying curGoname makes the next selection of any model load it again.
            MonoSingleton<ModelManager>.Instance.Removeresource(curGo.name);

            MonoSingleton<ModelManager>.Instance.Removeresource(AssetKeys.CommonKeys.ModelKeys.lostcamera);

            MonoSingleton<UIManager>.Instance.Removeresource(AssetKeys.Freetrial.UIKeys.freetrial);
            MonoSingleton<StateMgr>.Instance.RemoveAllState();
            curGoname = string.Empty;
            progress = false;

        }

        public void Cleareffect()
        {
            // Does nothing until the effect canvas has been created once.
            if (freetrialeffectcanvas == null)
            {
                return;
            }
            // Pending timed destructions are cancelled first, because the queue they would take
            // clones from is emptied below.
            CancelInvoke("DestroyTempeffect");
            foreach (var item in tempeffects)
            {
                if (item != null)
                {
                    GameObject.DestroyImmediate(item);
                }
            }
            tempeffects.Clear();
            freetrialeffectcanvas.gameObject.SetActive(false);
            // The effect asset is removed by the name IsClickEffect stored, and the name is
            // emptied so Blackholereceive ignores later clicks.
            if (!cureffectname.Equals(string.Empty))
            {
                MonoSingleton<ModelManager>.Instance.Removeresource(cureffectname);
                cureffectname = string.Empty;
            }
            progress = false;
        }

        /// <summary>
        /// 按下开始录音
        /// </summary>
        void OnClickRecorddown()
        {
            // Recording is ignored until a model has been loaded.
            if (curGo == null)
            {
                return;
            }
            MyHelper.Instance.MyDebugLog("开始录音", MyHelper.MsgType.normal);
            MonoSingleton<SpeechRecognitionController>.Instance.Startrecond();
        }

        void OnClickRecordup()
        {
            if (curGo == null)
            {
                return;
            }
            MyHelper.Instance.MyDebugLog("结束录音", MyHelper.MsgType.normal);
            MonoSingleton<SpeechRecognitionController>.Instance.Stoprecond();
        }

        void OnRecordEnd(AudioClip clip)
        {
            MyHelper.Instance.MyDebugLog("结束录音回调", MyHelper.MsgType.normal);
            // The clip is encoded as WAV bytes and recognition runs as a coroutine on this
            // controller, so the StopAllCoroutines call in OnDestroy also stops it.
            byte[] data = WavUtility.FromAudioClip(clip);

            StartCoroutine(MonoSingleton<SpeechRecognition>.Instance.RecognitionWords(data));
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
