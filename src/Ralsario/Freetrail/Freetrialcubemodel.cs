/*
 * Cube model that OnLost places at local (100, 0, 0) with no rotation. Its colour changes with
 * speech results by substring, and the first match wins.
 */
using UnityEngine;

namespace Ralsario.Freetrail
{
    /// <summary>
    /// 立方体模型
    /// </summary>
    public class Freetrialcubemodel : FreetrialModelbase
    {
        public override void OnLost()
        {
            transform.localPosition = new Vector3(100, 0, 0);
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            transform.localScale = Vector3.one;
        }
        public override void Resttransform()
        {
        }

        public override void OnRecognitionend(string str)
        {
            base.OnRecognitionend(str);
            if (str.Contains("hong"))
            {
                // Writing to material gives this renderer its own material instance, so only this
                // cube changes colour.
                GetComponent<MeshRenderer>().material.color = Color.red;
            }
            else if (str.Contains("nan") || str.Contains("lan"))
            {
                GetComponent<MeshRenderer>().material.color = Color.blue;
            }
            else if (str.Contains("bian"))
            {
                GetComponent<MeshRenderer>().material.color = Color.yellow;
            }
        }
    }
}
