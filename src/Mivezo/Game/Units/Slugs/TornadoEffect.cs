/*
 * Wraps a humanoid unit in a timed tornado. It sets the model's AntiNegativeAbilities flag and
 * adds a trigger capsule named Shield plus a kinematic DotArea capsule that deals damage per
 * second to units on the opposing layer. It also attaches a particle effect that is sized or
 * tinted by level type. Update ends the effect on death or timeout, and OnFinish destroys the
 * added objects and clears the flag.
 */
using CytaVan.Core;
using CytaVan.Core.Command;
using Mivezo.Game.Units.Player;
using UnityEngine;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Slugs;
using Mivezo.App;
using Mivezo.Domain.Game.UI;

namespace Mivezo.Game.Units.Slugs
{
    [SingletonCommand]
    public class TornadoEffect : UnitEffect
    {
        HumanoidController _controller;
        GameObject _effect;
        float _finishTime;
        float _dotRadius;
        float _damagePerSecond;
        GameObject _dotArea;
        GameObject _shield;

        public TornadoEffect()
        {
        }

        /// <summary>
        /// Expects args: HumanoidController, duration, radius for both capsules, damage per second,
        /// and an optional prefab at index 4; a non-humanoid unit finishes the effect at once.
        /// </summary>
        override protected void OnStart(params object[] args)
        {
            base.OnStart(args);
            _controller = args[0] as HumanoidController;
			if (_controller == null)
			{
                Finish(true);
				return;
			}
			
            GameObject effectPrefab = args.Length > 4 ? args[4] as GameObject : null;
            _finishTime = (float)args[1] + Time.time;
            _dotRadius = (float)args[2];
            _damagePerSecond = (float)args[3];

            _controller.Model.AntiNegativeAbilities = true;
            // If the unit already has a Shield child, no new colliders or particle effect are
            // added.
            if (_controller.Transform.FindChild("Shield") == null)
            {
				_shield = new GameObject("Shield");
				_shield.transform.parent = _controller.Transform;
				_shield.transform.localPosition = new Vector3(0, 1.1f, 0);
				CapsuleCollider shieldCollider = _shield.AddComponent<CapsuleCollider>();
				shieldCollider.height = 2.2f;
				shieldCollider.radius = _dotRadius;
				shieldCollider.isTrigger = true;

				_dotArea = new GameObject("DotArea");
				_dotArea.transform.parent = _controller.Transform;
				_dotArea.transform.localPosition = new Vector3(0, 1.1f, 0);
				// The kinematic Rigidbody lets the trigger report contacts without physics moving
				// it.
				Rigidbody body = _dotArea.AddComponent<Rigidbody>();
				body.isKinematic = true;
				CapsuleCollider collider = _dotArea.AddComponent<CapsuleCollider>();
				DamageOverTimeTrigger dot = _dotArea.AddComponent<DamageOverTimeTrigger>();
				dot.DamagePerSecond = _damagePerSecond;

				// The shield takes the owner's layer, while the damage area uses that side's slug
				// layer and targets the opposite side; a unit on any other layer gets no target
				// layer.
				if (_controller.GameObject.layer == LayerMask.NameToLayer("AllyLayer"))
				{
					_shield.layer = LayerMask.NameToLayer("AllyLayer");
					_dotArea.layer = LayerMask.NameToLayer("AllySlugLayer");
					dot.AddLayer("EnemyLayer");
				}
				else if (_controller.GameObject.layer == LayerMask.NameToLayer("EnemyLayer"))
				{
					_shield.layer = LayerMask.NameToLayer("EnemyLayer");
					_dotArea.layer = LayerMask.NameToLayer("EnemySlugLayer");
					dot.AddLayer("AllyLayer");
				}

				// Height 2.2 with the 1.1 offset spans from the unit's origin to 2.2 above it,
				// matching the shield.
				collider.height = 2.2f;
				collider.radius = _dotRadius;
				collider.isTrigger = true;

				if (effectPrefab != null)
				{
					_effect = Instantiate(effectPrefab, transform.position, Quaternion.Euler(270, 0, 0)) as GameObject;
					_effect.transform.parent = transform;

					if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Action)
					{
						// In Action levels the particle size follows the radius: for example,
						// radius 2.6 gives a scale of 2 on x and y.
						_effect.transform.localScale = new Vector3(_dotRadius / 1.3f, _dotRadius / 1.3f, 1);
					}
				
					// In Arena levels the particles fade from yellow to green and reach zero alpha
					// at 80 percent of their lifetime.
					if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Arena)
					{
						ParticleSystem particles = _effect.GetComponent<ParticleSystem>();
						ParticleSystem.ColorOverLifetimeModule colorOverLifetime = particles.colorOverLifetime;
						Gradient fromYellowToGreen = new Gradient();
						fromYellowToGreen.SetKeys
						(
						new GradientColorKey[]
						{
							new GradientColorKey(new Color(1.0f, 0.9f, 0.4f), 0.0f),
							new GradientColorKey (new Color(0.08f, 1.0f, 0), 1.0f)
						},
						new GradientAlphaKey[]
						{
							new GradientAlphaKey(0.7f, 0.0f),
							new GradientAlphaKey (0, 0.8f)
						}
					);
						colorOverLifetime.color = new ParticleSystem.MinMaxGradient(fromYellowToGreen);
					}
				}
			}
        }

        void Update()
        {
            if (_controller.Model == null || _controller.Model.IsDead())
            {
                Finish(true);
                return;
            }

            if (_finishTime <= Time.time)
            {
                Finish(true);
                return;
            }
        }

        override protected void OnFinish()
        {
            base.OnFinish();
            Destroy(_dotArea);
            Destroy(_shield);
            if (_effect != null)
            {
                Destroy(_effect);
            }
            if (_controller != null)
            {
                _controller.Model.AntiNegativeAbilities = false;
            }
        }
    }
}
