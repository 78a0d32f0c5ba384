/*
 * Frame container for the Wanguobuilding scene. Through read-only property overrides, it supplies
 * the base container with its texture path prefix, its asset-bundle name prefix and the shared
 * clips singleton.
 */
using UnityEngine;

namespace Ralsario.Wanguobuilding
{
    public class WanguobulidingContainer : SinglepackageContainerBase
    {
        protected override string prefix
        {
            get
            {
                return "wanguobuilding/texture/frame/wanguobuilding";
            }
        }

        protected override string uiabnameprefix
        {
            get
            {
                return "textureframewanguobuilding";
            }
        }

        protected override SinglePackageSceneClipsBase singlePackageSceneclip
        {
            get
            {
                return NoMonoSingleton<SinglePackageSceneClipsBase>.Instance;
            }
        }
    }
}
