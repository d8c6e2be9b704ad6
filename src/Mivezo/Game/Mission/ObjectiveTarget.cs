/*
 * Runs one mission objective in the scene. It wraps an `Objective` model, sets the model's active
 * and complete flags, shows a pulsing ground marker while the objective is active and on screen,
 * and reports each result to the level item and the objective UI. `Awake` builds the model and
 * observes it, and finds the level item, the completion message view and the checkbox for this
 * objective's type. `Start` observes each previous objective, so this one activates once all of
 * them are complete. `Update` checks screen visibility every frame and calls the `OnUpdate` hook
 * every 0.1 s, after a first wait of 1 s; subclasses extend the flow through `OnCreate`,
 * `OnStart`, `OnActivate` and `OnUpdate`.
 */
namespace Mivezo.Game.Mission
{
    using System.Collections;
    using System.Collections.Generic;
    using CytaVan.Core;
    using CytaVan.Core.Sound;
    using CytaVan.Domain.Observer;
    using Mivezo.Configuration;
    using Mivezo.Domain.Game;
    using Mivezo.Domain.Game.Mission;
    using Mivezo.Domain.Game.Units;
    using Mivezo.Domain.Game.UI;
    using Mivezo.Game.Units;
    using Mivezo.UI.Game;
    using UnityEngine;

    public class ObjectiveTarget : MonoBehaviour, IObserver
    {
        /// <summary>
        /// Delay after `Awake` before the first `OnUpdate` call.
        /// </summary>
        private const float WAIT_TIME = 1f;
        /// <summary>
        /// Minimum seconds between two `OnUpdate` calls once the initial wait has passed.
        /// </summary>
        private const float UPDATE_TIME = 0.1f;
        /// <summary>
        /// Read only in `Awake`, where it turns on warnings about a missing or non-trigger
        /// collider; `OnTriggerEnter` completes the objective whether or not this is set.
        /// </summary>
        [SerializeField]
        private bool _isAutoComplete;
        /// <summary>
        /// Initial active state handed to the `Objective` model; the `Active` setter keeps it equal
        /// to the model's flag.
        /// </summary>
        [SerializeField]
        private bool _isActive;
        [SerializeField]
        private Collider _trigger;
        [SerializeField]
        private ObjectiveType _type = ObjectiveType.Auxiliary; 
        [SerializeField]
        private GameObject _radarMarker;
        [SerializeField]
        private SoundContainer _objectiveSound;
        /// <summary>
        /// Objectives that must all be complete before this one activates itself; null entries are
        /// ignored everywhere.
        /// </summary>
        [SerializeField]
        private List<ObjectiveTarget> _prevObjectives = new List<ObjectiveTarget>();
        [SerializeField]
        private bool _playSound = true;
        [SerializeField]
        private bool _showMarker = true;
        [SerializeField]
        private bool _showTargetMarker = true;
        [SerializeField]
        private bool _showCompleteMessage = false;

        private Objective _model;

        private GameObject _targetMarker;

        private Transform _transform;

        private Camera _mainCamera;

        /// <summary>
        /// Time at or after which `Update` may next call `OnUpdate`.
        /// </summary>
        private float _nextUpdate;

        private LevelItem _currentLevelItem;

        // Auto complete
        [SerializeField]
        private string _tagForTrigger = "Player";

        [SerializeField]
        protected string _descriptionKey;

        public event System.Action OnObjectiveCompleteEvent;

        public event System.Action OnObjectiveSetActiveEvent;

        protected ObjectiveCompleteMessageView _objectiveCompleteMessage;

        protected ObjectiveCheckboxController _objectiveCheckbox;

        public GameObject RadarMarker
        {
            get
            {
                return this._radarMarker;
            }
        }

        /// <summary>
        /// Returns null when sound is turned off, so callers only need a null check.
        /// </summary>
        public SoundContainer ObjectiveSound
        {
            get
            {
                if (this._playSound)
                {
                    return this._objectiveSound;
                }
                return null;
            }
        }

        public bool Active
        {
            get
            {
                return this._model.IsActive;
            }
            // `OnActivate` runs only on a false-to-true change of the model flag. The set-active
            // event fires on every assignment, before the flags change, so its handlers still read
            // the old value.
            set
            {
                if (!this._model.IsActive && value)
                {
                    this.OnActivate();
                }
                if (this.OnObjectiveSetActiveEvent != null)
                {
                    this.OnObjectiveSetActiveEvent();
                }
                this._isActive = value;
                this._model.IsActive = value;
            }
        }

        public bool Completed
        {
            get
            {
                return this._model.IsComplete;
            }
            // A first `true` raises the complete event, deactivates the objective and records
            // Complete for this objective type. It then shows or hides `_someObject` and, for the
            // Main objective, makes Eli invulnerable. A `false` records Failed instead. Either
            // branch can show the result message, and `IsComplete` is written last, so the
            // complete-event handlers still see the objective as incomplete.
            set
            {
                ObjectiveMessageState state;

                if (!this._model.IsComplete && value)
                {
                    if (this.OnObjectiveCompleteEvent != null)
                    {
                        this.OnObjectiveCompleteEvent();
                    }

                    // Deactivating first also runs the set-active event before the status is
                    // recorded.
                    this.Active = false;
                    LevelItem.SetNewObjectiveStatus((int)this._type, (int)LevelItemObjectiveState.Complete);

                    if (this._someObject != null)
                    {
                        if (this._doAfterComplite == DoAfter.Disable)
                        {
                            this._someObject.SetActive(false);
                        }
                        else
                            if (this._doAfterComplite == DoAfter.Enable)
                            {
                                this._someObject.SetActive(true);
                            }
                    }

                    state = ObjectiveMessageState.Complete;

                    if (this._type == ObjectiveType.Main)
                    {
                        GameController gameController = FindObjectOfType<GameController>();

                        if (gameController.Model != null)
                        {
                            gameController.Model.Eli.Invulnerability = true;
                        }
                    }
                }
                else
                {
                    this.Active = false;
                    LevelItem.SetNewObjectiveStatus((int)this._type, (int)LevelItemObjectiveState.Failed);

                    state = ObjectiveMessageState.Fail;
                }

                // The description is looked up by the current scene name and the objective type,
                // localized, and then shown for 5 seconds.
                if (this._showCompleteMessage)
                {
                    string objectiveDescription = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetObjectiveDescription(this._currentLevelItem.Scene.Name, (int)this._type);
                    this._objectiveCompleteMessage.Description = MonoSingleton<Localization>.Instance.GetValueByKey(objectiveDescription);
                    this._objectiveCompleteMessage.SetState(state);
                    this._objectiveCompleteMessage.Show(true);

                    this.StartCoroutine(this.HideMessage(5f));
                }

                this._model.IsComplete = value;
            }
        }

        /// <summary>
        /// Hides the shared result message after `time` seconds, without checking whether another
        /// objective has shown it again in the meantime.
        /// </summary>
        IEnumerator HideMessage(float time)
        {
            yield return new WaitForSeconds(time);
            this._objectiveCompleteMessage.Show(false);
        }

        public Objective Model
        {
            get
            {
                return this._model;
            }
        }

        public bool ShowMarker
        {
            get
            {
                return this._showMarker;
            } 
        }

        /// <summary>
        /// Hook for subclasses, called from the `Active` setter only when the objective turns from
        /// inactive to active.
        /// </summary>
        protected virtual void OnActivate()
        {
        }

        protected virtual void OnCreate()
        {
        }

        /// <summary>
        /// The order of steps matters here: `_transform` must be cached before
        /// `CreateObjectiveMarker` reads its position, and the model must exist before the marker
        /// reads `IsActive`.
        /// </summary>
        private void Awake()
        {
            this._transform = this.transform;

            var scene = FindObjectOfType<Mivezo.Scene.MivezoSceneController>();
            var model = MonoSingleton<Mivezo.App.AppController>.Instance.Model;

            // With a scene controller present, the level item is chosen by the controller's type;
            // otherwise it comes from the mission in the current mission settings.
            if (scene != null)
            {
                this._currentLevelItem = model.GetLevelItem(scene.GetType());
            }
            else
            {
                this._currentLevelItem = model.GetLevelItem(model.MissionSetting.Mission);
            }
            

            this._model = new Objective(this._type, this._isActive);
            this._model.AddObserver(this);

            // Only logs a warning; the objective still runs without a usable trigger.
            if (this._isAutoComplete && this._trigger == null)
            {
                Collider collider = this.gameObject.GetComponent<Collider>(); 
                if (collider == null)
                {
                    Debug.LogWarning(string.Format("{0}: {1}", this.GetType(), " Couldn't found trigger for auto complete target"));
                }
                else if (!collider.isTrigger)
                {
                    Debug.LogWarning(string.Format("{0}: {1}", this.GetType(), " Auto complete target is not trigger"));
                }
            }

            this.CreateObjectiveMarker();

            if (this._radarMarker == null)
            {
                // Falls back to the default radar item prefab when none is assigned.
                this._radarMarker = Resources.Load("Prefabs/UI/Games/RadarItem") as GameObject;
            }

            this.OnCreate();

            this._nextUpdate = Time.time + WAIT_TIME;

            var inGameView = FindObjectOfType<InGameView>();

            if (inGameView != null)
            {
                this._objectiveCompleteMessage = inGameView.ObjectiveCompleteMessage;
            }

            var objectives = FindObjectOfType<ObjectivesView>();
            
            if (objectives != null)
            {
                // Only the Main and the two Bonus types get a checkbox; the remaining types, such
                // as Auxiliary, leave `_objectiveCheckbox` null.
                switch (this._type)
                {
                    case ObjectiveType.Main:
                        this._objectiveCheckbox = objectives.MainObjective;
                        break;
                    case ObjectiveType.BonusFirst:
                        this._objectiveCheckbox = objectives.BonusObjectiveFirst;
                        break;
                    case ObjectiveType.BonusSecond:
                        this._objectiveCheckbox = objectives.BonusObjectiveSecond;
                        break;
                }   
            }
        }

        /// <summary>
        /// Chooses what happens to `_someObject` on completion; only `Disable` and `Enable` act,
        /// and any other value leaves the object as it is.
        /// </summary>
        [SerializeField]
        private DoAfter _doAfterComplite;

        [SerializeField]
        private GameObject _someObject;

        /// <summary>
        /// Instantiates the marker prefab as a child of this target, lifted 0.01 units above its
        /// origin, and then sets the marker's visibility from the model.
        /// </summary>
        private void CreateObjectiveMarker()
        {
            var markerPrefab = Resources.Load("Prefabs/UI/ObjectiveTargetMarker") as GameObject;
            this._targetMarker = Instantiate(markerPrefab, this._transform.position, Quaternion.identity) as GameObject;
            this._targetMarker.transform.parent = this._transform;
            this._targetMarker.transform.localPosition = Vector3.zero + Vector3.up * 0.01f;

            this.EnableTargetMarker();

        }     
        
        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Subscribing here rather than in `Awake` means that every previous objective has already
        /// built its model in its own `Awake`.
        /// </summary>
        private void Start()
        {
            foreach (var objective in this._prevObjectives)
            {
                if (objective != null)
                {
                    objective.Model.AddObserver(this);
                }
            }

            this._mainCamera = Camera.main;

            // Add description to objective checkbox view.
            if (this._objectiveCheckbox != null)
            {
                // Fills the checkbox with the configured description for this scene and type, and
                // starts it as unset.
                string objectiveDescription = MonoSingleton<GameConfiguration>.Instance.LevelsConfigurationManager.GetObjectiveDescription(this._currentLevelItem.Scene.Name, (int)this._type);
                this._objectiveCheckbox.View.SetMessage(objectiveDescription);
                this._objectiveCheckbox.State = ObjectiveCheckboxState.Unset;
            }

            this.OnStart();
        }

        /// <summary>
        /// A change on this objective's own model refreshes the marker. A change on any other
        /// `Objective`, which here means a previous objective, activates this one once every
        /// non-null previous objective is complete.
        /// </summary>
        public virtual void OnObjectChanged(object observable)
        {
            if (observable is Mivezo.Domain.Game.Mission.Objective)
            {
                {
                    if ((observable as Objective).Equals(this._model))
                    {
                        this.EnableTargetMarker();
                    }
                    else
                    {
                        foreach (var objective in this._prevObjectives)
                        {
                            if (objective != null && !objective.Model.IsComplete)
                            {
                                // A single incomplete previous objective is enough to keep this
                                // one waiting.
                                return;
                            }
                        }

                        if (!this.Active)
                        {
                            this.Active = true;                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The marker is visible only when target markers are on, the model is active and the model
        /// is flagged as visible.
        /// </summary>
        private void EnableTargetMarker()
        {
            if (!this._showTargetMarker || !this._model.IsActive)
            {
                this._targetMarker.SetActive(false);
                return;
            }

            if (this._model.IsVisible)
            {
                this._targetMarker.SetActive(true);
            }
            else
            {
                this._targetMarker.SetActive(false);
            }
        }

        protected virtual void OnUpdate()
        {
        }

        private void Update()
        {
            if (this._mainCamera == null)
            {
                this._mainCamera = Camera.main;
            }

            // Once the model is complete, visibility tracking and the `OnUpdate` hook both stop.
            if (this._model == null || this._model.IsComplete)
            {
                return;
            }

            if (this._mainCamera != null)
            {
                // Viewport coordinates run from 0 to 1 across the camera view. For example, (0.5,
                // 1.2) lies above the top edge and counts as not visible.
                Vector3 screenPosition = this._mainCamera.WorldToViewportPoint(this._transform.position);

                if (screenPosition.x > 1f || screenPosition.x < 0f || screenPosition.y > 1f || screenPosition.y < 0f)
                {
                    this.OnVisible(false);
                }
                else
                {
                    this.OnVisible(true);
                }
            }

            if (this._nextUpdate <= Time.time)
            {
                this.OnUpdate();
                this._nextUpdate = Time.time + UPDATE_TIME;
            }
        }

        /// <summary>
        /// Completes on the first tagged collider that enters while the objective is active and not
        /// yet complete.
        /// </summary>
        protected virtual void OnTriggerEnter(Collider item)
        {
            if (item.gameObject.tag == this._tagForTrigger && !this.Model.IsComplete && this.Active)
            {
                Completed = true;
            }
        }

        protected virtual void OnTriggerExit(Collider item)
        {
        }

        /// <summary>
        /// Unregisters from its own model and from every previous objective it observed in `Start`.
        /// </summary>
        protected virtual void OnDestroy()
        {
            this._model.RemoveObserver(this);

            foreach (var objective in this._prevObjectives)
            {
                if (objective != null)
                {
                    objective.Model.RemoveObserver(this);
                }
            }
        }

        /// <summary>
        /// With target markers off, `true` is never written, so `IsVisible` can only become false.
        /// The model is written only when the value actually changes.
        /// </summary>
        private void OnVisible(bool visible)
        {
            if (!this._showTargetMarker && visible)
            {
                return;
            }

            if (this.Model.IsVisible != visible)
            {
                this.Model.IsVisible = visible;
            }
        }
    }
}
