// Stand-in for the A* Pathfinding Project (Pathfinding): the path service, nodes, seekers and the path-following AI.
// There is no graph: every point is walkable, the nearest node to a point is that point, and a path from one
// point to another is the straight line between them, and a random or flee path is a straight line of its length
// in its direction; each is handed to the requester's callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    // Node positions are kept in integer millimetres, as the library does.
    public struct Int3
    {
        public const int Precision = 1000;

        public int x;
        public int y;
        public int z;

        public Int3(Vector3 position)
        {
            x = (int)Math.Round(position.x * Precision);
            y = (int)Math.Round(position.y * Precision);
            z = (int)Math.Round(position.z * Precision);
        }

        public static explicit operator Vector3(Int3 value)
        {
            return new Vector3(value.x / (float)Precision, value.y / (float)Precision, value.z / (float)Precision);
        }
    }

    public class GraphNode
    {
        public Int3 position;

        public GraphNode(Vector3 position)
        {
            this.position = new Int3(position);
        }
    }

    public struct NNInfo
    {
        public GraphNode node;

        public NNInfo(GraphNode node)
        {
            this.node = node;
        }
    }

    // What a nearest-node query may return; every point is a walkable node here, so no constraint narrows it.
    public class NNConstraint
    {
        public bool constrainWalkability = true;
        public bool walkable = true;
        public bool constrainDistance = true;

        public static NNConstraint Default
        {
            get { return new NNConstraint(); }
        }
    }

    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;
        public OnPathDelegate callback;
    }

    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            ABPath path = new ABPath();
            path.startPoint = start;
            path.endPoint = end;
            path.callback = callback;
            return path;
        }

        internal void Calculate()
        {
            vectorPath.Clear();
            vectorPath.Add(startPoint);
            vectorPath.Add(endPoint);
        }
    }

    // A path that wanders off from its start for about searchLength (in the library's cost units, a thousand a
    // world unit) plus up to spread more, in a random direction on the ground; aimStrength (0 to 1) bends that
    // direction towards aim.
    public class RandomPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public int searchLength;
        public int spread = 5000;
        public float aimStrength;
        public Vector3 aim;

        public static RandomPath Construct(Vector3 start, int length, OnPathDelegate callback = null)
        {
            RandomPath path = new RandomPath();
            path.Setup(start, length, callback);
            return path;
        }

        protected void Setup(Vector3 start, int length, OnPathDelegate callback)
        {
            startPoint = start;
            searchLength = length;
            this.callback = callback;
        }

        protected virtual Vector3 AimDirection()
        {
            Vector3 toAim = aim - startPoint;
            toAim.y = 0f;
            return toAim.normalized;
        }

        internal void Calculate()
        {
            float angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
            Vector3 direction = new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle));
            Vector3 aimDirection = AimDirection();
            if (aimDirection != Vector3.zero)
            {
                direction = Vector3.Lerp(direction, aimDirection, Mathf.Clamp01(aimStrength));
                if (direction == Vector3.zero)
                {
                    direction = aimDirection;
                }
                direction.Normalize();
            }
            float length = (searchLength + UnityEngine.Random.Range(0, Mathf.Max(spread, 0) + 1)) / (float)Int3.Precision;
            endPoint = startPoint + direction * length;
            vectorPath.Clear();
            vectorPath.Add(startPoint);
            vectorPath.Add(endPoint);
        }
    }

    // A random path that is drawn away from the point to avoid.
    public class FleePath : RandomPath
    {
        public Vector3 avoid;

        public static FleePath Construct(Vector3 start, Vector3 avoid, int searchLength, OnPathDelegate callback = null)
        {
            FleePath path = new FleePath();
            path.Setup(start, searchLength, callback);
            path.avoid = avoid;
            return path;
        }

        protected override Vector3 AimDirection()
        {
            Vector3 away = startPoint - avoid;
            away.y = 0f;
            return away.normalized;
        }
    }

    public class AstarPath : MonoBehaviour
    {
        private static AstarPath _active;

        public static AstarPath active
        {
            get
            {
                if (_active == null)
                {
                    _active = FindObjectOfType<AstarPath>();
                    if (_active == null)
                    {
                        _active = new GameObject("A*").AddComponent<AstarPath>();
                    }
                }
                return _active;
            }
        }

        public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
        {
            return new NNInfo(new GraphNode(position));
        }

        // The path is found at once and handed to its callback.
        public static void StartPath(Path path, bool pushToFront = false)
        {
            ABPath abPath = path as ABPath;
            RandomPath randomPath = path as RandomPath;
            if (abPath != null)
            {
                abPath.Calculate();
            }
            else if (randomPath != null)
            {
                randomPath.Calculate();
            }
            else
            {
                path.error = true;
            }
            if (path.callback != null)
            {
                path.callback(path);
            }
        }
    }

    public static class AstarData
    {
        public static AstarPath active
        {
            get { return AstarPath.active; }
        }
    }

    public class Seeker : MonoBehaviour
    {
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            ABPath path = ABPath.Construct(start, end, callback);
            AstarPath.StartPath(path);
            return path;
        }
    }
}
