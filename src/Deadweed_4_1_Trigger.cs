/*
 * When an object tagged Player enters this trigger collider, it calls EnableMobs or DisableMobs on
 * the linked Deadweed_4_1, depending on actionGhosts.
 */
using Mivezo.Scene.Game;
using UnityEngine;

public class Deadweed_4_1_Trigger : MonoBehaviour
{
    #region Types

    public enum Action
    {
        enable,
        disable
    }

    #endregion

    [SerializeField] private Deadweed_4_1 deadweed_4_1;

    public Action actionGhosts;


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;
        if (actionGhosts.ToString() == "enable") deadweed_4_1.EnableMobs();
        if (actionGhosts.ToString() == "disable") deadweed_4_1.DisableMobs();
    }
}
