/*
 * At start, loads a Vuforia dataset from streaming assets, then gives the target object passed to
 * the loader's callback a width of 2 and the default trackable event handler.
 */
using UnityEngine;
using Vuforia;

public class DynicMarkTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        string path = Application.streamingAssetsPath + "/Vuforia/wanguobuilding.xml";
        MonoSingleton<VuforiaDynamicDataSetLoader>.Instance.BeginLoad(path, (go) =>
         {

             go.GetComponent<ImageTargetBehaviour>().SetWidth(2f);
             go.AddComponent<DefaultTrackableEventHandler>();

         });
    }
}
