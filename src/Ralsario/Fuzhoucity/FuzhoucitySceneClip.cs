/*
 * Sets the intro and container audio paths before calling the base initializers, so those run with
 * these paths; the paths are backslash-separated verbatim strings.
 */
using UnityEngine;

namespace Ralsario.Fuzhoucity
{
    public class FuzhoucitySceneClip : SinglePackageSceneClipsBase
    {
        public override void Initintroclip()
        {
            intromp3path = @"fuzhoucity\clips\fuzhoucity\introduce\clipswanguobuildingintroduce";
            base.Initintroclip();
        }

        public override void Initcontainerclip()
        {
            containermp3path = @"fuzhoucity\clips\fuzhoucity\frame\clipswanguobuildingframe";
            base.Initcontainerclip();
        }
    }
}
