// Stand-in for the A* Pathfinding Project's AIPath: asks its Seeker for a path to its target every repathRate
// seconds and moves its transform along the path at its speed, turning towards where it goes.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    [RequireComponent(typeof(Seeker))]
    public class AIPath : MonoBehaviour
    {
        public float repathRate = 0.5f;
        public Transform target;
        public bool canSearch = true;
        public bool canMove = true;
        public float speed = 3f;
        public float turningSpeed = 5f;
        public float pickNextWaypointDist = 2f;
        public float endReachedDistance = 0.2f;

        protected Seeker seeker;
        protected Transform tr;
        protected Path path;
        protected int currentWaypointIndex;
        protected bool targetReached;
        private float _lastRepath = -9999f;

        public bool TargetReached
        {
            get { return targetReached; }
        }

        protected virtual void Awake()
        {
            tr = transform;
            seeker = GetComponent<Seeker>();
            if (seeker == null)
            {
                seeker = gameObject.AddComponent<Seeker>();
            }
        }

        public virtual void SearchPath()
        {
            if (target == null)
            {
                return;
            }
            _lastRepath = Time.time;
            // This stub's Seeker computes the path and calls OnPathComplete before StartPath
            // returns, whereas the library's Seeker hands the finished path back later.
            seeker.StartPath(tr.position, target.position, OnPathComplete);
        }

        public virtual void OnPathComplete(Path p)
        {
            if (p.error)
            {
                return;
            }
            path = p;
            currentWaypointIndex = 0;
            targetReached = false;
        }

        protected virtual void Update()
        {
            if (canSearch && target != null && Time.time - _lastRepath >= repathRate)
            {
                SearchPath();
            }
            if (!canMove)
            {
                return;
            }
            Vector3 velocity = CalculateVelocity(tr.position);
            if (velocity != Vector3.zero)
            {
                RotateTowards(velocity);
            }
            tr.position += velocity * Time.deltaTime;
        }

        // The velocity towards the next waypoint; zero once the end of the path is within endReachedDistance.
        protected Vector3 CalculateVelocity(Vector3 currentPosition)
        {
            if (path == null || path.vectorPath.Count == 0 || targetReached)
            {
                return Vector3.zero;
            }
            List<Vector3> points = path.vectorPath;
            while (currentWaypointIndex < points.Count - 1 &&
                   (points[currentWaypointIndex] - currentPosition).sqrMagnitude < pickNextWaypointDist * pickNextWaypointDist)
            {
                currentWaypointIndex++;
            }
            Vector3 end = points[points.Count - 1];
            Vector3 toEnd = end - currentPosition;
            toEnd.y = 0;
            if (toEnd.magnitude <= endReachedDistance)
            {
                targetReached = true;
                return Vector3.zero;
            }
            Vector3 dir = points[currentWaypointIndex] - currentPosition;
            dir.y = 0;
            float step = speed * Time.deltaTime;
            if (step <= 0f || dir.sqrMagnitude < 0.000001f)
            {
                return Vector3.zero;
            }
            // The last step stops on the end point instead of passing it.
            float move = Mathf.Min(speed, dir.magnitude / Time.deltaTime);
            return dir.normalized * move;
        }

        protected virtual void RotateTowards(Vector3 dir)
        {
            dir.y = 0;
            if (dir == Vector3.zero)
            {
                return;
            }
            Quaternion look = Quaternion.LookRotation(dir);
            tr.rotation = Quaternion.Slerp(tr.rotation, look, Mathf.Clamp01(turningSpeed * Time.deltaTime));
        }
    }
}
