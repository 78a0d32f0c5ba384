/*
 * Elephant model that switches StateMgr states from speech results and hits. The state types come
 * from the slot 1 and slot 3 components in its own hierarchy, which the controller registered.
 */
using UnityEngine;

namespace Ralsario.Freetrail
{
    /// <summary>
    /// 大象模型
    /// </summary>
    public class Freetrialelephantmodel : FreetrialModelbase
    {

        int randomNum;

        public override void OnLost()
        {
            transform.localPosition = new Vector3(100, 0, 1);
            transform.localRotation = Quaternion.Euler(new Vector3(0, -150, 0));
            transform.localScale = Vector3.one;
        }

        public override void Resttransform()
        {

        }
        public override void OnRecognitionend(string str)
        {
            base.OnRecognitionend(str);
            if (str.Contains("zuo") || str.Contains("tang"))
            {
                // ChangeState receives the Type of the slot 3 state found under this model; the
                // branch below passes the slot 1 state.
                MonoSingleton<StateMgr>.Instance.ChangeState(GetComponentInChildren<FreetrialmodelState3>().GetType());
            }
            else if (str.Contains("chi") || str.Contains("ci"))
            {
                MonoSingleton<StateMgr>.Instance.ChangeState(GetComponentInChildren<FreetrialmodelState1>().GetType());
            }
        }
        public override float GetlostcameraDistance()
        {
            return base.GetlostcameraDistance();
        }
        public override void OnHit()
        {
            // Cycles from 0 up to the registered state count minus one. With three states, hits
            // give 1, 2, 0, 1, which means slot 1, then slot 3, then no change.
            randomNum = (randomNum + 1) % MonoSingleton<StateMgr>.Instance.GetStatusCount();
            if (randomNum == 1)
            {
                MonoSingleton<StateMgr>.Instance.ChangeState(GetComponentInChildren<FreetrialmodelState1>().GetType());
            }
            else if (randomNum == 2)
            {
                MonoSingleton<StateMgr>.Instance.ChangeState(GetComponentInChildren<FreetrialmodelState3>().GetType());
            }
        }
    }
}
