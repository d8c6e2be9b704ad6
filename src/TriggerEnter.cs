/*
 * When a collider with the chosen tag enters the trigger, this sends a message, optionally
 * destroys its own object, then runs the Enter hook.
 */
using UnityEngine;

public class TriggerEnter : MonoBehaviour {

	public string TagEnter="Player";
	public GameObject TargetSendMessage;
	public string Message;
	
	protected virtual void Enter(){}

	void OnTriggerEnter(Collider _ColliderOther) {
		if (_ColliderOther.tag == TagEnter) {
			if(TargetSendMessage)
				TargetSendMessage.SendMessage(Message);
			// Destroy takes effect at frame end, so Enter still runs after it.
			if(destroy)
				Destroy (gameObject);
			Enter();

		}
	
	
	}
	
	public bool destroy;



}
