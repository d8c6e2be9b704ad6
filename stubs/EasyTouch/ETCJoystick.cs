// Stand-in for EasyTouch Controls: the on-screen joystick. Nothing is touched; a stick moves when the host or
// a test invokes its events.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent();
}
