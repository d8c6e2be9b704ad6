/*
 * Activates or deactivates a set of target GameObjects when an object tagged Player enters or
 * leaves this trigger. Each event has its own gate flag (b_OnEnter, b_OnExit) and its own selector
 * that chooses enable or disable, and both paths pass the chosen state to _SwitchTargetState.
 */
using UnityEngine;

public class Trigger_TargetEnabler : MonoBehaviour 
{
    public enum TriggerAction
    {
        EnableTarget,
        DisableTarget
    }

    [UnityEngine.SerializeField]
    GameObject[] _TargetObject;
    public bool b_OnEnter;
    public bool b_OnEnterOnce;

    public TriggerAction _TriggerEnterSelector;

    public bool b_OnExit;
    public bool b_OnExitOnce;

    public TriggerAction _TriggerExitSelector;
    
    void OnTriggerEnter(Collider _Collider)
    {
        if (_Collider.tag == "Player" && _TargetObject.Length > 0 && b_OnEnter)
        {
            if (_TriggerEnterSelector == TriggerAction.EnableTarget)
            {
                _SwitchTargetState(true);
            }
            else
            {
                _SwitchTargetState(false);
            }
        }
        // Only the player entering uses up a one-shot enter action.
        if (b_OnEnterOnce && _Collider.tag == "Player")
        {
            b_OnEnter = false;
        }      
    }

    void OnTriggerExit(Collider _Collider)
    {
        if(_Collider.tag == "Player" && _TargetObject.Length > 0 && b_OnExit)
        {
            if (_TriggerExitSelector == TriggerAction.EnableTarget)
            {
                _SwitchTargetState(true);
            }
            else
            {
                _SwitchTargetState(false);
            }
        }
        // Same for exit: only the player exiting disables further exit actions.
        if (b_OnExitOnce && _Collider.tag == "Player")
        {
            b_OnExit = false;
        }
    }



    void _SwitchTargetState(bool b_InState)
    {
        // Every non-null target gets the same state, whatever state it was in before.
        foreach (var _EachTrigger in _TargetObject)
        {
            if (_EachTrigger != null)
            {
                _EachTrigger.SetActive(b_InState);
            }
        }
    }
}
