/*
 * Starts a cutscene by hiding the main camera and camera UI, activating the cutscene camera and
 * starting a fade from black on it. DoorsOpen plays the default animation on both house door
 * objects.
 */
using UnityEngine;

public class ShaneTutor_CutScene_Script : MonoBehaviour {
	
	public GameObject MainCamera;
	public GameObject Cameras_UI;
	public GameObject Cutscene_Camera;
	
	public GameObject House_Round_Door_Door_L;
	public GameObject House_Round_Door_Door_R;
	
	// Use this for initialization
	void Start () {
		
		MainCamera.SetActive(false);
		Cameras_UI.SetActive(false);
		Cutscene_Camera.SetActive(true);
		Cutscene_Camera.GetComponent<CytaVan.UI.Camera.CameraFade> ().StartFade (Color.black, 0.1f, 1.0f, 1.0f);
	}
	
	void DoorsOpen()
	{
		House_Round_Door_Door_L.GetComponent<Animation>().Play();
		House_Round_Door_Door_R.GetComponent<Animation>().Play();
	}
	
	// Update is called once per frame
	void Update () {		
	}	
}
