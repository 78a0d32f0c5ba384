/*
 * Scene model component whose lost-transform step only defers to the base class.
 */
using UnityEngine;
namespace Ralsario.Fuzhoucity
{
    public class FuzhoucitySceneModel : SinglePackageSceneModelBase
    {
        public FuzhoucitySceneModel() { }
        public override void SetLosttransform()
        {
            base.SetLosttransform();
        }
    }
}
