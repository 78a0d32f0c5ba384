/*
 * Runs once the intro video for a marker has ended. It instantiates the marker's building prefab
 * under the marker object through ModelManager and stores it in the controller's current info. It
 * then registers the TeldavexBuidling inside it for controller messages, plays its animation and
 * switches to the all-buildings stage.
 */
using UnityEngine;

/// <summary>
/// 挂在介绍视频上：视频播完后在marker上创建建筑
/// </summary>
public class GulingvideoContainer : MonoBehaviour
{
    public void OnRecived(TeldavexController controller, string markname)
    {
        string buildingname = markname + "building";
        // GameObject.Find only finds an active object whose name matches the marker exactly, such
        // as 'guling'.
        Transform mark = GameObject.Find(markname).transform;
        MonoSingleton<ModelManager>.Instance.Addresource("prefabs/Model/teldavex/buildings/" + buildingname, mark);
        // The resource is fetched by name without its path, so 'guling' gives 'gulingbuilding'.
        GameObject building = MonoSingleton<ModelManager>.Instance.Getresource(buildingname).gameObject;
        controller.curInfo.building = building;

        TeldavexBuidling realbuilding = building.GetComponentInChildren<TeldavexBuidling>();
        // 记下在marker上的位置，再次识别到时还原
        realbuilding.KeptOriginepos(building.transform);
        controller.AddMsggo(realbuilding);
        realbuilding.PlayAnima();
        controller.SetbuildStage(TeldavexController.BuildStage.All);
    }
}
