// Stand-in for Behavior Designer: the behaviour manager object; no behaviour trees run here.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        private void Awake()
        {
            instance = this;
        }
    }

    public class Behavior : MonoBehaviour
    {
        public static BehaviorManager CreateBehaviorManager()
        {
            if (BehaviorManager.instance == null)
            {
                new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            }
            return BehaviorManager.instance;
        }
    }
}
