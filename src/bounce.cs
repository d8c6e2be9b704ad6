/*
 * Moves the object in level straight hops, each toward the next hit on the Border layers, and
 * reflects its heading after every hit. Once the bounce count runs out or no border lies within
 * 100 units, it spawns FX if one is set and deactivates itself.
 */
using UnityEngine;

public class bounce : MonoBehaviour {
    public LayerMask Border;
    public GameObject FX;
    Transform _transform;
    RaycastHit hit;
    Vector3 startPos;
    Vector3 newPoint;
    Vector3 _ray;

    public float speed = 6.0f;
    public byte MaxBounceSize = 25;

    // Use this for initialization
    void Start () {
        _transform = transform;
        startPos = _transform.position + Vector3.up;
        newPoint = startPos;
        // Only the random yaw varies between shots; the direction stays level.
        _ray = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f) * Vector3.forward;
    }
	
	// Update is called once per frame
	void LateUpdate () {
        // startPos is exactly one unit above the spawn, inside the 1.1 threshold, so the first
        // frame casts the first ray at once. Each hop ends 1.1 units short of its hit point.
        if (Vector3.Distance(_transform.position, newPoint) > 1.1f)
        {
            _transform.position = Vector3.MoveTowards(_transform.position, newPoint, Time.smoothDeltaTime * speed);
        }else
        {
            NextPoint();
            MaxBounceSize--;
        }

    }

    void NextPoint()
    {
        if (MaxBounceSize <= 0)
        {
            if (FX)
            {
                Instantiate(FX, _transform.position, Quaternion.identity);
            }
            _transform.gameObject.SetActive(false);
            return;
        }

        if (Physics.Raycast(_transform.position, _ray, out hit, 100, Border))
        {
            _transform.LookAt(hit.point);
            newPoint = hit.point;

            _ray = Vector3.Reflect(_ray, hit.normal);
            _ray.y = 0;
        }
        else
        {
            if (FX)
            {
                Instantiate(FX, _transform.position, Quaternion.identity);
            }
            _transform.gameObject.SetActive(false);
        }
    }
}
