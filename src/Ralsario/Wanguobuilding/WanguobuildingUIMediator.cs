/*
 * UI mediator for the Wanguobuilding scene. After the base constructor runs, it sets the asset
 * root, the relative folders for introduction content and corner-ring textures, and their
 * asset-bundle name prefixes.
 */
using UnityEngine;

namespace Ralsario.Wanguobuilding
{
    public class WanguobuildingUIMediator : SinglePackageUIMediatorBase
    {
        public WanguobuildingUIMediator(string mediatorname, SinglePackageUIBase ui)
            : base(mediatorname, ui)
        {
            assetrootpath = "wanguobuilding";
            introduceassetrelativepath = "texture/buildingintroduce/wanguobuilding/content";
            ringassetrelativepath = "texture/buildingintroduce/wanguobuilding/top left corner ring";

            introduceuiabnameprefix = "uiwanguobuildingintroduce";
            ringuiabnameprefix = "uiwanguobuildingintroducering";
        }
    }
}
