/*
 * Adds the Photon network behaviour to a slug. On clients that do not own it, Start rebuilds it:
 * it finds the owner's player root by view ID and takes the owner's slug of the given type. It
 * then puts the slug on the enemy layer, aims it at the owner's attack target, gives it a remote
 * strategy against the ally and neutral layers, and registers it with the duel manager. Collisions
 * are sent to the other clients as a collider type name and a bounds size, and each receiver
 * matches these to a collider near the slug. Destruction is delayed, hides the object, and the
 * owner alone removes the networked object.
 */
using UnityEngine;
using Mivezo.Game.Duel;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Multiplayer.Player;
using Mivezo.Domain.Game.Units.Slugs;
using CytaVan.Core;

namespace Mivezo.Game.Units.Slugs.Network
{
	public class NetSlugController : Photon.MonoBehaviour
	{ 
        private SlugController _mainController;
        
        public bool IsLocal
        {
            get;
            private set;
        }

        void Start()
        {
            _mainController = GetComponent<SlugController>();
            IsLocal = photonView.isMine;
            if (!photonView.owner.isLocal)
            {
                // The spawner must pass the owner's view ID at index 0 and the slug type as an int
                // at index 1, or these casts throw.
                int photonViewID = (int)photonView.instantiationData[0];
                SlugType slugType = (SlugType)(int)photonView.instantiationData[1];
                var ownerPhotonView = PhotonView.Find(photonViewID);
                var networkPlayerRoot = ownerPhotonView.gameObject.GetComponent<NetworkPlayerRoot>();
                Humanoid humanoid = networkPlayerRoot.Player.Model as Humanoid;
                Slug slug = humanoid.Slugs[slugType];

                gameObject.layer = LayerMask.NameToLayer("EnemySlugLayer");
                transform.LookAt(networkPlayerRoot.Player.AttackTarget.position);
                var controller = GetComponent<SlugController>();
                controller.SetSlug(slug);
                var allyLayer = LayerMask.NameToLayer("AllyLayer");
                var neutralLayer = LayerMask.NameToLayer("NeutralLayer");
                controller.SetStrategy(new NetRemoteDuelSlugStrategy(controller, new[] { allyLayer, neutralLayer }));
                controller.Parent = networkPlayerRoot.Player;
                MonoSingleton<DuelManager>.Instance.AddEnemySlug(controller);
            }
        }

        public void RemoteCheckCollision(Collider collider)
        {
            // The collider itself is not sent; each receiver finds its own collider by type name
            // and bounds size magnitude.
            photonView.RPC("RpcCheckCollision", PhotonTargets.Others, collider.GetType().Name, collider.bounds.size.magnitude);
        }

        [PunRPC]
        void RpcCheckCollision(string typeName, float boundsMagnitude)
        {
            // Scans the active colliders in the scene and takes the first one with the same type
            // name, a bounds magnitude within 0.0001, and a position within 1.3 units of this
            // slug. For example, a unit-cube BoxCollider (magnitude about 1.732) 1 unit away
            // matches, and any other unit BoxCollider that close could match first.
            Collider[] allColliders = Object.FindObjectsOfType<Collider>();
            if (allColliders != null && allColliders.Length > 0)
            {
                for (int i = 0; i < allColliders.Length; i++)
                {
                    Collider collider = allColliders[i];
                    if (collider.GetType().Name == typeName)
                    {
                        float size = collider.bounds.size.magnitude;
                        if (Mathf.Abs(size - boundsMagnitude) < 0.0001f)
                        {
                            float dist = Vector3.Distance(transform.position, collider.transform.position);
                            if (dist < 1.3f)
                            {
                                _mainController.CheckCollision(collider);
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void Destroy(float time)
        {
            // The coroutine is started by its string name, so renaming DelayDestroy breaks this
            // call without a compile error.
            StartCoroutine("DelayDestroy", time);
        }

        System.Collections.IEnumerator DelayDestroy(float time)
        {
            yield return new WaitForSeconds(time);
            var isLocal = photonView.owner.isLocal;
            // Clients that are neither owner nor master do nothing here; their copy stays active
            // until the network destroy arrives.
            if (isLocal || PhotonNetwork.isMasterClient)
            {
                if (isLocal)
                {
                    // The owner waits 0.5 seconds before sending the destroy RPC, while the master
                    // sends it at once; both hide the object immediately.
                    Invoke("RemoteDestroy", 0.5f);
                }
                else
                {
                    RemoteDestroy();
                }
                gameObject.SetActive(false);
            }
        }

        void RemoteDestroy()
        {
            // PhotonTargets.All includes the sender, so the owner also receives the RPC it sends.
            photonView.RPC("RpcDestroySlug", PhotonTargets.All);
        }

        [PunRPC]
        void RpcDestroySlug()
        {
            // Only the owning client calls PhotonNetwork.Destroy, so the object is removed once
            // for everyone, even though every client runs this RPC.
            if (photonView.isMine)
            {
                PhotonNetwork.Destroy(photonView);
            }
        }
    }
}
