// Stand-in for the Unity engine API (not Unity itself): NavMeshAgent, which walks straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 target;

        public bool isStopped;
        public float stoppingDistance;
        public float speed = 3.5f;

        public bool hasPath { get; private set; }

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        // The straight distance to the destination (0 without a path).
        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
        }

        // Each frame, after the Updates: speed * deltaTime straight toward the destination, never past it,
        // and no move once within stoppingDistance.
        internal void Move(float deltaTime)
        {
            if (!hasPath || isStopped)
            {
                return;
            }
            float left = remainingDistance;
            if (left <= stoppingDistance)
            {
                return;
            }
            float step = speed * deltaTime;
            if (step >= left)
            {
                transform.position = target;
            }
            else
            {
                transform.position += (target - transform.position).normalized * step;
            }
        }
    }
}
