/*
 * Concrete VuMarkAbstractBehaviour subclass with no members of its own, usable as a component.
 */
using UnityEngine;

namespace Vuforia
{
    public class VuMarkBehaviour : VuMarkAbstractBehaviour
    {
    }
}
