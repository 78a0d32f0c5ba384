using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Concrete WordAbstractBehaviour subclass with no members of its own, usable as a component.
    /// </summary>
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
