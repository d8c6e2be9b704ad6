// Stand-in for EasyTouch Controls: the on-screen button. Nothing is touched; it is pressed when the host or a
// test invokes its events.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    public UnityEvent onDown = new UnityEvent();
}
