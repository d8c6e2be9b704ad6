/*
 * Keeps an in-game log viewer that records every message Unity reports after Awake and shows it
 * over the top half of the screen. Awake subscribes to Unity's log callback and keeps the object
 * alive across scene loads. Update switches the view on and off. OnGUI draws the stored lines in a
 * scroll view with a Close button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniDebug : MonoBehaviour {
	bool _showLog;
	Vector2 _logPosition = Vector2.zero;
	List<string> _log = new List<string>();
	
	float _touchTime;

	void Awake() {
		Application.logMessageReceived += (string condition, string stackTrace, LogType type)
			=> _log.Add(string.Format("[{0}] {1} \n\t\t* {2}", type, condition, stackTrace));

		DontDestroyOnLoad(gameObject);
	}

	void Update() {
		// Unscaled time keeps the three-finger hold working while the time scale is 0. The timer
		// resets after each toggle, so a 2.5 s hold toggles at 1 s and again at 2 s.
		if (Input.touchCount == 3)
			_touchTime += Time.unscaledDeltaTime;
		else
			_touchTime = 0f;

		if (_touchTime >= 1f) {
			_touchTime = 0f;
			_showLog = !_showLog;
		}
		
		if(Input.GetKeyUp(KeyCode.L)) {
			_showLog = !_showLog;
		}
	}

	void OnGUI() {
		if (_showLog) {

			GUILayout.BeginArea(new Rect(0f,0f, Screen.width, Screen.height/2));

				GUILayout.BeginHorizontal(GUI.skin.box);

				_logPosition = GUILayout.BeginScrollView(_logPosition);
				foreach (var line in _log) {
					GUILayout.Label(line);
				}
				if (GUILayout.Button("Close")) {
					_showLog = false;
				}
				
				GUILayout.EndScrollView();

				GUILayout.EndHorizontal();

			GUILayout.EndArea();
		}
	}
}
