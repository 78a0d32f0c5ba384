/*
 * Spawns a copy of the prefab where the pointer clicks this object, placing it fifteen world units
 * in front of the main camera along the click's screen ray.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AlphaClickTest : MonoBehaviour, IPointerClickHandler
{

    public GameObject prefab;
    public void OnPointerClick(PointerEventData eventData)
    {

        Vector3 screenPos = Input.mousePosition;
        screenPos.z = 15;   //但点击处不是UI物体时，z值为摄像机到该点的距离
        Vector3 pos = Camera.main.ScreenToWorldPoint(screenPos);
        GameObject newObj = GameObject.Instantiate(prefab);
        newObj.transform.position = pos;


    }
}
