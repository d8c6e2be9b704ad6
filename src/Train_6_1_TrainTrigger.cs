/*
 * When an object tagged Player enters, asks Train_6_1 to move the train to moveTo over
 * durationTrain seconds with this action, then deactivates itself, so it fires once.
 */
using Mivezo.UI.Popup;
using UnityEngine;

public class Train_6_1_TrainTrigger : MonoBehaviour
{
    public float moveTo;
    public float durationTrain;

    public Action action;
    [SerializeField]
    private Mivezo.Scene.Game.Train_6_1 train_6_1;
    public enum Action
    {
        none,
        action0,
        action1
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            Action_Move();
    }




    public void Action_Move()
    {
        // The enum member's name is the exact string MoveTrain matches.
        train_6_1.MoveTrain(moveTo, durationTrain, action.ToString());
        gameObject.SetActive(false);

    }




}
