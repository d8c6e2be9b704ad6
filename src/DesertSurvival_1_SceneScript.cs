/*
 * Waits for the SurvivalWaveController to report a finished wave. When that wave equals
 * waveFinish, it activates the non-null objects in enableObject and deactivates the non-null
 * objects in disableObject. The handler is only subscribed while this component is enabled.
 */
using UnityEngine;
using Mivezo.Game.Wave;
using Mivezo.Objects.Connections;

public class DesertSurvival_1_SceneScript : MonoBehaviour
{
    [SerializeField]
    private SurvivalWaveController survivalWaveController;

    public int waveFinish;

    public GameObject[] enableObject;
    public GameObject[] disableObject;

    private void OnEnable()
    {
        survivalWaveController.OnWaveFinishedEvent += OnWaveFinishedEvent;
    }


    private void OnDisable()
    {
        survivalWaveController.OnWaveFinishedEvent -= OnWaveFinishedEvent;
    }

    private void OnWaveFinishedEvent(int wave)
    {
        // The match must be exact, so with waveFinish 5, finishing wave 4 or wave 6 changes
        // nothing.
        if (wave == waveFinish)
        {
            for (int i = 0; i < enableObject.Length; i++)
            {
                if (enableObject[i] != null)
                {
                    enableObject[i].SetActive(true);
                }
            }
            for (int i = 0; i < disableObject.Length; i++)
            {
                if (disableObject[i] != null)
                {
                    disableObject[i].SetActive(false);
                }
            }
        }
    }
}
