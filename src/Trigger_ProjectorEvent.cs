/*
 * Switches a projector's texture while a Player-tagged collider is inside this trigger, passing
 * that collider's transform, and restores the default texture on exit.
 */
using UnityEngine;

public class Trigger_ProjectorEvent : MonoBehaviour
{
    public enum TriggerAction
    {
        EnableTarget, 
        DisableTarget
    }

    [SerializeField] private ProjectorMaterialSetting _TargetObject;

    /// <summary>
    /// Unity calls these only if this collider is a trigger and one side has a Rigidbody;
    /// _TargetObject must be assigned.
    /// </summary>
    private void OnTriggerEnter(Collider _Collider)
    {
        if (_Collider.CompareTag("Player"))
        {
            _TargetObject.ReplaseProjTexture (_Collider.transform);
        }
    }
    private void OnTriggerExit(Collider _Collider)
    {
        if (_Collider.CompareTag("Player"))
        {
            _TargetObject.ReplaseProjTextureDefault (_Collider.transform);
        }
    }
}
