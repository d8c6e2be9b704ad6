// Stand-in for the A* Pathfinding Project (Pathfinding): the path service, nodes, seekers and the path-following AI.
// There is no graph: every point is walkable, the nearest node to a point is that point, and a path from one
// point to another is the straight line between them, handed to the requester's callback.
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

    public class NNConstraint
    {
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
            if (abPath != null)
            {
                abPath.Calculate();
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
