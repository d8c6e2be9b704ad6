/*
 * Keeps a target object hidden until the player enters this trigger, then shows it, optionally
 * deactivating the trigger afterward.
 */
using UnityEngine;

public class Trigger_EnableTarget : MonoBehaviour
{
	[SerializeField]
	public GameObject v_Target;

	public bool b_TriggerOnce;

	/// <summary>
	/// Cleared in Start when no target is set, so OnTriggerEnter never touches a null target.
	/// </summary>
	private bool b_CheckParamsOk = true;

	private void Start()
	{
		if (v_Target != null)
		{
			v_Target.SetActive(false);
		}
		else
		{
			Debug.Log("!!!!  ВСТАЛЯЙТЕ ЦЕЛЕВЫЕ ГЕЙМ ОБЪЕКТЫ! ЗАИПЛИ:" + base.gameObject.name);
			b_CheckParamsOk = false;
		}
	}

	private void OnTriggerEnter(Collider v_Collider)
	{
		if (v_Collider.tag == "Player" && b_CheckParamsOk)
		{
			v_Target.SetActive(true);
			if (b_TriggerOnce && v_Target.activeSelf)
			{
				base.gameObject.SetActive(false);
			}
		}
	}
}
