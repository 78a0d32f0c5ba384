/*
 * Wanguobuilding UI component whose Start only runs the base Start.
 */
using UnityEngine;

namespace Ralsario.Wanguobuilding
{
    public class WanguobuildingUI : SinglePackageUIBase
    {
        public override void Start()
        {
            base.Start();
        }
    }
}
