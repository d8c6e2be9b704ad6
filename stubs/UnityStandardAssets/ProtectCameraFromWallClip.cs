// Stand-in for Unity's Standard Assets: the camera rig's guard that pulls the camera in front of walls.
// Nothing is rendered and a ray hits nothing, so it never moves the camera; it can be switched on and off.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class ProtectCameraFromWallClip : MonoBehaviour
    {
    }
}
