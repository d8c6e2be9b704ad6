/*
 * Holds cut-scene objects indexed by ID. Start deactivates them all, and Event_TriggerEnter
 * activates the one whose ID is carried by the trigger object's Trigger_CollisionEvent component.
 */
using UnityEngine;

public class CutSceneEventManager : MonoBehaviour {
	public GameObject[] _CutSceneIDObject;
	// Use this for initialization
	void Start () {
		for(int i = 0; i<_CutSceneIDObject.Length; i++)
		{
			if(_CutSceneIDObject[i]!=null)	
				_CutSceneIDObject[i].SetActive(false);
			else
				Debug.Log("! Empty cut scene object in CutSceneEventManager list:"+i.ToString());
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Event_TriggerEnter(GameObject _Trigger)
	{
		int id = _Trigger.GetComponent<Trigger_CollisionEvent>().v_CutSceneID;
		// An ID outside the list, or one that points at an empty slot, is logged and ignored.
		if(id < 0 || id >= _CutSceneIDObject.Length || _CutSceneIDObject[id] == null)
		{
			Debug.Log("No  cut_scenes gameobject holder in _CutSceneIDObject! OR wrong v_CutSceneID on Trigger object ");
		}else
			_CutSceneIDObject[id].SetActive(true);
	}
}
