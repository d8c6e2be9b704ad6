using UnityEngine;

/// <summary>
/// Holds the two door halves and its own camera. Start and Update do nothing.
/// </summary>
public class ShaneTutor_CutScene_Camera_Script : MonoBehaviour {
	
	public GameObject House_Round_Door_Door_L;
	public GameObject House_Round_Door_Door_R;
	
	public GameObject OwnCamera;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
