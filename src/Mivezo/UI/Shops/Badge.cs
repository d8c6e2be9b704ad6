/*
 * Groups the objects a badge is built from (a parent object, a label text, a shadow text and a
 * background) so they can be set together as one serializable field.
 */
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using DG.Tweening;
namespace Mivezo.UI.Shops {
	[Serializable]
	public class Badge {
		public GameObject parent;
		public TextMesh label;
		public TextMesh shadow;
		public GameObject backGround;
	}
}
