/*
 * Shows a label prefab above the player after a 0.2-second delay, but only if the controller still
 * has an attack target, then finishes. The coroutine holds all the timing, and releasing the
 * command's resources stops it, so no label appears after release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.Command;
using CytaVan.Utils;

namespace Mivezo.Game.Units.Player
{
	public class LabelCommand : MonoCommand<LabelCommand>
	{
        private PlayerController _controller;
        private GameObject _labelPrefab;

        public LabelCommand()
        {

        }

        #region implemented abstract members of MonoCommand

        protected override void OnStart(object[] args)
        {
            _controller = (PlayerController)args[0];
            _labelPrefab = (GameObject)args[1];
            StartCoroutine(Label(0.2f));
        }

        IEnumerator Label(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (_controller.AttackTarget != null)
            {
                // Placed two units above the controller object's position with identity rotation.
                Instantiate(_labelPrefab, _controller.GameObject.transform.position + Vector3.up * 2f, Quaternion.identity);
            }
            Finish(true);
        }

        protected override void OnReleaseResources()
        {
            this.StopAllCoroutines();
        }

        #endregion
    }
}
