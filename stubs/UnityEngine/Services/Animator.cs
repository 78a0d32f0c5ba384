// Stand-in for the Unity engine's Animator (UnityEngine), for running the scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public float length;

        public bool IsName(string name) { return this.name == name; }
    }

    /// <summary>One layer, one current state whose time advances with game time; the host adds the controller's trigger transitions.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        string state = "";
        float stateTime, stateLength = 1f;
        readonly Dictionary<string, KeyValuePair<string, float>> transitions = new Dictionary<string, KeyValuePair<string, float>>();

        /// <summary>Host: the controller's transition on a trigger to a state lasting length seconds.</summary>
        public void AddTransition(string trigger, string toState, float length)
        {
            transitions[trigger] = new KeyValuePair<string, float>(toState, length);
        }

        public void SetTrigger(string name)
        {
            KeyValuePair<string, float> to;
            if (!transitions.TryGetValue(name, out to)) return;
            state = to.Key;
            stateLength = to.Value;
            stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = state, length = stateLength, normalizedTime = stateTime / stateLength };
        }

        /// <summary>Once a frame (from Input.NextFrame): state time moves on, then OnAnimatorMove goes to the object's scripts.</summary>
        internal static void UpdateAll()
        {
            foreach (Animator a in Object.FindObjectsOfType<Animator>())
            {
                if (!a.isActiveAndEnabled) continue;
                a.stateTime += Time.deltaTime * a.speed;
                Camera.Send(a.gameObject, "OnAnimatorMove");
            }
        }
    }
}
