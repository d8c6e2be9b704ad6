/*
 * Keeps a remote player's position along a spline-based input strategy in step with its owner over
 * Photon. The owning client measures how fast its spline parameter changes each frame and
 * serializes the parameter together with that speed. Other clients store the received values with
 * a timestamp, predict ahead by ping plus elapsed time, and ease their own strategy's parameter
 * toward that prediction while deriving walk animation from the resulting motion. Rolls travel
 * separately: the owner's roll event becomes an RPC that sets animator parameters on the other
 * clients, which later clear them in two steps. Start resolves the target, animator and strategy
 * that both paths read.
 */
using UnityEngine;
using Mivezo.Multiplayer.Player;
using Mivezo.Game.Units.NetPlayer;
using Mivezo.Game.Units.Player.Strategy;
using CytaVan.Utils;

namespace Mivezo.Multiplayer.Network {
	/// <summary>
	/// Component for network synchronize player movement.
	/// </summary>
	[RequireComponent(typeof(NetworkPlayerRoot))]
	public class NetworkDuelPlayerMovementSync: NetworkSyncComponent, IPunObservable {

		#region fields

		private Transform _target;
		private BaseSplineInputStrategy _strategy;
		private NetworkPlayerRoot _root;
		private Animator _animator;

		private float _networkParam;
		private double _lastNetworkDataReceivedTime;
		private Vector3 _lastPosition;
		private float _lastParam;
		private float _speed;
		private bool _isRolling;
		private bool _isRollingAnimation;


		//Debug
		private bool _isLocal;
		private float error;
		#endregion

		#region Methods

		private void Start () {
			_isLocal = photonView.isMine;
			_root = GetComponent<NetworkPlayerRoot>();
			NetPlayerController player = _root.Player;
			_target = player.transform;
			_animator = player.Animator;
            if (player.InputStrategy is BaseSplineInputStrategy)
            {
                _strategy = player.InputStrategy as BaseSplineInputStrategy;
            }
			
			if (_strategy != null) {
                // Seeding both values with the current parameter means the first speed reading
                // measures one frame's change and the first remote ease starts from where the
                // player already is.
                _lastParam = _networkParam = _strategy.CurrentParam;
				if (_isLocal) {
					// Only the owner subscribes, so only the owner broadcasts rolls.
					_strategy.OnRollEvent += OnRoll;
				}
			}

			// Seeded so the first animation velocity is one frame's displacement rather than the
			// distance from the origin.
			_lastPosition = _target.position;
		}

		private void OnGUI() {
			var p = this.photonView.owner;
			GUI.color = Color.white;
			// Rows are offset by owner ID at 30 pixels each, so ID 2 draws at y = 460.
			GUI.Label(new Rect(370, 400f + p.ID * 30f, 350, 30), string.Format("error = {0}" , error));
		}

		/// <summary>
		/// Syncs current player position.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <param name="info">Info.</param>
		public void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info ) {
			// When no spline strategy exists, 0.5 is sent; the write order (param, then speed)
			// must match the read order below.
			float param = 0.5f;
			if (stream.isWriting) {
                if (_strategy != null)
				{
                    param = _strategy.CurrentParam;
				}
				stream.SendNext(param);
				stream.SendNext(_speed);
			} else {
				_networkParam = (float)stream.ReceiveNext();
				_speed = (float)stream.ReceiveNext();
                if (info != null) {
                    // The message timestamp lets prediction count the time since the data was
                    // sent, not since it arrived.
                    _lastNetworkDataReceivedTime = info.timestamp;
                } else {
                    _lastNetworkDataReceivedTime = PhotonNetwork.time;
                }

                if (_strategy != null) {
                    // Received minus local parameter, shown by OnGUI.
                    error = _networkParam - _strategy.CurrentParam;
                }
			}	
		}

		/// <summary>
		/// Calculates the speed.
		/// </summary>
		private void CalculateSpeed() {
            if ( _strategy != null ) {
                // Absolute units per second; receivers recover direction from the sign of their
                // gap. A change of 0.02 over 0.02 s gives 1.
                _speed = Mathf.Abs(_strategy.CurrentParam - _lastParam) / Time.smoothDeltaTime;
                _lastParam = _strategy.CurrentParam;
			}
		}

		/// <summary>
		/// Updates the networked position.
		/// </summary>
		private void UpdateNetworkedPosition () {
            if (_strategy == null) {
                return;
            }

			if (Mathf.Abs(_speed) > 0.001f) {
				// Ping is in milliseconds, so 100 ms becomes 0.1 s.
				float ping = PhotonNetwork.GetPing() * 0.001f;
				float odt = (float)(PhotonNetwork.time - _lastNetworkDataReceivedTime);

				float time = ping + odt;
                // Points from the local parameter toward the received one; Mathf.Sign of zero is
                // 1.
                float sign = Mathf.Sign(_networkParam - _strategy.CurrentParam);

                // Ping 0.1, elapsed 0.05, speed 1 gives a target 0.15 past the received value, and
                // MoveTowards caps each step at speed times frame time.
                float next = _networkParam + sign * _speed * time;
                _strategy.CurrentParam = Mathf.MoveTowards(_strategy.CurrentParam, next, _speed * Time.unscaledDeltaTime);

            } else {
                // Near standstill, each frame closes 15 × dt of the gap, about 30% at dt 0.02.
                _strategy.CurrentParam = Mathf.Lerp(_strategy.CurrentParam, _networkParam, 15 * Time.unscaledDeltaTime);
			}
		}

		/// <summary>
		/// Updates the player move animation.
		/// </summary>
		private void UpdatePlayerMoveAnimation () {
			if (_isRolling || _isRollingAnimation) {
				bool b = _animator.GetCurrentAnimatorStateInfo(0).IsName("Roll_Pistol");
				// First phase ends once the animator reports the roll state as current, so the
				// trigger bool is cleared.
				if (b && _isRolling) {
					_isRolling = false;
					_animator.SetBool("RollTrigger", _isRolling);
				} else if (!_isRolling && !b && !_animator.IsInTransition(0) && _isRollingAnimation) {
					_isRollingAnimation = false;
					_animator.SetFloat("RollDirectionX", 0);
					_animator.SetFloat("RollDirectionY", 0);
				}
				_animator.SetFloat("VelocityX", 0);
				_animator.SetFloat("VelocityY", 0);
			} else {
				// Frame displacement turned into local space; x and z feed the 2D blend values.
				Vector3 velocity = (_target.position - _lastPosition) / Time.unscaledDeltaTime;	
				velocity = _target.InverseTransformDirection(velocity);
				Vector2 v = new Vector2(velocity.x, velocity.z); 
				if (_root.Player.RotateToTarget) {
					v = MathUtil.Rotate(v, _root.Player.RotateToCommand.Angle);
				} else {
					_animator.transform.localEulerAngles = Vector3.zero;
				}

				_animator.SetFloat("VelocityX", v.x);
				_animator.SetFloat("VelocityY", v.y);
			}

			// Stored during rolls too, so walk velocity afterwards excludes roll displacement.
			_lastPosition = _target.position;
		}

		private void OnRoll (Vector2 direction) {
			// Others excludes the sender, so the owner never runs RpcOnRoll.
			photonView.RPC("RpcOnRoll", PhotonTargets.Others, direction);
		}

		[PunRPC]
		private void RpcOnRoll(Vector2 direction) {
			_isRolling = true;
			_isRollingAnimation = true;
			_animator.SetFloat("RollDirectionX", direction.x);
			_animator.SetFloat("RollDirectionY", direction.y);
			_animator.SetBool("RollTrigger", _isRolling);
		}

		private void Update() {
			// The owner only measures speed; remote copies follow and animate.
			if (_isLocal) {
				CalculateSpeed();
			} else {
				UpdateNetworkedPosition();
				UpdatePlayerMoveAnimation();
			}
		}

		#endregion
	}
}
