/*
 * Runs an AR scene in which each marker has its own frame sequence and model. OnFound keeps one
 * shared UI container under the current marker. A new marker reloads the container's frame
 * sequence and drops the old model; the same marker shows the frames again and restores the model.
 * When the sequence reaches its last frame, OnPerframedone loads the marker's model asynchronously
 * and creates the lost camera and the gesture object once. OnLost detaches the model and lets the
 * lost camera orbit it while gestures scale it. The mark names, current model and tracker status
 * are shared by these callbacks and the async load.
 */
using UnityEngine;
using System;
namespace Ralsario
{
    public class SinglePackageSceneControllerBase : MonoSingleton<SinglePackageSceneControllerBase>
    {

        public enum TrackerStatus
        {
            None = 0,
            Lost,
            Found,
        }

        /// <summary>
        /// Starts as None until the first OnFound. The async model callback reads it to learn
        /// whether the marker was lost during loading.
        /// </summary>
        TrackerStatus curTrackerstatus;

        #region 布景信息
        /// <summary>
        /// 布景容器名字
        /// </summary>
        protected string containerfolder = "wanguobuilding";
       
        /// <summary>
        /// 记录当前的的Mark名字
        /// </summary>
        string currentmarkname = string.Empty;
        /// <summary>
        /// 记录上一个Mark名字
        /// </summary>
        string lastmarkname = string.Empty;
        #endregion

        #region 模型资源信息
        /// <summary>
        /// 模型的资源所在的AB包的根目录 
        /// </summary>
        protected string assetpathrootfolder = "wanguobuilding";

        protected string abmodelrootfolder = "wanguobuilding";

        /// <summary>
        /// 模型的资源前缀名
        /// </summary>
        protected string abmodelnameprefix = "prefabsmodelwanguobuilding";
        #endregion

        #region 资源路径
        private string modelpathprefix = "prefabs/Model";
        private string uipathprefix = "prefabs/UI";
        #endregion

        SinglepackageContainerBase container;

        UnityEngine.Transform currentMark;

        protected GameObject currentModel;
        protected SinglePackageSceneModelBase _currentmodelComponent;
        /// <summary>
        /// The base getter returns null. OnLost and the model-load callback call methods on it, so
        /// they depend on a subclass returning the loaded model's component.
        /// </summary>
        protected virtual SinglePackageSceneModelBase currentmodelComponent
        {
            get { return null; }
        }

        /// <summary>
        /// The default clips object is the shared NoMonoSingleton instance; subclasses may return
        /// their own.
        /// </summary>
        protected virtual SinglePackageSceneClipsBase singlepackageSceneClips
        {
            get { return NoMonoSingleton<SinglePackageSceneClipsBase>.Instance; }
        }

        /// <summary>
        /// The lost camera, its rotation controller and the gesture object are created or looked up
        /// once, in OnPerframedone and OnControlModel.
        /// </summary>
        Component lostcamera;
        RotCameraController rotcameraControl;
        GestureManager gesture;

        [SerializeField]
        protected SinglePackageUIBase sceneUI;
        protected SinglePackageUIMediatorBase _sceneUIMediator;
        /// <summary>
        /// The base getter makes a plain mediator on sceneUI; subclasses may override it with their
        /// own.
        /// </summary>
        protected virtual SinglePackageUIMediatorBase sceneUIMediator
        {
            get
            {
                if (_sceneUIMediator == null)
                {
                    _sceneUIMediator = new SinglePackageUIMediatorBase("SinglePackageUIMediatorBase", sceneUI);
                }
                return _sceneUIMediator;
            }
        }

        /// <summary>
        /// zoomresult counts enlarge and shrink events together, modulo 60, so only every second
        /// event changes the scale. ratio holds the last clamped scale.
        /// </summary>
        int zoomresult;
        float ratio;
        public virtual void Awake()
        {
        }
        /// <summary>
        /// Prepares the container and intro clips, then hides the intro canvas, intro button and
        /// mute button until a model can be viewed.
        /// </summary>
        void Start()
        {
            singlepackageSceneClips.Initcontainerclip();
            singlepackageSceneClips.Initintroclip();
            sceneUIMediator.View.EnableIntrocuceCanvas(false);
            sceneUIMediator.View.EnableIntroductBtn(false);
            sceneUIMediator.View.EnableSuona(false);
        }

        public void OnFound(Vuforia.TrackableBehaviour mTrackableBehaviour)
        {
            curTrackerstatus = TrackerStatus.Found;
            currentMark = mTrackableBehaviour.transform;
            // The names shift on every detection. Finding A first gives last "" and current "A",
            // so A loads. Then B gives last "A" and current "B", which reloads. Then B again gives
            // "B" and "B", which takes the same-mark branch.
            lastmarkname = currentmarkname;
            currentmarkname = currentMark.name;

            // The container is created once, under the first marker, and is moved to later markers
            // below.
            Component container = MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.CommonKeys.UIKeys.container);
            if (container == null)
            {
                MonoSingleton<UIManager>.Instance.Addresource(uipathprefix + "/" + containerfolder + "/" + AssetKeys.CommonKeys.UIKeys.container, currentMark, true);
                container = MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.CommonKeys.UIKeys.container);
            }

            // A different marker removes the previous model and stops its intro clip, then
            // reparents the container and loads the new marker's frames.
            if (!currentmarkname.Equals(lastmarkname))
            {
                if (currentModel != null)
                {
                    MonoSingleton<ModelManager>.Instance.Removeresource(currentModel.name);
                }
                if (singlepackageSceneClips != null)
                {
                    singlepackageSceneClips.Stopintroclip();
                }
                container.transform.SetParent(currentMark, false);
                // The local variable container shadows the field. The field caches the
                // SinglepackageContainerBase found in the local object's children.
                if (this.container == null)
                {
                    this.container = container.GetComponentInChildren<SinglepackageContainerBase>();
                }
                // The callback has to be registered before Load, because Load hands it to the
                // frame sequence.
                this.container.RegisterPerFrameDone(OnPerframedone);
                this.container.Load(currentmarkname);
                this.container.Enableframe(true);
   
            }
            else
            {
                // Same marker: the frames are already loaded, so they are shown at once and the
                // container clip replays.
                this.container.Enableframe(true, true);
                if (currentModel == null)
                {
                    // While no model exists yet (still loading or never loaded), the camera reset
                    // and UI hiding below are skipped.
                    return;
                }
                // Reattaches the detached model to the marker at the local pose recorded by
                // Keeptransform.
                currentModel.GetComponent<SinglePackageSceneModelBase>().SetFoundtransform(currentMark);
            }
            // Puts the lost camera back to its rest pose and turns off rotation and gestures while
            // the marker is tracked.
            OnControlModel(false);

            sceneUIMediator.View.EnableTips(false);
            sceneUIMediator.View.EnableBackbtn(false);
            sceneUIMediator.View.EnableIntrocuceCanvas(false);
            sceneUIMediator.View.EnableIntroductBtn(false);
            sceneUIMediator.View.EnableSuona(false);
        }
        /// <summary>
        /// Without a model, only the frames are hidden. With a model, it is moved into the lost
        /// view and the back, intro and mute buttons appear.
        /// </summary>
        public void OnLost(Vuforia.TrackableBehaviour mTrackableBehaviour)
        {
            curTrackerstatus = TrackerStatus.Lost;

            if (container != null)
            {
                container.Enableframe(false);
            }
            if (currentModel == null)
            {
                return;
            }
            currentmodelComponent.SetLosttransform();
            OnControlModel(true);

            sceneUIMediator.View.EnableBackbtn(true);
            sceneUIMediator.View.EnableIntroductBtn(true);
            sceneUIMediator.View.EnableSuona(true);
        }

        /// <summary>
        /// Called through the container's frame sequence when the non-looping sequence ends. It
        /// loads the model only if none exists, so a replay on the same marker does not load it
        /// twice.
        /// </summary>
        private void OnPerframedone()
        {
            Debug.Log("最后一帧到了当前的mark:" + currentmarkname);
            // currentMark is null only before the first OnFound.
            if (currentMark == null)
            {
                return;
            }
            if (currentModel == null)
            {
                // With the default fields and mark "A", this gives
                // "wanguobuilding/prefabs/Model/wanguobuilding/prefabsmodelwanguobuildingA".
                string assetName = abmodelnameprefix + currentmarkname;
                string resourcepath = assetpathrootfolder + "/" + modelpathprefix + "/" + abmodelrootfolder + "/" + assetName;
                string markname = currentmarkname;
                // The marker may be lost before this callback runs, so the tracker status is
                // checked here and the lost pose applied right away. A model whose mark was
                // replaced by another one meanwhile is dropped.
                MonoSingleton<ModelManager>.Instance.AddresourceAsync(resourcepath, currentMark, false, (go) =>
                {
                    if (!markname.Equals(currentmarkname))
                    {
                        MonoSingleton<ModelManager>.Instance.Removeresource(go.name);
                        return;
                    }
                    currentModel = go;
                    // The pose is recorded while the model is still under the marker and before
                    // any lost pose is applied, so SetFoundtransform can restore it later.
                    currentmodelComponent.Keeptransform();

                    if (curTrackerstatus == TrackerStatus.Lost)
                    {
                        currentmodelComponent.SetLosttransform();
                        OnControlModel(true);
                    }

                    // The model's animation and the marker's intro clip start only once the model
                    // is loaded and kept.
                    SinglePackageAnimationBase anim = currentModel.GetComponentInChildren<SinglePackageAnimationBase>();
                    if (anim)
                    {
                        anim.Play();
                    }

                    singlepackageSceneClips.Playintroclip(currentmarkname);
                });
            }


            if (lostcamera == null)
            {
                MonoSingleton<ModelManager>.Instance.Addresource(modelpathprefix + "/common/camera/" + AssetKeys.CommonKeys.ModelKeys.lostcamera, null, true);
                lostcamera = MonoSingleton<ModelManager>.Instance.Getresource(AssetKeys.CommonKeys.ModelKeys.lostcamera);
                // The lost camera's depth is set one above the main camera's, truncated to an
                // integer, so it draws after the main camera. A main depth of -1 gives 0; a depth
                // of 0.5 truncates to 0 and gives 1.
                int depth = (int)Camera.main.depth;
                lostcamera.GetComponent<Camera>().depth = ++depth;
            }

            if (gesture == null)
            {
                // The gesture object is created once and its enlarge and shrink callbacks scale
                // whatever model is current.
                gesture = (new GameObject("gesture")).AddComponent<GestureManager>();
                gesture.OnEnlarge = OnEnlarge;
                gesture.OnShrink = OnShrink;

            }
        }


        public UnityEngine.Transform GetCurMark()
        {
            return currentMark;
        }

        public TrackerStatus GetCurStatus()
        {
            return curTrackerstatus;
        }

        /// <summary>
        /// Does nothing until the lost camera, the model and the gesture object all exist. True
        /// makes the camera orbit the model; false resets the camera's local pose. Either way, the
        /// orbit controller and gestures follow canrot.
        /// </summary>
        private void OnControlModel(bool canrot)
        {
            if (lostcamera == null || currentModel == null || gesture == null)
            {
                return;
            }

            if (rotcameraControl == null)
            {
                rotcameraControl = lostcamera.GetComponent<RotCameraController>();
            }
            if (canrot)
            {
                rotcameraControl.cameraPivot = currentModel.transform;
            }
            else
            {
                lostcamera.transform.localPosition = new Vector3(100f, 0f, -3f);
                lostcamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }

            rotcameraControl.enabled = canrot;

            gesture.enabled = canrot;
        }

        /// <summary>
        /// Uses the x scale as the base for a uniform scale, so any non-uniform scale becomes
        /// uniform. Example: the count goes from 1 to 2 (even), so 1.0 becomes 1.05; from 2 to 3
        /// nothing changes; 1.98 plus 0.05 clamps to 2.0.
        /// </summary>
        private void OnEnlarge()
        {
            if (currentModel == null)
            {
                return;
            }
            zoomresult++;
            // Since 60 is even, wrapping the count does not break the every-second-event pattern.
            zoomresult %= 60;
            if (zoomresult % 2 == 0)
            {
                ratio = currentModel.transform.localScale.x + 0.05f;
                ratio = Mathf.Clamp(ratio, 0.5f, 2.0f);
                currentModel.transform.localScale = Vector3.one * (ratio);
            }
        }
        /// <summary>
        /// Mirrors OnEnlarge with a step of -0.05; for example 0.52 minus 0.05 clamps to 0.5. Both
        /// share one counter, so alternating enlarge and shrink events also alternate which one
        /// takes effect.
        /// </summary>
        private void OnShrink()
        {
            if (currentModel == null)
            {
                return;
            }
            zoomresult++;
            zoomresult %= 60;
            if (zoomresult % 2 == 0)
            {
                ratio = currentModel.transform.localScale.x - 0.05f;
                ratio = Mathf.Clamp(ratio, 0.5f, 2.0f);
                currentModel.transform.localScale = Vector3.one * (ratio);
            }
        }

        /// <summary>
        /// Releases the scene clips when the controller is destroyed, if a clips object exists.
        /// </summary>
        void OnDestroy()
        {
            if (singlepackageSceneClips == null)
            {
                return;
            }
            singlepackageSceneClips.Clear();
        }
    }
}
