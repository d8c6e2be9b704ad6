/*
 * Holds an inspector-assigned resume button reference for tutorial pause.
 */
using UnityEngine;

namespace Mivezo.UI.Game
{
    public class TutorialPausePanel : MonoBehaviour
    {
        [SerializeField]
        private tk2dButton resumeBtn;
    }
}
