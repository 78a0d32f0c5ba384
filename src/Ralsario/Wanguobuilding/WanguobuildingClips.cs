/*
 * Gives the Wanguobuilding scene's frame and introduction audio their asset paths, setting each
 * path before the base initializer runs so the base sees it.
 */
using UnityEngine;

namespace Ralsario.Wanguobuilding
{
    public class WanguobuildingClips : SinglePackageSceneClipsBase
    {
        public override void Initcontainerclip()
        {
            containermp3path = "wanguobuilding\\clips\\wanguobuilding\\frame\\clipswanguobuildingframe";
            base.Initcontainerclip();
        }

        public override void Initintroclip()
        {
            intromp3path = "wanguobuilding\\clips\\wanguobuilding\\introduce\\clipswanguobuildingintroduce";
            base.Initintroclip();
        }
    }
}
