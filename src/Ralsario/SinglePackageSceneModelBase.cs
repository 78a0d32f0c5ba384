/*
 * Keeps a model's local pose under its marker so the pose can be restored after the model has been
 * detached. When the marker is lost, the model is unparented and placed at a fixed world position
 * chosen from its name. The controller calls Keeptransform right after loading, SetLosttransform
 * on loss and SetFoundtransform when the same marker returns.
 */
using UnityEngine;
namespace Ralsario
{
    public class SinglePackageSceneModelBase : MonoBehaviour
    {
        struct Transformdata
        {
            public Vector3 pos;
            public Quaternion rot;
            public Vector3 scale;
        }
        /// <summary>
        /// Holds the local pose captured by Keeptransform; it stays at default values until that
        /// call.
        /// </summary>
        Transformdata currentModelOriginetransform = new Transformdata();

        public void Keeptransform()
        {
            currentModelOriginetransform.pos = transform.localPosition;
            currentModelOriginetransform.rot = transform.localRotation;
            currentModelOriginetransform.scale = transform.localScale;
        }

        /// <summary>
        /// SetParent keeps the world pose, but all three local values are overwritten right after
        /// it, so the result depends only on the stored pose.
        /// </summary>
        public void SetFoundtransform(Transform currentMark)
        {
            transform.SetParent(currentMark);
            transform.localPosition = currentModelOriginetransform.pos;
            transform.localRotation = currentModelOriginetransform.rot;
            transform.localScale = currentModelOriginetransform.scale;
        }

        public virtual void SetLosttransform()
        {
            if (transform.parent != null)
            {
                transform.parent = null;
            }
            // The name tests run in order and the first match wins; any other name goes to (100,
            // 0, 0).
            if (name.Contains("tianzhu"))
            {
                transform.position = new Vector3(103.5f, 0.6f, 1.95f);
            }
            else if (name.Contains("libaitang"))
            {
                transform.position = new Vector3(100.9f, -0.19f, 0.3f);
            }
            else
            {
                transform.position = new Vector3(100f, 0f, 0f);
            }
        }
    }

}
