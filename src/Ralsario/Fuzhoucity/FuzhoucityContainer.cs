/*
 * Supplies SinglepackageContainerBase with its settings. It gives the SinglePackageSceneClipsBase
 * singleton as the scene clip source and two fixed strings as the UI asset name prefix and the
 * path prefix.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Ralsario.Fuzhoucity
{
    public class FuzhoucityContainer : SinglepackageContainerBase
    {
        protected override SinglePackageSceneClipsBase singlePackageSceneclip
        {
            get
            {
                // The singleton is looked up by the base type SinglePackageSceneClipsBase.
                return NoMonoSingleton<SinglePackageSceneClipsBase>.Instance;
            }
        }

        protected override string uiabnameprefix
        {
            get
            {
                return "textureframewanguobuilding";
            }
        }

        protected override string prefix
        {
            get
            {
                return "fuzhoucity/texture/frame/fuzhoucity";
            }
        }

    }
}
