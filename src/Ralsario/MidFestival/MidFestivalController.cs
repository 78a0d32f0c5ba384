/*
 * Picks one of two password model controllers from the serialized type and starts it, then
 * registers itself with the scene's trackable so card visibility changes reach that controller as
 * OnFound or OnLost. Providebmob lazily supplies one BmobUnity component on this object.
 */
using UnityEngine;

using Vuforia;

using cn.bmob.api;

namespace Ralsario.MidFestival
{
    /// <summary>
    /// The mid-festival scene's controller: starts the create or input controller the scene names,
    /// hands it the card's found and lost, and provides the Bmob component.
    /// </summary>
    public  class MidFestivalController : MonoSingleton<MidFestivalController>, ITrackableEventHandler
    {
        public   enum  MidFestivalType
        {
            Createpwd = 0,
            Inputpwd,
        }

        /// <summary>
        /// Set in the scene; any value other than Createpwd routes everything to the input
        /// controller.
        /// </summary>
        [SerializeField]
        private  MidFestivalType  type = MidFestivalType.Createpwd;

        private  BmobUnity  bmob;

        void Start()
        {
            if (type == MidFestivalType.Createpwd)
            {
                // Init runs before the trackable handler is registered, so the chosen controller
                // is set up before this handler forwards any found or lost to it.
                MonoSingleton<MidFestivalcreatepwdmodelController>.Instance.Init();
            }
            else
            {
                MonoSingleton<MidFestivalinputpwdmodelController>.Instance.Init();
            }

            // 识别卡
            GameObject.FindObjectOfType<TrackableBehaviour>().RegisterTrackableEventHandler(this);
        }

        /// <summary>
        /// Found when the card comes into view, lost when a seen card goes out of it.
        /// </summary>
        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            // Only a crossing between seen and unseen passes: DETECTED to TRACKED is ignored,
            // while TRACKED to any status outside the three seen ones calls OnLost.
            if (Beseen(newStatus) == Beseen(previousStatus))
            {
                return;
            }

            if (type == MidFestivalType.Createpwd)
            {
                if (Beseen(newStatus)) MonoSingleton<MidFestivalcreatepwdmodelController>.Instance.OnFound();
                else MonoSingleton<MidFestivalcreatepwdmodelController>.Instance.OnLost();
            }
            else
            {
                if (Beseen(newStatus)) MonoSingleton<MidFestivalinputpwdmodelController>.Instance.OnFound();
                else MonoSingleton<MidFestivalinputpwdmodelController>.Instance.OnLost();
            }
        }

        static bool Beseen(TrackableBehaviour.Status status)
        {
            // EXTENDED_TRACKED counts as seen, so extended tracking does not trigger OnLost.
            return status == TrackableBehaviour.Status.DETECTED || status == TrackableBehaviour.Status.TRACKED || status == TrackableBehaviour.Status.EXTENDED_TRACKED;
        }

        public BmobUnity Providebmob()
        {
            // Cached after the first call; an existing component is reused before one is added, so
            // every call returns the same instance.
            if (bmob == null)
            {
                bmob = gameObject.GetComponent<BmobUnity>();
                if (bmob == null)
                {
                    bmob = gameObject.AddComponent<BmobUnity>();
                }
            }
            return bmob;
        }
    }
}
