/*
 * Wanguobuilding's scene model; its only override passes SetLosttransform straight to the base
 * behavior.
 */
using UnityEngine;
using DG.Tweening;

namespace Ralsario.Wanguobuilding
{
    public class WanguobuildingModel : SinglePackageSceneModelBase
    {
        #region public
        public override void SetLosttransform()
        {
            base.SetLosttransform();
        }

        #endregion
    }
}
