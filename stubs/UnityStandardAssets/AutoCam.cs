// Stand-in for Unity's Standard Assets: the camera rig that follows its target. Nothing is rendered, so a
// manual update moves no camera.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public void ManualUpdate()
        {
        }
    }
}
