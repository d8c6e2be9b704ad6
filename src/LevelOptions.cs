/*
 * Serializable level settings: name, Music mode, background track and a delay.
 */
using System;
using UnityEngine;


[System.Serializable]
public class LevelOptions {
	public enum Music {
		_internal,
		_external,
		_stop
	}

	public Music _music;

	public string levelName;
	public string bgmusic;

	public float delay = 1f;
}
