/*
 * Shows a dark overlay and tutorial elements on the first two visits, counted in
 * Tutor_MultiplayerComplete; the first mouse press hides them and raises the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Multiplayer_Tutor : MonoBehaviour
{
	public Image Shadow;

	public GameObject TutorElements;

	private Color shadow;

	private int _complete;

	private bool _lock;

	public void Start()
	{
		_complete = PlayerPrefs.GetInt("Tutor_MultiplayerComplete");
		// From the third visit on, the overlay stays hidden and the component removes itself.
		if (_complete >= 2)
		{
			Shadow.gameObject.SetActive(value: false);
			TutorElements.SetActive(value: false);
			Object.Destroy(this);
		}
		else
		{
			shadow = Color.black;
			shadow.a = 0f;
			Shadow.color = shadow;
			Shadow.gameObject.SetActive(value: true);
			TutorElements.SetActive(value: true);
		}
	}

	private void Complete()
	{
		Shadow.gameObject.SetActive(value: false);
		TutorElements.SetActive(value: false);
		_complete++;
		PlayerPrefs.SetInt("Tutor_MultiplayerComplete", _complete);
		_lock = true;
	}

	private void Update()
	{
		if (!_lock && Input.GetMouseButtonDown(0))
		{
			Complete();
		}
	}

	private void LateUpdate()
	{
		// Fades the overlay in by 0.0314 alpha per frame to about 0.628, roughly twenty frames,
		// until the first click locks it.
		if (!_lock && shadow.a < 0.628f)
		{
			shadow.a += 0.0314f;
			Shadow.color = shadow;
		}
	}
}
