/*
 * Tracks targets in two stages. The trigger adds colliders on target layers to Items and raises
 * its events after the lists are refreshed. UpdateTargets rebuilds VisibleItems from Items,
 * keeping the active ones within radius and angle, sorted nearest first, and it caches the nearest
 * one's HitMarker. GetEnemy and CurrentVisibleMarkers refresh before they answer. Items and
 * VisibleItems return the live lists as last computed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mivezo.Game.Units.AreaTrigger
{
    /// <summary>
    /// What a unit sees: the units of its target layers that enter its view trigger (Items), and of
    /// those, the ones within its view angle and radius from its base transform (VisibleItems).
    /// </summary>
    public class ViewAreaTrigger : MonoBehaviour
    {
        /// <summary>
        /// These names become a mask on every IsTarget call, and an empty array gives mask 0, so
        /// nothing is a target.
        /// </summary>
        [SerializeField]
        private string[] _targetLayers = new string[0];
        [SerializeField]
        private float _radius = 10f;
        /// <summary>
        /// This is the full width of the view cone in degrees: 90 means 45 either side of forward,
        /// and 360 or more skips the angle test.
        /// </summary>
        [SerializeField]
        private float _angle = 360f;

        private readonly List<Transform> _items = new List<Transform>();
        private readonly List<Transform> _visibleItems = new List<Transform>();
        private Transform _baseTransform;
        /// <summary>
        /// Colliders on this layer are ignored, except when it is 0, the field's default.
        /// </summary>
        private int _baseLayer;
        private HitMarker _currentVisibleMarkers;

        public event Action<Transform> OnTriggerEnterEvent;
        public event Action<Transform> OnTriggerExitEvent;

        public List<Transform> Items
        {
            get { return _items; }
        }

        public List<Transform> VisibleItems
        {
            get { return _visibleItems; }
        }

        /// <summary>
        /// The hit markers of the nearest visible item, or null when none is visible.
        /// </summary>
        public HitMarker CurrentVisibleMarkers
        {
            get
            {
                UpdateTargets();
                return _currentVisibleMarkers;
            }
        }

        public void SetBaseTransform(Transform baseTransform)
        {
            _baseTransform = baseTransform;
        }

        public void SetBaseLayer(int layer)
        {
            _baseLayer = layer;
        }

        public void SetAngle(float angle)
        {
            _angle = angle;
        }

        public void SetRadius(float radius)
        {
            _radius = radius;
        }

        public int GetLayerMask()
        {
            return LayerMask.GetMask(_targetLayers);
        }

        public void SetTargetLayers(params string[] layerNames)
        {
            _targetLayers = layerNames;
        }

        /// <summary>
        /// The nearest visible item, or null.
        /// </summary>
        public Transform GetEnemy()
        {
            UpdateTargets();
            return _visibleItems.Count > 0 ? _visibleItems[0] : null;
        }

        // Sorts the seen items into the visible ones, nearest first.
        public void UpdateTargets()
        {
            // Destroyed objects compare equal to null under Unity's equality and are dropped here.
            _items.RemoveAll(t => t == null);
            Transform origin = _baseTransform != null ? _baseTransform : transform;
            _visibleItems.Clear();
            foreach (Transform item in _items)
            {
                // Inactive objects stay in Items but are left out of VisibleItems until they are
                // active again.
                if (item.gameObject.activeInHierarchy && IsInView(origin, item))
                {
                    _visibleItems.Add(item);
                }
            }
            // Comparing squared distances gives the same order as distances without taking square
            // roots.
            _visibleItems.Sort((a, b) => (a.position - origin.position).sqrMagnitude.CompareTo((b.position - origin.position).sqrMagnitude));
            _currentVisibleMarkers = null;
            if (_visibleItems.Count > 0)
            {
                _currentVisibleMarkers = _visibleItems[0].GetComponent<HitMarker>();
            }
        }

        private bool IsInView(Transform origin, Transform item)
        {
            Vector3 toItem = item.position - origin.position;
            // The radius uses full 3D distance, while the angle ignores height: an item 3 up and 4
            // ahead is 5 away and lies dead ahead.
            if (toItem.magnitude > _radius)
            {
                return false;
            }
            toItem.y = 0;
            // An item straight above or below the origin has no flat direction and counts as in
            // view. With angle 120, an item 70 degrees off forward is outside the 60-degree
            // half-angle.
            return _angle >= 360f || toItem == Vector3.zero || Vector3.Angle(origin.forward, toItem) <= _angle / 2f;
        }

        private bool IsTarget(Collider other)
        {
            int layer = other.gameObject.layer;
            if (layer == _baseLayer && _baseLayer != 0)
            {
                return false;
            }
            // The layer's bit is tested in the mask; layer 9 checks bit 1 << 9.
            return (GetLayerMask() & (1 << layer)) != 0;
        }

        private void OnTriggerEnter(Collider other)
        {
            // A transform already held is not added again and raises no second event.
            if (!IsTarget(other) || _items.Contains(other.transform))
            {
                return;
            }
            _items.Add(other.transform);
            UpdateTargets();
            if (OnTriggerEnterEvent != null)
            {
                OnTriggerEnterEvent(other.transform);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Remove returns false for transforms never added, so non-targets raise no exit event.
            if (!_items.Remove(other.transform))
            {
                return;
            }
            UpdateTargets();
            if (OnTriggerExitEvent != null)
            {
                OnTriggerExitEvent(other.transform);
            }
        }
    }
}
