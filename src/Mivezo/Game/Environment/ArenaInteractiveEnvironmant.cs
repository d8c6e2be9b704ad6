/*
 * Runs a destructible arena object that loses one health point per accepted hit, goes dark at zero
 * health and can come back later. OnCreate caches the starting layer and, in action levels, looks
 * up Eli and the assistant. When a start clip exists without an open clip, OnCreate also begins
 * the object in its spent state and schedules a respawn. OnDamage filters hits; the killing hit
 * hides the glow and colliders, plays the stop and open clips, spawns effects and opens the
 * interactive trigger for a limited time. The trigger's enter event applies the object's
 * EnvironmentAbility components to the entering unit, and Respawn restores health, colliders, glow
 * and layer.
 */
namespace Mivezo.Game.Environment
{
    using Domain.Game.UI;
    using System.Collections;
    using Mivezo.UI.Game;
    using UnityEngine;
    using Configuration;
    using Units;
    using Units.Ally;
    using Units.Ally.Assistant;
    using Game.Triggers;

    public class ArenaInteractiveEnvironmant : InteractiveEnvironmentController
    {
        /// <summary>
        /// Seconds between the killing hit and the respawn; 0 leaves the object spent for good.
        /// </summary>
        public float RespawnTime = 20f;
        /// <summary>
        /// False from the killing hit, or from a delayed start, until Respawn finishes.
        /// </summary>
        [HideInInspector]
        public bool IsReady = true;
		public float Range = 1f;
		/// <summary>
		/// When not NONE, OnDamage counts only hits from attackers of this slug type.
		/// </summary>
		public SlugType slugTypeActive;

		public MeshRenderer _glow;
		public SkinnedMeshRenderer _glow2;
		/// <summary>
		/// Created from UseFx; its maxParticles is switched between 0 and 1 to hide and show it.
		/// </summary>
		private ParticleSystem _star;

		public BoxCollider TouchBox;
		public SphereCollider TouchSphere;
        public BoxCollider NeutralLayerBox;
        public SphereCollider NeutralLayerSphere;
		public GameObject InteractiveFX;
		public bool AttachFxParent;
		private GameObject cloneFx;

		private OnTriggerEventsSender _interactiveTrigger;

		[SerializeField]
		private GameObject _triggerHolder;
		/// <summary>
		/// When true, the trigger stays enabled from the start, and FixedUpdate keeps pulsing its
		/// GameObject instead of waiting for the killing hit to open it.
		/// </summary>
		public bool AlwaysActiveTrigger;
		[SerializeField]
		private float _interactiveTime;
		private float interactiveTimer;
        public Transform spawnPoint;


		public Animation ObjectAnimation;
	    public AnimationClip open;
		public AnimationClip close;
		public AnimationClip start;
		public AnimationClip stop;
		public GameObject UseFx;
		public Transform UsePoint;

        private GameController _gameController;
		private EliController _eliController;
		private AssistantController _assistant;
		/// <summary>
		/// Death moves the object to the Default layer, and Respawn puts it back on this one.
		/// </summary>
		private int _baseLayer;


        protected override void OnCreate()
		{
			base.OnCreate();

			_baseLayer = gameObject.layer;

			if (!_disposable)
			{
				// Controllers are looked up only for non-disposable objects with a touch collider,
				// and ClearTarget checks the same conditions before using them.
				if (TouchBox != null || TouchSphere != null)
				{
					_gameController = FindObjectOfType<GameController>();

					// Outside action levels, Eli and the assistant stay null and ClearTarget skips
					// them.
					if (_gameController != null && _gameController.LevelType == LevelType.Action)
					{
						_eliController = FindObjectOfType<EliController>();
						_assistant = FindObjectOfType<AssistantController>();
					}
				}
			}
			// _gameController is set only in the branch above, so the star exists only for
			// non-disposable, touchable objects in action levels.
			if(UseFx !=null && UsePoint !=null && _gameController !=null && _gameController.LevelType == LevelType.Action)
			{
				GameObject obj = Instantiate(UseFx,UsePoint.position,Quaternion.identity) as GameObject;
				_star = obj.GetComponent<ParticleSystem>();
				_star.transform.parent = UsePoint.transform;
			}

			// A start clip with no open clip means the object enters play spent: everything is
			// hidden as on death, and the respawn delay is random, from the start clip's length up
			// to five seconds more.
			if(start && !open)
			{
				if(_glow)
				{
					_glow.enabled = false;
				}
				if(_glow2)
				{
					_glow2.enabled = false;
				}
				if(_star)
				{
					_star.maxParticles = 0;
				}
				if(TouchBox)
				{
					TouchBox.enabled = false;
				}
				if(TouchSphere)
				{
					TouchSphere.enabled = false;
				}
                
                if (NeutralLayerBox)
                {
                    NeutralLayerBox.enabled = false;
                }
                if (NeutralLayerSphere)
                {
                    NeutralLayerSphere.enabled = false;
                }
				IsReady = false;
				// Example: with a 2-second start clip the delay falls between 2 and 7 seconds;
				// with 4, Respawn plays start at 2 s, so the clip ends just as the object returns.
				StartCoroutine(Respawn(Random.Range(start.length,start.length + 5f)));
			}
			if (_triggerHolder != null) {
				_interactiveTrigger = _triggerHolder.GetComponent<OnTriggerEventsSender>();
				// Unless it is always active, the trigger starts closed and only the killing hit
				// opens it.
				if (_interactiveTrigger != null && !AlwaysActiveTrigger) {
					_interactiveTrigger.Trigger.enabled = false;
				}
			}
			// Only a positive time arms the countdown that FixedUpdate uses.
			if (_interactiveTime > 0) {
				interactiveTimer = _interactiveTime;
			}
        }

		void OnEnable(){
			// Subscribes only if OnCreate has already found the trigger; OnDisable removes the
			// same handler, so repeated enables do not stack it.
			if(_interactiveTrigger != null)
			{
				_interactiveTrigger.OnTriggerEnterEvent += OnInteractive;
			}
		}
		void OnDisable(){
			if(_interactiveTrigger != null)
			{
				_interactiveTrigger.OnTriggerEnterEvent -= OnInteractive;
			}
		}
        /// <summary>
        /// Each clip coroutine waits t minus the clip's length, so the clip finishes as the object
        /// returns; a clip longer than t starts at once.
        /// </summary>
        IEnumerator Respawn(float t)
        {
			if(start)
			{
				StartCoroutine(RespawnAnim(t - start.length,start.name));
			}
			if(close)
			{
				StartCoroutine(RespawnAnim(t - close.length,close.name));
			}
            yield return new WaitForSeconds(t);

            // Cleared so the base class can run its death explosion again on the next kill.
            exploideAfterDead = false;

            Model.Health = this.Model.MaxHealth;

            // A new bar is built because the killing hit destroyed the previous one.
            if (_createProgressBar)
            {
                CreateProgressBar();
            }

			if(TouchBox)
			{
				TouchBox.enabled = true;
			}
			if(TouchSphere)
			{
				TouchSphere.enabled = true;
			}
            
            if (NeutralLayerBox)
            {
                NeutralLayerBox.enabled = true;
            }
            if (NeutralLayerSphere)
            {
                NeutralLayerSphere.enabled = true;
            }
			if(_glow)
			{
				_glow.enabled = true;
			}
			if(_glow2)
			{
				_glow2.enabled = true;
			}
			if(_star)
			{
				_star.maxParticles = 1;
			}
            IsReady = true;
            // Undoes the switch to the Default layer made on death.
            this.gameObject.layer = _baseLayer;
        }
        IEnumerator RespawnAnim(float t ,string clip)
        {
            yield return new WaitForSeconds(t);

			// Falls back to the Animation on this object when ObjectAnimation is unassigned.
			if (ObjectAnimation == null) 
			{
				gameObject.transform.GetComponent<Animation> ().Play (clip);
			} 
            else
            {
                ObjectAnimation.Play(clip);
            }
        }

		public override void OnDamage(float damage, Attacker parent = null)
		{
			if (this._model.IsDead() || Model == null)
            {
                return;
            }
			
			// Splash hits never count against this object.
			if(parent != null)
			{
				if(parent.damageType == DamageType.Splash)
				{
					return;
				}
			}

			// With a slug type set, only that type counts, and a hit with no attacker has no type.
			// For Size, every type except Flopper counts. A rejected hit clears Eli's and the
			// assistant's aim at this object.
			if(slugTypeActive != SlugType.NONE)
			{
				if(parent == null)
				{
					return;
				}
				if(slugTypeActive == parent.slugType )
				{
					//Pass
				}
				else
				{
					if(slugTypeActive == SlugType.Size)
					{
						if(parent.slugType != SlugType.Flopper)
						{
						}
						else
						{
							ClearTarget();
							return;
						}
					}
					else
					{
						ClearTarget();
						return;
					}
				}
			}

			// Only when there is no interactive trigger does the last point go through the base
			// OnDamage, which runs the explosion that applies abilities to nearby units; with a
			// trigger, abilities reach units through OnInteractive instead.
			if (Model.Health == 1 && _interactiveTrigger == null)
            {
                base.OnDamage(1, parent);
            }
			// Each accepted hit removes exactly one point whatever damage is passed; with
			// MaxHealth 3, three hits empty it.
			Model.Health--;

			if (_model.Health <= 0)
            {
				// Only reusable objects with a nonzero RespawnTime come back.
				if(RespawnTime != 0 && !_disposable)
				{
					StartCoroutine (Respawn (RespawnTime));
				}
				if(_glow)
				{
					_glow.enabled = false;
				}
				if(_glow2)
				{
					_glow2.enabled = false;
				}
				if(_star)
				{
					_star.maxParticles = 0;
				}
				if(TouchBox)
				{
					TouchBox.enabled = false;
				}
				if(TouchSphere)
				{
					TouchSphere.enabled = false;
				}
                if (NeutralLayerBox)
                {
                    NeutralLayerBox.enabled = false;
                }
                if (NeutralLayerSphere)
                {
                    NeutralLayerSphere.enabled = false;
                }             
				IsReady = false;
                // Drops the attacker's lock on this spent object.
                if(parent != null && parent.transform != null)
                {
                    UnitController controller = parent.transform.GetComponent<UnitController>();
                    if (controller != null)
                    {
                        if (controller.AttackTarget == transform)
                        {
                            controller.AttackTarget = null;
                        }
                    }
                }

                // Moves the object off its base layer while spent; Respawn restores _baseLayer.
                gameObject.layer = LayerMask.NameToLayer("Default");
                PlayExplosionSound();

				// The stop clip is played first, then the open clip.
				if(stop)
				{
					if (ObjectAnimation == null) 
					{
						gameObject.transform.GetComponent<Animation> ().Play (stop.name);
					} 
					else 
					{
						ObjectAnimation.Play(stop.name);
					}
				}

				if(open)
				{
					if (ObjectAnimation == null) 
					{
						gameObject.transform.GetComponent<Animation> ().Play (open.name);
					} 
					else 
					{
						ObjectAnimation.Play(open.name);
					}
				}

                // The bar is destroyed after one second; Respawn builds a fresh one.
                if (_createProgressBar)
                {
                    Destroy(_progressBar.gameObject, 1);
                    Destroy(_progressBar, 1);
                }
				// Opens the trigger so units walking in receive the abilities, then closes it
				// again after _interactiveTime.
				if(_interactiveTrigger != null)
				{
					_interactiveTrigger.Trigger.enabled = true;
					StartCoroutine(DisableInterectiveTrigger( _interactiveTime));
				}
				// Without spawnPoint, the FX appears at the object's position; with one, it uses
				// the spawn point's pose and, if AttachFxParent is set, is parented so it follows.
				if (spawnPoint == null) {
					if(InteractiveFX)
					{
						Instantiate (InteractiveFX, transform.position, Quaternion.identity);
					}
				} else {
					if(InteractiveFX)
					{
						cloneFx = Instantiate (InteractiveFX, spawnPoint.position, spawnPoint.rotation) as GameObject;
						if(AttachFxParent)
						{
							cloneFx.transform.parent = spawnPoint;
						}
					}
				}
			}

            if (_progressBar != null)
            {
                _progressBar.Progress = this._model.Health / this._model.MaxHealth;
            }
        }

		/// <summary>
		/// Closes the trigger that the killing hit opened once the wait ends.
		/// </summary>
		IEnumerator DisableInterectiveTrigger(float time)
		{
			yield return new WaitForSeconds (time);
			_interactiveTrigger.Trigger.enabled = false;
		}


		/// <summary>
		/// Runs only for an always-active trigger: counts down its lifetime and, for non-disposable
		/// objects, pulses the trigger's GameObject.
		/// </summary>
		private void FixedUpdate(){
			if (AlwaysActiveTrigger && _triggerHolder != null) {
				interactiveTimer -= Time.deltaTime;
				if (!this._disposable) {
					// scanStep goes 1, 2, 3, 4; at 4 it resets and the trigger flips, so it is on
					// for four fixed steps and off for four. Each reactivation can raise fresh
					// enter events for units already inside.
					scanStep++;
					if (scanStep > 3) {
						scanStep = 0;
						if (_interactiveTrigger.Trigger.gameObject.activeSelf) {
							_interactiveTrigger.Trigger.gameObject.SetActive (false);
						} else {
							_interactiveTrigger.Trigger.gameObject.SetActive (true);
						}
					}
				}
				// Example: with _interactiveTime 3, the trigger is hidden after about three
				// seconds and AlwaysActiveTrigger is cleared, ending this loop.
				if (_interactiveTime > 0 && interactiveTimer < 0) {
					_interactiveTrigger.Trigger.gameObject.SetActive (false);
					AlwaysActiveTrigger = false;
				}
			}
		}
		private byte scanStep;

		/// <summary>
		/// Removes Eli's and the assistant's aim from this object after a rejected hit; it returns
		/// early in exactly the cases where OnCreate never looked them up.
		/// </summary>
		private void ClearTarget()
		{
			if (_disposable) {
				return;
			}
			if (TouchBox == null && TouchSphere == null) {
				return;
			}
			if (_eliController != null && _eliController.AttackTarget != null && _eliController.AttackTarget == transform) {
				_eliController.AttackTarget = null;
			}
			if (_assistant != null && _assistant.AttackTarget == transform) {
				_assistant.AttackTarget = null;
			}
		}
		/// <summary>
		/// Any collider carrying a UnitController gets every ability, with no attacker. A
		/// disposable object with an always-active trigger then hides itself, so it works once.
		/// </summary>
		private void OnInteractive(Collider collider){
			UnitController model = collider.GetComponent<UnitController>();
			if (model != null) {
				UseAbilities (model, null);
				if(_triggerHolder != null && _disposable && AlwaysActiveTrigger)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
}
