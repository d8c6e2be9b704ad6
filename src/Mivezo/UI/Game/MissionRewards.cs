/*
 * Groups a reward panel's parent object with its coin and gem text meshes.
 */
using System;
using UnityEngine;

namespace Mivezo.UI.Game
{
	[Serializable]
	public class MissionRewards
	{
		public GameObject _parent;

		public TextMesh _coins;

		public TextMesh _gems;
	}
}
