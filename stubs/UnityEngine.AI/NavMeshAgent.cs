// Stand-in for UnityEngine.AI.NavMeshAgent: no navmesh; each frame it moves its transform straight toward the destination at its speed, stopping at stoppingDistance.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
    }

    // Every path is found at once and complete (a straight line). In its Update the agent moves
    // speed * deltaTime toward the destination and turns to face where it goes (when
    // updateRotation), until it is within stoppingDistance; remainingDistance is the straight
    // distance left. Disabling the agent drops its path, as in Unity.
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        public float radius = 0.5f;

        public float stoppingDistance;

        public bool updatePosition = true;

        public bool updateRotation = true;

        private Vector3 m_Destination;

        private bool m_HasPath;

        public bool pathPending
        {
            get { return false; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        // Only an enabled agent on an active object takes a destination.
        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        private void OnDisable()
        {
            ResetPath();
        }

        private void Update()
        {
            if (!m_HasPath || !updatePosition)
            {
                return;
            }
            Transform t = transform;
            Vector3 to = m_Destination - t.position;
            float distance = to.magnitude;
            float step = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            if (step <= 0f || distance < 1e-6f)
            {
                return;
            }
            Vector3 dir = to / distance;
            t.position = t.position + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                t.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
