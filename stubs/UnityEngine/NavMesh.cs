// Stand-in for UnityEngine.NavMeshAgent, plainly: not Unity's code and no navigation mesh. A path is
// the straight line from the agent to its destination; the agent moves nothing (the game moves
// its ships itself).
namespace UnityEngine
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        HighQualityObstacleAvoidance = 4
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];
        public Vector3[] corners { get { return m_corners; } }
    }

    public class NavMeshAgent : Behaviour
    {
        bool m_hasPath;
        Vector3 m_destination;

        public float speed = 3.5f;
        public float acceleration = 8;
        public float angularSpeed = 120;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float height = 2;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public int avoidancePriority = 50;
        public bool autoRepath = true;
        public int walkableMask = -1;

        /// <summary>
        /// Always returns true and only stores the target; Unity's SetDestination returns false
        /// when the path request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            return true;
        }

        public void Stop() { m_hasPath = false; }

        public Vector3 destination
        {
            get { return m_hasPath ? m_destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool hasPath { get { return m_hasPath; } }
        /// <summary>
        /// Always false; in Unity it is true while a requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public Vector3 pathEndPosition { get { return destination; } }

        public float remainingDistance
        {
            get { return m_hasPath ? (m_destination - transform.position).magnitude : 0; }
        }

        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (m_hasPath) p.m_corners = new[] { transform.position, m_destination };
                return p;
            }
        }
    }
}
