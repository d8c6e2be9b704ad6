using UnityEngine;

/// <summary>
/// Moves its object along a smooth curve through its points, at speed units a second, turning
/// it from each point's rotation to the next; it stops at the last point.
/// </summary>
public class SplineAnimator : MonoBehaviour
{
    [SerializeField]
    private Transform[] _points = new Transform[0];

    public float speed;

    private int _segment;
    private float _t;

    private void Update()
    {
        if (_points.Length < 2 || _segment >= _points.Length - 1)
        {
            return;
        }

        float length = Vector3.Distance(_points[_segment].position, _points[_segment + 1].position);
        _t += length > 0f ? speed * Time.deltaTime / length : 1f;
        while (_t >= 1f && _segment < _points.Length - 1)
        {
            _t -= 1f;
            _segment++;
        }
        if (_segment >= _points.Length - 1)
        {
            transform.position = _points[_points.Length - 1].position;
            transform.rotation = _points[_points.Length - 1].rotation;
            return;
        }

        transform.position = CatmullRom(Point(_segment - 1), Point(_segment), Point(_segment + 1), Point(_segment + 2), _t);
        transform.rotation = Quaternion.Slerp(_points[_segment].rotation, _points[_segment + 1].rotation, _t);
    }

    // The ends repeat their own point, so the curve starts and ends on them.
    private Vector3 Point(int index)
    {
        return _points[Mathf.Clamp(index, 0, _points.Length - 1)].position;
    }

    private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }
}
