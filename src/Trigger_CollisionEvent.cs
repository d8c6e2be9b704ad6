/*
 * Trigger component that deactivates its own GameObject on the first trigger enter, stay or exit
 * when b_Once is set. Start finds an event manager in the scene if none was assigned.
 */
using UnityEngine;

public class Trigger_CollisionEvent : MonoBehaviour
{
	public int v_CutSceneID;

	public bool b_Once;

	public CutSceneEventManager _EventManager;

	private void Start()
	{
		if (_EventManager == null)
		{
			_EventManager = FindObjectOfType<CutSceneEventManager>();
		}
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider _ColliderOther)
	{
		OnceModeCheck();
	}

	private void OnTriggerExit(Collider _ColliderOther)
	{
		OnceModeCheck();
	}

	private void OnTriggerStay(Collider _ColliderOther)
	{
		OnceModeCheck();
	}

	/// <summary>
	/// Any collider triggers this, not only the player.
	/// </summary>
	private void OnceModeCheck()
	{
		if (b_Once)
		{
			base.gameObject.SetActive(false);
		}
	}
}
