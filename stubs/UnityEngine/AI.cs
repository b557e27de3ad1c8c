// Stand-in for the Unity engine's navigation (UnityEngine.AI.NavMeshAgent): no navmesh; the agent
// walks straight over the ground (x and z, its height kept) toward its destination at speed, and
// arrives within stoppingDistance, which clears the path. With updatePosition off only nextPosition
// moves; with updateRotation on the object turns to face its motion.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        public float radius = 0.5f;
        public bool isStopped;
        public bool updateRotation = true;
        public Vector3 velocity;

        bool updatePositionValue = true;
        bool pathSet;
        Vector3 destinationValue;
        Vector3 position;

        public bool updatePosition
        {
            get { return updatePositionValue; }
            set
            {
                // Turning it back on moves the object to where the agent is.
                if (value && !updatePositionValue) transform.position = position;
                updatePositionValue = value;
            }
        }

        public Vector3 nextPosition
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 destination
        {
            get { return pathSet ? destinationValue : position; }
            set { SetDestination(value); }
        }

        public Vector3 steeringTarget { get { return pathSet ? destinationValue : position; } }
        public float remainingDistance { get { return pathSet ? Flat(destinationValue - position).magnitude : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destinationValue = target;
            pathSet = true;
            return true;
        }

        public void ResetPath() { pathSet = false; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }

        public bool Warp(Vector3 newPosition)
        {
            position = newPosition;
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        protected internal override void OnAttached() { if (enabled) position = transform.position; }

        protected internal override void OnEnabledChanged()
        {
            // Off the navmesh the agent loses its path; back on, it starts where the object stands.
            if (enabled) position = transform.position;
            else ResetPath();
        }

        protected internal override void EngineUpdate()
        {
            if (!enabled) return;
            if (updatePositionValue) position = transform.position;
            velocity = Vector3.zero;
            if (!pathSet || isStopped) return;

            Vector3 toTarget = Flat(destinationValue - position);
            float distance = toTarget.magnitude;
            float step = speed * Time.deltaTime;
            if (distance > stoppingDistance && step > 0f)
            {
                Vector3 move = toTarget / distance * Mathf.Min(step, distance - stoppingDistance);
                position += move;
                if (Time.deltaTime > 0f) velocity = move / Time.deltaTime;
                if (updatePositionValue) transform.position = position;
                if (updateRotation) transform.rotation = Quaternion.LookRotation(move, Vector3.up);
                distance = Flat(destinationValue - position).magnitude;
            }
            if (distance <= stoppingDistance + 1e-4f) pathSet = false;
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }
    }
}
