/*
 * Holds a scene unit's parts and its side. Most component properties find their component on first
 * use and add one if it is missing. StateMachine also binds itself to this controller and calls
 * Next whenever a state finishes. OnDamage routes a hit through the DamageSystem and the damage
 * listeners before lowering the model's health, and does nothing once the model is dead. ToAlly
 * and ToEnemy switch the unit's layer and the layers its view area looks for, and Hypnotize uses
 * them to swap a unit's side for a while and then swap it back.
 */
using System;
using System.Collections;
using CytaVan.Core;
using CytaVan.Core.State;
using CytaVan.UI;
using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units.AreaTrigger;
using UnityEngine;

namespace Mivezo.Game.Units
{
    /// <summary>
    /// A unit of a mission as the scene holds it: its model, its animator, its path finder, its state
    /// machine, what it sees and what it attacks. A hit lowers its model's health; knock-downs, side
    /// changes and hypnotism go through it.
    /// </summary>
    public abstract class UnitController : BaseMonoBehaviour, IDestructible
    {
        public enum UnitMovementType
        {
            Forward = 0,
            Backward = 1,
            CustomLookPoint = 2
        }

        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private int _level;
        [SerializeField]
        private float _maxHealth = 100f;
        [SerializeField]
        private bool _useDefaultConfig = true;
        [SerializeField]
        private bool _newVersionAI;
        [SerializeField]
        private Transform _moveTarget;

        /// <summary>
        /// Left for subclasses to fill and use.
        /// </summary>
        protected ProgressBarController _progressBar;

        private Transform _attackTarget;
        private UnitPathFinder _pathFinder;
        private StateMachine _stateMachine;
        private ViewAreaTrigger _viewArea;
        private DamageSystem _damageSystem;
        private BehaviorDataHolder _myBehavior;
        private bool _isFallDown;

        public event Action<float, Attacker> OnDamageRecievedEvent;

        public abstract Unit Model { get; }

        public Animator Animator
        {
            get
            {
                // Searched on this object and its children first. A unit with none gets a new
                // Animator with no controller added to its own object, so triggers set on it then
                // have no visible result.
                if (_animator == null)
                {
                    _animator = GetComponentInChildren<Animator>();
                    if (_animator == null)
                    {
                        _animator = GameObject.AddComponent<Animator>();
                    }
                }
                return _animator;
            }
        }

        public UnitPathFinder PathFinder
        {
            get
            {
                // No component is added here. Callers such as OnMove and OnCreate handle a null
                // PathFinder themselves.
                if (_pathFinder == null)
                {
                    _pathFinder = GetComponent<UnitPathFinder>();
                }
                return _pathFinder;
            }
        }

        public StateMachine StateMachine
        {
            get
            {
                if (_stateMachine == null)
                {
                    _stateMachine = GetComponent<StateMachine>();
                    // Added only when the object has none, so a state machine set up in the scene
                    // is reused.
                    if (_stateMachine == null)
                    {
                        _stateMachine = GameObject.AddComponent<StateMachine>();
                    }
                    // Binding happens once, on first access, so Next is subscribed only once.
                    // OnReleaseResource unsubscribes it only if this property was ever read.
                    _stateMachine.Controller = this;
                    _stateMachine.OnStateFinishedEvent += Next;
                }
                return _stateMachine;
            }
        }

        public ViewAreaTrigger ViewArea
        {
            get
            {
                if (_viewArea == null)
                {
                    // Found on this object or a child. A new one is added to the unit's own object
                    // only when none exists.
                    _viewArea = GetComponentInChildren<ViewAreaTrigger>();
                    if (_viewArea == null)
                    {
                        _viewArea = GameObject.AddComponent<ViewAreaTrigger>();
                    }
                }
                return _viewArea;
            }
        }

        public DamageSystem DamageSystem
        {
            get
            {
                if (_damageSystem == null)
                {
                    // Added when missing, so OnDamage can always record a hit through it.
                    _damageSystem = GetComponent<DamageSystem>();
                    if (_damageSystem == null)
                    {
                        _damageSystem = GameObject.AddComponent<DamageSystem>();
                    }
                }
                return _damageSystem;
            }
        }

        /// <summary>
        /// The behaviour tree's data of a unit on the new AI.
        /// </summary>
        public BehaviorDataHolder MyBehavior
        {
            get
            {
                if (_myBehavior == null)
                {
                    // Null on units without behaviour data. The effects check it before touching
                    // its Effects.
                    _myBehavior = GetComponent<BehaviorDataHolder>();
                }
                return _myBehavior;
            }
        }

        public bool NewVersionAI
        {
            get { return _newVersionAI; }
        }

        /// <summary>
        /// Where the unit is ordered to go; a point of its own when the scene gives none.
        /// </summary>
        public Transform MoveTarget
        {
            get
            {
                // A new root scene object, named after the unit, is placed where the unit stands
                // on first access. An order given before any target is set therefore leads to the
                // unit's current position.
                if (_moveTarget == null)
                {
                    _moveTarget = new GameObject(name + "MoveTarget").transform;
                    _moveTarget.position = Transform.position;
                }
                return _moveTarget;
            }
        }

        public virtual Transform AttackTarget
        {
            get { return _attackTarget; }
            set
            {
                // Setting the same target again returns early, so OnAttackTargetChanged runs only
                // on a real change, including a change to null.
                if (_attackTarget == value)
                {
                    return;
                }
                _attackTarget = value;
                OnAttackTargetChanged();
            }
        }

        public int Level
        {
            get { return _level; }
        }

        public float MaxHealth
        {
            get { return _maxHealth; }
        }

        public bool UseDefaultConfig
        {
            get { return _useDefaultConfig; }
        }

        public float SocialRadius
        {
            // Without a model, the radius reads as 0 and writes are dropped.
            get { return Model != null ? Model.SocialRadius : 0f; }
            set
            {
                if (Model != null)
                {
                    Model.SocialRadius = value;
                }
            }
        }

        public bool IsFallDown
        {
            get { return _isFallDown; }
        }

        public void SetAttackTarget(Transform target)
        {
            AttackTarget = target;
        }

        /// <summary>
        /// The unit walks with its path finder to its move target at the speed given (0: it stays).
        /// </summary>
        public void OnMove(float speed)
        {
            if (PathFinder == null)
            {
                return;
            }
            // Model is read without a check, so a unit must have its model before it is moved. The
            // speed goes to both the model and the path finder, and canMove is switched on at
            // every call.
            Model.CurrentSpeed = speed;
            PathFinder.target = MoveTarget;
            PathFinder.speed = speed;
            PathFinder.canMove = true;
            // A new path is requested on every call.
            PathFinder.SearchPath();
        }

        public void SetLevel(int level)
        {
            _level = level;
        }

        public void SetMaxHealth(float maxHealth)
        {
            // Only the stored value changes here; the model's current health is not touched.
            _maxHealth = maxHealth;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // Reading ViewArea here makes sure the view trigger exists, adding one if needed,
            // before its events are subscribed.
            ViewArea.OnTriggerEnterEvent += OnPlayerAreaEnter;
            ViewArea.OnTriggerExitEvent += OnPlayerAreaExit;
            // A target already set on the path finder is kept; only a missing one is replaced by
            // MoveTarget.
            if (PathFinder != null && PathFinder.target == null)
            {
                PathFinder.target = MoveTarget;
            }
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
            // The backing fields are used instead of the properties, so releasing never creates
            // components just to unsubscribe from them.
            if (_viewArea != null)
            {
                _viewArea.OnTriggerEnterEvent -= OnPlayerAreaEnter;
                _viewArea.OnTriggerExitEvent -= OnPlayerAreaExit;
            }
            if (_stateMachine != null)
            {
                _stateMachine.OnStateFinishedEvent -= Next;
            }
        }

        protected virtual void OnPlayerAreaEnter(Transform item)
        {
        }

        protected virtual void OnPlayerAreaExit(Transform item)
        {
        }

        protected virtual void OnAttackTargetChanged()
        {
        }

        /// <summary>
        /// Called when the current state finishes by itself, to choose the next.
        /// </summary>
        public virtual void Next(MonoState previousState)
        {
        }

        /// <summary>
        /// A hit on a living unit: it is recorded, told to the listeners, and taken off the health.
        /// </summary>
        public virtual void OnDamage(float damage, Attacker attacker = null)
        {
            // Dead units, or units without a model, take no damage and raise no event. A hit that
            // takes health below zero still lands, since nothing here clamps the health.
            if (Model == null || Model.IsDead())
            {
                return;
            }
            // The DamageSystem record and the listeners run before health is lowered, so they see
            // the health as it was before this hit.
            OnDamageRecieved(damage, attacker);
            Model.Health -= damage;
        }

        protected void OnDamageRecieved(float damage, Attacker attacker)
        {
            DamageSystem.AddDamage(damage, attacker);
            if (OnDamageRecievedEvent != null)
            {
                OnDamageRecievedEvent(damage, attacker);
            }
        }

        public virtual void OnFallDown()
        {
            // The flag is set before the trigger, so IsFallDown is true from the moment of the
            // call.
            _isFallDown = true;
            Animator.SetTrigger("FallDown");
        }

        /// <summary>
        /// No stand-up animation plays here, so the unit is up at once.
        /// </summary>
        public virtual void OnStandUp()
        {
            Animator.SetTrigger("StandUp");
            // OnStandUpComplited is where the flag is cleared, so a subclass that overrides it
            // without calling the base keeps the unit marked as fallen.
            OnStandUpComplited();
        }

        protected virtual void OnStandUpComplited()
        {
            _isFallDown = false;
        }

        /// <summary>
        /// The unit joins the player's side and looks for enemies.
        /// </summary>
        public void ToAlly()
        {
            // The layer is set on this object only, not on its children.
            GameObject.layer = LayerMask.NameToLayer("AllyLayer");
            ViewArea.SetTargetLayers("EnemyLayer");
            // The seen items and the target are cleared so that no unit of the side just joined
            // stays listed or attacked.
            ViewArea.Items.Clear();
            AttackTarget = null;
        }

        /// <summary>
        /// The unit joins the enemies' side and looks for the player and the allies.
        /// </summary>
        public void ToEnemy()
        {
            GameObject.layer = LayerMask.NameToLayer("EnemyLayer");
            ViewArea.SetTargetLayers("AllyLayer");
            ViewArea.Items.Clear();
            AttackTarget = null;
        }

        /// <summary>
        /// Hypnotism of a unit on the new AI: it changes side for the time given, then changes back
        /// unless it has died.
        /// </summary>
        public void HypnotizmEffect(UnitController caster, float time, GameObject particleEffect)
        {
            // Runs as a coroutine on this unit. If this object is disabled or destroyed before the
            // time ends, the coroutine stops, and the side is not switched back.
            StartCoroutine(Hypnotize(caster, time, particleEffect));
        }

        private IEnumerator Hypnotize(UnitController caster, float time, GameObject particleEffect)
        {
            GameObject effect = null;
            if (particleEffect != null)
            {
                // The effect object is parented to the unit so it follows it for the whole time.
                effect = Instantiate(particleEffect, Transform.position, Quaternion.identity) as GameObject;
                effect.transform.parent = Transform;
            }
            // The side is read from the layer. Any unit not on the enemy layer, a neutral one
            // included, becomes an enemy, and later becomes an ally rather than returning to its
            // first layer.
            bool wasEnemy = GameObject.layer == LayerMask.NameToLayer("EnemyLayer");
            if (wasEnemy)
            {
                ToAlly();
            }
            else
            {
                ToEnemy();
            }
            // Clears the caster's target when it is this unit, so the caster does not keep
            // attacking the unit it just turned.
            if (caster != null && caster.AttackTarget == Transform)
            {
                caster.AttackTarget = null;
            }
            yield return new WaitForSeconds(time);
            // The effect object goes when the time is up, whether or not the unit is still alive.
            if (effect != null)
            {
                Destroy(effect);
            }
            // A unit that died during the time keeps the side it had when it died.
            if (Model != null && !Model.IsDead())
            {
                if (wasEnemy)
                {
                    ToEnemy();
                }
                else
                {
                    ToAlly();
                }
            }
        }
    }
}
