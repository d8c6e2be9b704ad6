/*
 * Deals damage at intervals to one randomly chosen unit from a given list until the time runs out
 * or no targets remain. OnStart attaches a particle effect to each target. Update prunes dead or
 * destroyed units from the list before each pick. OnFinish stops the particles, and a scheduled
 * Destroy removes them a few seconds after the lifetime.
 */
using UnityEngine;

using Mivezo.Domain.Game.Units;
using System.Collections.Generic;

namespace Mivezo.Game.Units.Slugs
{
    public class RandomTargetDamageEffect : UnitEffect
    {
        private List<UnitController> _unitControllers;
        private float _damage;
        private float _damageInterval = 1;
        private GameObject[] _effects;
        private float _finishTime;
        private float _nextDamage;
        private Attacker _attacker;

        /// <summary>
        /// Expects args: list of targets (Update removes entries from this same list), lifetime,
        /// damage per hit, interval in seconds, the attacker credited with the damage, and an
        /// optional particle prefab.
        /// </summary>
        override protected void OnStart(params object[] args)
        {
            _unitControllers = (List<UnitController>)args[0];
            _effects = new GameObject[_unitControllers.Count];
			float lifeTime = (float)args[1];
			_finishTime = Time.time + lifeTime;
			_damage = (float)args[2];
			_damageInterval = (float)args[3];
			_attacker = (Attacker)args[4];
			GameObject effectPrefab = (GameObject)args[5];
			if (effectPrefab != null)
			{
				for (int i = 0; i < _unitControllers.Count; i++)
				{
					_effects[i] = Instantiate(effectPrefab, _unitControllers[i].Transform.position, Quaternion.identity) as GameObject;
					_effects[i].transform.parent = _unitControllers[i].Transform;
					_effects[i].transform.localPosition = Vector3.zero;
					// The extra 3 seconds after the lifetime leave time for the stopped particles
					// to play out before the object is removed.
					Destroy(_effects[i], lifeTime + 3);
				}
				
			}
        }

        private void Update()
        {
            if (_finishTime <= Time.time || _unitControllers.Count == 0)
            {
                Finish(true);
                return;
            }

            for (int i = 0; i < _unitControllers.Count; i++)
            {
                if (_unitControllers[i] == null || _unitControllers[i].Model.IsDead())
                {
                    _unitControllers.RemoveAt(i);
                    // Stepping i back keeps the index on the element that slid into the removed
                    // slot.
                    i--;
                }
            }

            // _nextDamage starts at 0, so the first hit lands on the first frame; with an interval
            // of 1, later hits come about one second apart.
            if (Time.time > _nextDamage)
            {
                float currentTime = Time.time;

                if (_unitControllers.Count > 0)
                {
                    int id = UnityEngine.Random.Range(0, _unitControllers.Count);
                    _unitControllers[id].OnDamage(_damage, _attacker);
                    _nextDamage = currentTime + _damageInterval;
                }
            }
        }

        override protected void OnFinish()
        {
            base.OnFinish();
            for (int i = 0; i < _effects.Length; i++)
            {
                if (_effects[i] != null)
                {
                    _effects[i].GetComponent<ParticleSystem>().Stop();
                }
            }
        }
    }
}
