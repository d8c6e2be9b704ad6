using UnityEngine;

namespace Mivezo.Multiplayer.Network {
	
	/// <summary>
	/// Base component for network synchronize.
	/// </summary>
	public abstract class NetworkSyncComponent : Photon.MonoBehaviour {
	}
}
