/*
 * Serializable pair of a parent object and a count label, so both can be set together in the
 * inspector.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Configuration;
using CytaVan.Core.Lang;

namespace Mivezo.UI.Popup {
	[System.Serializable]
	public class RewardDesc
	{
		public GameObject parent;
		public TextMesh lblCount;
	}
}
