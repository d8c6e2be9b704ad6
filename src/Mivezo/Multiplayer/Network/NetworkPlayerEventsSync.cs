/*
 * Relays damage and slug shots between clients over Photon RPCs. Damage is sent only by the master
 * client and applied only on non-master clients that received it from the master, so the master is
 * the single sender of damage. Slug shots are sent by the local player as an int and cast back on
 * receipt.
 */
using Mivezo.Configuration;
using Mivezo.Multiplayer.Player;
using UnityEngine;

namespace Mivezo.Multiplayer.Network {

	/// <summary>
	/// Syncronize events with photon network.
	/// </summary>
	public class NetworkPlayerEventsSync: NetworkSyncComponent {

		#region Fields

		private NetworkPlayerRoot _root;

		#endregion

		#region Methods

		private void Start () {
			_root = GetComponent<NetworkPlayerRoot>();
			// Relies on a NetworkPlayerRoot on the same object, which this class does not require.
			_root.Player.OnDamageEvent += OnDamage;
			_root.Player.OnSlugShotEvent += OnSlugShot;
		}

		private void OnDamage(float damage) {
			if (PhotonNetwork.isMasterClient) {
				_root.photonView.RPC("RpcOnDamage", PhotonTargets.Others, damage);
			}
		}

		private void OnSlugShot(SlugType slugType) {
			if (_root.IsLocalPlayer) {
				_root.photonView.RPC("RpcSlugShot", PhotonTargets.Others, (int)slugType);
			}
		}

		[PunRPC]
		private void RpcOnDamage(float damage, PhotonMessageInfo info) {
			if (PhotonNetwork.isMasterClient)
				return;

			// Drops damage RPCs sent by any client other than the master.
			if (info.sender == null || info.sender != PhotonNetwork.masterClient)
				return;
			
			_root.Player.TakeDamage(damage);
		}

		[PunRPC]
		private void RpcSlugShot(int slugType) {
			// The cast assumes sender and receiver share the SlugType numbering.
			_root.Player.OnUseSlug((SlugType)slugType);
		}

		#endregion
	}
}
