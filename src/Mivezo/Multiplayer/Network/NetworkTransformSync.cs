/*
 * Keeps a Transform's position and rotation matched across Photon peers. The owning peer measures
 * its target's speed in Update and writes position, speed and rotation when PUN serializes the
 * view. Remote peers read those values in the same order, record when they arrived, and move their
 * target toward them each frame. The two sync flags must match on both sides, because the stream
 * carries no field markers and reads would otherwise misalign.
 */
using UnityEngine;

namespace Mivezo.Multiplayer.Network
{
    public class NetworkTransformSync : NetworkSyncComponent, IPunObservable
    {
        //VARIABLES
        [SerializeField]
        private Transform _target = null;

        /// <summary>
        /// Set only in Awake from photonView ownership.
        /// </summary>
        private bool _isLocal;

        [SerializeField]
        private bool _positionSync = true;

        [SerializeField]
        private bool _rotationSync = true;

        //DATA
        private Vector3 _networkPosition = Vector3.zero;
        private Quaternion _networkRotation = Quaternion.identity;

        private Vector3 _lastPosition = Vector3.zero;
        private double _lastNetworkDataReceivedTime = 0.0;

        /// <summary>
        /// On the owner this is the measured speed in units per second; on remote peers it is the
        /// last received value and drives extrapolation.
        /// </summary>
        private float _speed = 0.0f;

        public void Awake()
        {
            _isLocal = photonView.isMine;
        }

        private void OnEnable()
        {
            // Seeding with the current position stops the first speed sample from measuring a jump
            // from the origin.
            _lastPosition = _target.position;
        }

        #region PUN_CALLBACKS

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            //SEND
            if (stream.isWriting)
            {
                if (_positionSync)
                {
                    // Write order (position, speed, rotation) must match the read order below.
                    stream.SendNext(_target.position);
                    stream.SendNext(_speed);
                }

                if (_rotationSync)
                {
                    stream.SendNext(_target.rotation);
                }
            }
            //RECEIVE
            else
            {
                if (_positionSync)
                {
                    _networkPosition = (Vector3)stream.ReceiveNext();
                    _speed = (float)stream.ReceiveNext();
                }

                if (_rotationSync)
                {
                    _networkRotation = (Quaternion)stream.ReceiveNext();
                }

                // The message timestamp is used when available, so the extrapolation counts time
                // spent in transit.
                if (info != null)
                {
                    _lastNetworkDataReceivedTime = info.timestamp;
                }
                else
                {
                    _lastNetworkDataReceivedTime = PhotonNetwork.time;
                }
            }
        }

        #endregion

        #region PRIVATE_METHODS

        private void CalculateSpeed()
        {
            // Distance over unscaled frame time: 0.2 units moved in 0.02 s gives 10 units/s,
            // unaffected by Time.timeScale.
            _speed = (_target.position - _lastPosition).magnitude / Time.unscaledDeltaTime;
            _lastPosition = _target.position;
        }

        private void UpdateNetworkedPosition()
        {
            // A moving target is extrapolated, while a near-stationary one just eases onto the
            // received position.
            if (Mathf.Abs(_speed) > 0.001f)
            {
                // Ping is in milliseconds: a 100 ms ping plus 0.05 s since receipt gives 0.15 s,
                // so at 10 units/s the target point lies 1.5 units past the received position.
                float latency = PhotonNetwork.GetPing() * 0.001f;
                float timeSinceLastUpdate = (float)(PhotonNetwork.time - _lastNetworkDataReceivedTime);
                float totalTimePassedSinceLastUpdate = latency + timeSinceLastUpdate;

                // Direction runs from the local position toward the received one, not along the
                // sender's own motion.
                Vector3 direction = (_networkPosition - _target.position).normalized;
                Vector3 extrapolatedNetworkPosition = _networkPosition + (direction * _speed * totalTimePassedSinceLastUpdate);

                // The step is capped at speed times frame time, so the copy moves at the sender's
                // pace instead of snapping.
                Vector3 newPos = Vector3.MoveTowards(_target.position, extrapolatedNetworkPosition, _speed * Time.unscaledDeltaTime);
                _target.position = newPos;
            }
            else
            {
                // At 60 fps, 15 × 1/60 closes about 25% of the remaining gap each frame.
                _target.position = Vector3.Lerp(_target.position, _networkPosition, 15f * Time.unscaledDeltaTime);
            }
        }

        private void UpdateNetworkedRotation()
        {
            // Turns at most 180 degrees per second.
            _target.rotation = Quaternion.RotateTowards(_target.rotation, _networkRotation, 180.0f * Time.unscaledDeltaTime);
        }

        #endregion

        #region UNITY_ENGINE_CALLBACKS

        private void Update()
        {
            // The owner only measures speed; its transform is driven locally.
            if (_isLocal)
            {
                if (_positionSync)
                {
                    CalculateSpeed();
                }
            }
            else
            {
                if (_positionSync)
                {
                    UpdateNetworkedPosition();
                }
                if (_rotationSync)
                {
                    UpdateNetworkedRotation();
                }
            }
        }

        #endregion
    }
}
