using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Concrete WebCamAbstractBehaviour subclass with no members of its own, usable as a component.
    /// </summary>
    public class WebCamBehaviour : WebCamAbstractBehaviour
    {
    }
}
