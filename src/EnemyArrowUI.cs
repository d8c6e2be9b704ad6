/*
 * Points an off-screen indicator at whichever entry in units is closest to Eli, starting when
 * objectiveEnable reports completion. FixedUpdate watches the chosen target. Once it compares
 * equal to null, the search runs again, so the arrow moves to the nearest remaining unit, or to
 * finalPoint if no unit is found. SetDisable clears the indicator and blocks any later search.
 */
using System.Collections.Generic;
using Mivezo.Game.Controllers;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.UI.Game;
using UnityEngine;

public class EnemyArrowUI : MonoBehaviour
{
    private Transform eliTransform;
    [SerializeField] private ObjectiveTarget objectiveEnable;
    [SerializeField] private OffScreenTarget offScreenTarget;
    [SerializeField] private List<UnitController> units;
    [SerializeField] private Transform finalPoint;

    private UnitController currentTarget;

    private bool trigger;
    private bool disable;

    private void Start()
    {
        eliTransform = FindObjectOfType<EliController>().transform;
    }

    private void OnEnable()
    {
        objectiveEnable.OnObjectiveCompleteEvent += SetEnable;
    }

    private void OnDisable()
    {
        objectiveEnable.OnObjectiveCompleteEvent -= SetEnable;
    }

    private void FixedUpdate()
    {
        if (currentTarget == null && trigger)
        {
            trigger = false;
            SetEnable();
        }
    }

    private void SetDisable()
    {
        disable = true;
        offScreenTarget.SwitchTarget(null);
    }

    private void SetEnable()
    {
        if (disable)
            return;

        // Units 1000 or more away from Eli are never picked. The indicator is switched at each
        // closer unit found, so the last switch lands on the nearest.
        var minDist = 1000f;
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] != null && Vector3.Distance(eliTransform.position, units[i].transform.position) < minDist)
            {
                minDist = Vector3.Distance(eliTransform.position, units[i].transform.position);
                currentTarget = units[i];
                offScreenTarget.SwitchTarget(units[i].transform);
                trigger = true;
            }
        }
        if (currentTarget == null  && !disable && finalPoint != null)
        {
            offScreenTarget.SwitchTarget(finalPoint);
        }
    }
}
