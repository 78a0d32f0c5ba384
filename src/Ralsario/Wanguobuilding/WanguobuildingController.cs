/*
 * Configures the shared single-package scene controller for the Wanguobuilding scene. Awake sets
 * the folder names and asset-bundle prefix after base.Awake has run, and the overridden properties
 * supply the building's model component, clip provider and UI mediator.
 */
using UnityEngine;

namespace Ralsario.Wanguobuilding
{
    public class WanguobuildingController : SinglePackageSceneControllerBase
    {
        public override void Awake()
        {
            base.Awake();

            containerfolder = "wanguobuilding";
            assetpathrootfolder = "wanguobuilding";
            abmodelrootfolder = "wanguobuilding";

            abmodelnameprefix = "prefabsmodelwanguobuilding";
        }

        protected override SinglePackageSceneModelBase currentmodelComponent
        {
            get
            {
                if (_currentmodelComponent == null)
                {
                    // On first access, adds the model component to the current model and caches
                    // it; later calls return the cached component even if currentModel has
                    // changed.
                    _currentmodelComponent = currentModel.AddComponent<WanguobuildingModel>();
                }
                return _currentmodelComponent;
            }
        }

        protected override SinglePackageSceneClipsBase singlepackageSceneClips
        {
            get
            {
                return NoMonoSingleton<SinglePackageSceneClipsBase>.Instance;
            }
        }

        protected override SinglePackageUIMediatorBase sceneUIMediator
        {
            get
            {
                if (_sceneUIMediator == null)
                {
                    // Built lazily on first access around the scene UI, then reused.
                    _sceneUIMediator = new WanguobuildingUIMediator("WanguobuildingUIMediator", sceneUI);
                }
                return _sceneUIMediator;
            }
        }
    }
}
