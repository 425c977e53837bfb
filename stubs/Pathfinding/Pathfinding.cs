// Stand-in for the A* Pathfinding Project's Seeker and AIDestinationSetter. With no scene there is no graph, so a
// path is the straight line from the seeker to its destination setter's target, one point a unit.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class Seeker : MonoBehaviour
    {
        public Path GetCurrentPath()
        {
            Path path = new Path();
            Vector3 start = transform.position;
            Transform target = GetComponent<AIDestinationSetter>()?.target;
            if (target == null)
            {
                return path;
            }
            float length = Vector3.Distance(start, target.position);
            for (int i = 0; i <= (int)length; i++)
            {
                path.vectorPath.Add(Vector3.Lerp(start, target.position, length > 0 ? i / length : 1));
            }
            path.vectorPath.Add(target.position);
            return path;
        }
    }
}
