using UnityEngine;

/// <summary>
/// This is destroy gameObject after destroyTime seconds
/// </summary>
public class SM_destroyThisTimed : MonoBehaviour {

	public float			destroyTime = 5;

	// Use this for initialization
	void Start () 
	{
		// Removal is scheduled, not immediate; OnStart effects run until destroyTime passes.
		Destroy (this.gameObject, destroyTime);
		OnStart ();
	}

	protected virtual void OnStart()
	{
		
	}
}
