// Stand-in for Behavior Designer (BehaviorDesigner.Runtime: Behavior, BehaviorTree): plain state, no
// tree runs; EnableBehavior and DisableBehavior only record whether it would be running.
namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : UnityEngine.MonoBehaviour
    {
        /// <summary>Stand-in only: whether the tree was last enabled.</summary>
        public bool running;

        public void EnableBehavior() { running = true; }
        public void DisableBehavior() { running = false; }
    }

    public class BehaviorTree : Behavior { }
}
