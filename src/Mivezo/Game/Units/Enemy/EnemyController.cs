using CytaVan.Core;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Game.Controller;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.ConfigStrategy;
using Mivezo.Game.Units.Slugs;
using UnityEngine;

namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// An enemy humanoid: its kind, its model built by its configuration strategy (the enemies'
    /// configuration of its kind at its level, or at the player's slug level when adaptive; health
    /// from its prefab when it takes no default configuration; armour and blaster from its prefab
    /// outside training), the ways it walks (its patrol path, and a move path it walks once first), how
    /// it fights (from cover, or from war points around its target) and shoots, and its death, which
    /// comes once, on the hit that takes its last health, and is counted as a kill.
    /// </summary>
    public abstract class EnemyController : HumanoidController
    {
        // Seconds a fired slug flies before it is gone.
        private const float FLOPPER_LIFE_TIME = 5f;
        private const float SPECIAL_SLUG_LIFE_TIME = 15f;

        [SerializeField]
        private bool _useAdaptiveConfig;
        [SerializeField]
        private PatrolPath _patrolPath;
        [SerializeField]
        private MovePath _movePath;
        [SerializeField]
        private float _moveToWarPointChance = 0.5f;
        [SerializeField]
        private float _waitInWarPointTime = 2f;
        /// <summary>
        /// Seconds the enemy stays behind cover between two shots; with none it never hides.
        /// </summary>
        [SerializeField]
        protected float _hideTime;

        private Humanoid _model;
        private int _movePathIndex;

        public virtual EnemyType mEnemyType
        {
            get { return EnemyType.None; }
        }

        public override Unit Model
        {
            get { return _model; }
        }

        public bool UseAdaptiveConfig
        {
            get { return _useAdaptiveConfig; }
        }

        public PatrolPath PatrolPath
        {
            get { return _patrolPath; }
        }

        public MovePath MovePath
        {
            get { return _movePath; }
        }

        /// <summary>
        /// The point of the move path the enemy has come to; at the point count the path is done.
        /// </summary>
        public int MovePathIndex
        {
            get { return _movePathIndex; }
            set { _movePathIndex = value; }
        }

        /// <summary>
        /// The chance (0 to 1) that a fighting enemy runs to a war point around its target.
        /// </summary>
        public float MoveToWarPointChance
        {
            get { return _moveToWarPointChance; }
        }

        /// <summary>
        /// Seconds the enemy fights from a war point before it chooses again.
        /// </summary>
        public float WaitInWarPointTime
        {
            get { return _waitInWarPointTime; }
            set { _waitInWarPointTime = value; }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            CreateModel();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_model != null && _model.ViewRadius > 0f)
            {
                ViewArea.SetRadius(_model.ViewRadius);
            }
        }

        /// <summary>
        /// The strategy that builds the model from the configuration and the prefab's values.
        /// </summary>
        protected virtual IUnitConfigStrategy<Humanoid> GetConfigStrategy()
        {
            return new EnemyConfigStrategy(this);
        }

        /// <summary>
        /// Its strategy builds the model into the field, so that a boss's slugs, set while it is
        /// built, land on it; the Flopper and the prefab's slugs it has none of yet come at its level.
        /// </summary>
        private void CreateModel()
        {
            GetConfigStrategy().LoadConfiguration(ref _model);
            _model.Level = Level;
            _model.AddSlug(new Slug(SlugType.Flopper, Level));
            foreach (SlugType type in AvailableSlugs)
            {
                if (_model.GetSlug(type) == null)
                {
                    _model.AddSlug(new Slug(type, Level));
                }
            }
        }

        /// <summary>
        /// Whether there is cover near enough to hide from the attack target behind.
        /// </summary>
        public bool CanHide()
        {
            if (_hideTime <= 0f || AttackTarget == null)
            {
                return false;
            }
            return MonoSingleton<CoverSystem>.Instance.GetOptimalNode(Transform, AttackTarget, CoverSystem.COVER_RADIUS) != null;
        }

        /// <summary>
        /// Sends the enemy to the point at the speed: an enemy on the new AI gets it as a move order
        /// for its behaviour tree; one on the state machine goes there, then takes up its way again.
        /// </summary>
        public void MoveTo(Transform point, float speed)
        {
            MoveTo(point.position, speed);
        }

        /// <summary>
        /// Sends the enemy to the point at its own run speed.
        /// </summary>
        public void MoveTo(Vector3 point)
        {
            MoveTo(point, Model.RunSpeed);
        }

        public void MoveTo(Vector3 point, float speed)
        {
            if (NewVersionAI && MyBehavior != null)
            {
                MyBehavior.Me.Movement.MovePoint.position = point;
                MyBehavior.Me.Movement.Speed = speed;
                MyBehavior.Me.Movement.IsMoveOrderRecieved = true;
                return;
            }
            StateMachine.ChangeState<MoveState>(point, speed);
        }

        public void SetViewRadius(float radius)
        {
            if (_model != null)
            {
                _model.ViewRadius = radius;
            }
            ViewArea.SetRadius(radius);
        }

        /// <summary>
        /// The slug of the next shot: the Flopper.
        /// </summary>
        protected virtual Slug ChooseSlug()
        {
            return _model != null ? _model.GetSlug(SlugType.Flopper) : null;
        }

        /// <summary>
        /// Shoots the slug it chooses at one of the attack target's hit points when the blaster is
        /// ready and the slug loaded; true when it fired.
        /// </summary>
        public bool Fire()
        {
            Slug slug = ChooseSlug();
            if (AttackTarget == null || ShotPoint == null || slug == null || !slug.Available || NextFire > Time.time)
            {
                return false;
            }
            HitMarker marker = AttackTarget.GetComponent<HitMarker>();
            Transform target = marker != null ? marker.GetRandomMarker() : AttackTarget;
            Vector3 velocity = (target.position - ShotPoint.position).normalized;
            GameObject slugObject = Instantiate(GameFactory.GetSlugPrefab(slug.Type), ShotPoint.position, velocity != Vector3.zero ? Quaternion.LookRotation(velocity) : ShotPoint.rotation) as GameObject;
            slugObject.layer = LayerMask.NameToLayer("EnemySlugLayer");
            SlugController slugController = slugObject.GetComponent<SlugController>();
            slugController.SetVelocity(velocity);
            slugController.SetSlug(slug);
            slugController.SetStrategy(new EnemySlugStrategy(slugController, new int[]
            {
                LayerMask.NameToLayer("AllyLayer"),
                LayerMask.NameToLayer("NeutralLayer"),
                LayerMask.NameToLayer("PassiveLayer")
            }));
            slugController.Parent = this;
            slugController.Target = target;
            slugController.SelfDestruction(slug.Type == SlugType.Flopper ? FLOPPER_LIFE_TIME : SPECIAL_SLUG_LIFE_TIME);
            Animator.SetTrigger("OnFire");
            PlaySlugShotSound(slug.Type);
            slug.Available = false;
            ReloadSlug(slug);
            UpdateNextFire();
            return true;
        }

        public override void OnDamage(float damage, Attacker attacker = null)
        {
            if (Model == null || Model.IsDead())
            {
                return;
            }
            base.OnDamage(damage, attacker);
            _model.Health -= damage;
            if (_model.IsDead())
            {
                MonoSingleton<MissionStatisticsController>.Instance.OnEnemyKilled(attacker, this);
                OnKilled();
            }
        }

        public virtual void OnKilled()
        {
            AttackTarget = null;
        }
    }
}
