/*
 * Clickable building piece. A hit moves the Teldavex controller into the single-building stage and
 * focuses the controller on this piece by its object name. PlayAudio and StopAudio act on this
 * object's AudioSource.
 */
using UnityEngine;

/// <summary>
/// 古岭建筑的一栋：点中后进入单栋建筑阶段；解说用同一物体上的AudioSource
/// </summary>
public class GulingbuildingHit : TeldavexSceneHitbase
{
    public override void OnHit()
    {
        base.OnHit();
        // 先切换阶段(消息会把镜头距离还原为3)，再把镜头移到这栋建筑上
        controller.SetbuildStage(TeldavexController.BuildStage.Single);
        controller.OnHitbuilding(name);
    }

    public void PlayAudio()
    {
        AudioSource audio = GetComponent<AudioSource>();
        if (audio != null)
        {
            audio.Play();
        }
    }

    public void StopAudio()
    {
        AudioSource audio = GetComponent<AudioSource>();
        if (audio != null)
        {
            audio.Stop();
        }
    }
}
