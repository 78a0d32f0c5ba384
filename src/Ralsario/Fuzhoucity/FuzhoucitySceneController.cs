/*
 * Sets up the single-package scene controller for this scene. After base.Awake, it points the
 * container, asset and asset-bundle folders at "fuzhoucity" and sets the model name prefix. It
 * also supplies the model component and the clip source.
 */
using UnityEngine;

namespace Ralsario.Fuzhoucity
{
    public class FuzhoucitySceneController : SinglePackageSceneControllerBase
    {
        public FuzhoucitySceneController() { }
        public override void Awake()
        {
            base.Awake();
            // These are set after base.Awake returns, so base.Awake itself sees the previous
            // values.
            containerfolder = "fuzhoucity";
            assetpathrootfolder = "fuzhoucity";
            abmodelrootfolder = "fuzhoucity";
            abmodelnameprefix = "prefabsmodelwanguobuilding";
        }

        protected override SinglePackageSceneModelBase currentmodelComponent
        {
            get
            {
                // Each read adds another FuzhoucitySceneModel to currentModel.
                return currentModel.AddComponent<FuzhoucitySceneModel>();
            }
        }

        protected override SinglePackageSceneClipsBase singlepackageSceneClips
        {
            get
            {
                return NoMonoSingleton<SinglePackageSceneClipsBase>.Instance;
            }
        }
    }
}
