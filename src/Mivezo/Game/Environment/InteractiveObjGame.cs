using UnityEngine;

namespace Mivezo.Game.Environment
{
	public class InteractiveObjGame : EnvironmentController {
		public GameObject mostController;

		public SkinnedMeshRenderer _glow;
		
		private ParticleSystem _star;
		
		public BoxCollider TouchBox;
		
		public SphereCollider TouchSphere;

		public GameObject FX;

		

		private Game.Units.Ally.EliController _eliController;



		protected CytaVan.UI.ProgressBarController _progressBar;
		[SerializeField]
		private bool _createProgressBar = false;
		[SerializeField]
		private Vector3 _porgressBarPosition;
		[SerializeField]
		private Vector3 _progressBarScale;
		private GameObject progressBarPrefab;

		[SerializeField]
		private CytaVan.Core.Sound.SoundContainer _explosionSound;

		public GameObject UseFx;
		public Transform UsePoint;

		private Game.Units.Ally.Assistant.AssistantController[] _assistant;

		private int _baseLayer;

		/// <summary>
		/// Caches the starting layer for Respawn, looks up Eli and all assistants once so a
		/// destroyed object can clear their targets, and attaches the UseFx particle instance to
		/// UsePoint so it follows that point.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();
			_baseLayer = gameObject.layer;
			_eliController = GameObject.FindObjectOfType<Game.Units.Ally.EliController>();
			_assistant = GameObject.FindObjectsOfType<Game.Units.Ally.Assistant.AssistantController>();
			if (UseFx != null && UsePoint != null)
			{
				GameObject _obj = Instantiate(UseFx,UsePoint.position,Quaternion.identity) as GameObject;
				_star= _obj.GetComponent<ParticleSystem>();
				_star.transform.parent = UsePoint.transform;
			}
			if(_createProgressBar)
			{
				// The prefab is loaded only when the bar is enabled, so CreateProgressBar must not
				// be called otherwise.
				progressBarPrefab = Resources.Load("Prefabs/UI/LineProgressBar") as GameObject;
				CreateProgressBar();
			}
		}
		
		protected override void OnStart()
		{
			if(_explosionSound != null)
			{
				_explosionSound.RegisterInSoundManager();
			}
		}

		/// <summary>
		/// Undoes what the zero-health branch of OnDamage did: full health, a new bar to replace
		/// the destroyed one, colliders and glow back on, and the saved layer restored.
		/// </summary>
		public void Respawn()
		{
			_model.Health = _model.MaxHealth;
			if(_createProgressBar)
				CreateProgressBar();
			if (TouchBox)
			{
				TouchBox.enabled = true;
			}
			if (TouchSphere)
			{
				TouchSphere.enabled = true;
			}
			transform.GetComponent<Animation>().Stop();
			_glow.enabled = true;
			gameObject.layer = _baseLayer;
		}


		protected void CreateProgressBar()
		{
			_progressBar = (Instantiate(progressBarPrefab)as GameObject).GetComponent<CytaVan.UI.ProgressBarController>();
			// The bar's first child starts on layer 30 and is moved to layer 1 by the first
			// counted hit in OnDamage.
			_progressBar.gameObject.transform.GetChild(0).gameObject.layer = 30;
			_progressBar.transform.parent = transform;
			_progressBar.transform.localPosition = _porgressBarPosition;
			_progressBar.transform.localScale = _progressBarScale;
			_progressBar.Progress = _model.Health/_model.MaxHealth;
			_progressBar.Color = Color.yellow;
		}
		/// <summary>
		/// The damage amount is ignored: each accepted hit takes exactly one health, so an object
		/// with MaxHealth 3 breaks on the third non-splash hit. Hits with no model, at zero health
		/// or from splash attackers change nothing.
		/// </summary>
		public override void OnDamage(float damage, Attacker parent = null)
		{

			if (Model == null)
			{
				return;
			}
			if (_model.Health <= 0)
				return;

			if(parent!= null && parent.damageType == DamageType.Splash)
			return;
			
			if(_createProgressBar)
			{
				_progressBar.gameObject.transform.GetChild(0).gameObject.layer = 1;
			}
			
			_model.Health --;
			if(_model.Health == 0)
			{		
				_glow.enabled = false;
				if (TouchBox)
				{
					TouchBox.enabled = false;
				}
				if (TouchSphere)
				{
					TouchSphere.enabled = false;
				}
				gameObject.layer =  LayerMask.NameToLayer("Default");
				// Clearing these targets keeps Eli and the assistants from attacking an object
				// that can no longer be hit.
				if(_eliController.AttackTarget != null && _eliController.AttackTarget == transform)
					  _eliController.AttackTarget = null;

				if(_assistant.Length > 0)
				{
					for(int i=0; i < _assistant.Length ; i++)
					{
						if(_assistant[i].AttackTarget == transform)
							_assistant[i].AttackTarget = null;
						
					}
				}
				if (_star != null)
				{
					// Setting the particle cap to zero hides the use effect without destroying it,
					// so it can still be used after Respawn.
					_star.maxParticles = 0;
				}
				
				transform.GetComponent<Animation>().Play("error_weit");
				PlayExplosionSound();
				if (mostController) {
					mostController.SendMessage("Temp");
				}
				if(_createProgressBar)
				{
					// The one-second delay leaves the bar in place, so the update below still
					// shows it at zero before it disappears.
					Destroy(_progressBar.gameObject,1);
					Destroy(_progressBar , 1);
				}
				if(FX)
				{
					Instantiate(FX,transform.position,Quaternion.identity);
				}
				
			}
			if(_createProgressBar && _progressBar != null)
				_progressBar.Progress = _model.Health / _model.MaxHealth;

		}
		
		/// <summary>
		/// Returns null when no explosion sound is assigned.
		/// </summary>
		public CytaVan.Core.Sound.SoundItem PlayExplosionSound()
		{
			return _explosionSound != null ? _explosionSound.Play() : null;
		}
	}
}
