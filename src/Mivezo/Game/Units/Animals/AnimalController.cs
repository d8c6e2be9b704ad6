/*
 * Base controller for animal units that binds a domain animal model to the scene and observes both
 * that model and the game model. OnCreate loads the model through AnimalConfigStrategy, configures
 * the path finder and builds a health bar; OnStart then registers as an observer, so the model has
 * to be loaded by then. Model changes refresh the health bar or, once the animal is dead, run
 * OnKilled, which rolls the loot table and removes the bar. During cut scenes the view area
 * shrinks to zero, and otherwise it uses the model's view radius. OnReleaseResource undoes both
 * observer registrations.
 */
namespace Mivezo.Game.Units.Animals
{
    using CytaVan.Core;
    using CytaVan.Domain.Observer;
    using CytaVan.UI;

    using Game.Controller;

    using Mivezo.Configuration;
    using Mivezo.Domain;
    using Mivezo.Game.Mission;
    using Mivezo.Game.Units.ConfigStrategy;
    using Mivezo.UI.Game;

    using UnityEngine;

    [System.Serializable]
    public abstract class AnimalController : UnitController, IObserver
    {
        [SerializeField]
        private PatrolPath _patrolPath;

        /// <summary>
        /// Index into the patrol path, stored here only for reading and writing through
        /// MovePathIndex.
        /// </summary>
        private int _movePathIndex;

        [SerializeField]
        private Aggression _aggression;

        private Mivezo.Domain.Game.Units.Animal _model;

        protected float _attackDistance;
        /// <summary>
        /// Loot table rolled by DropItems when the animal is killed.
        /// </summary>
        public dropsSetup Drops=new dropsSetup();

        public enum dropType {Array, Single}


        [System.Serializable]
        public class dropsSetup {

            /// <summary>
            /// Rolls left in the current DropItems pass.
            /// </summary>
            [HideInInspector]
            public int valueDrops;
            /// <summary>
            /// Entry being rolled; InstantiateItem reads it to pick the prefab.
            /// </summary>
            [HideInInspector]
            public byte i;

            /// <summary>
            /// Single stops after the first entry that drops; Array rolls every entry once.
            /// </summary>
            public dropType DropType=dropType.Single;
            public LayerMask LayerPhysicsMask;
            /// <summary>
            /// Horizontal distance range from the animal at which a drop is placed.
            /// </summary>
            public float radiusDropMin=0.5f;
            public float radiusDropMax=1f;
            [HideInInspector]
            public RaycastHit hit;
            [HideInInspector]
            public Vector3 randomOffset;
            public items[] dropsItem;

            [System.Serializable]
            public class items{
                public GameObject item;   
                /// <summary>
                /// Drop chance in percent: Random.Range(0, 100) yields 0 to 99, so 0 never drops,
                /// 30 drops on 30 of 100 values and 100 always drops.
                /// </summary>
                public byte roll;
            }
        }
        /// <summary>
        /// The base reports None for the animal type.
        /// </summary>
        public virtual AnimalType mAnimalType {
            get {
                return AnimalType.None;           
            }
        }

        public PatrolPath PatrolPath
        {
            get
            {
                return _patrolPath;
            }
        }

        public int MovePathIndex
        {
            get
            {
                return _movePathIndex;
            }

            set
            {
                _movePathIndex = value;
            }
        }

        public Aggression Aggresion
        {
            get
            {
                return _aggression;
            }
        }


        /// <summary>
        /// Rolls the entries in table order. In Array mode, chances 50, 0 and 100 give: entry one
        /// drops half the time, entry two never, entry three always. An empty table skips the loop
        /// entirely.
        /// </summary>
        private void DropItems() {
            Drops.i = 0;
            Drops.valueDrops = Drops.dropsItem.Length;
            while (Drops.valueDrops > 0)
            {
                if (Random.Range(0, 100) < Drops.dropsItem[Drops.i].roll)
                {
                    InstantiateItem();
                    // In Single mode the first successful roll ends the method. The list is
                    // emptied first so a later call drops nothing.
                    if (Drops.DropType == dropType.Single)
                    {
                        Drops.dropsItem = new dropsSetup.items[0];
                        return;
                    }
                }
                Drops.i++;
                // The index wraps after the last entry, but valueDrops started at the table
                // length, so the loop ends on that same step and each entry is rolled at most
                // once.
                if (Drops.i == Drops.dropsItem.Length) Drops.i = 0;
                Drops.valueDrops--;

            }
            // Emptying the table after an Array pass too means a repeated kill spawns nothing.
            Drops.dropsItem = new dropsSetup.items[0];
        }

        /// <summary>
        /// Picks a point at a random distance and heading around the animal, casts a ray down onto
        /// the physics mask and spawns the current prefab at the hit point; a miss or a null prefab
        /// spawns nothing.
        /// </summary>
        private void InstantiateItem()
        {
            Drops.randomOffset = Vector3.left * Random.Range(Drops.radiusDropMin, Drops.radiusDropMax);
            // Start height becomes y plus |y| after the position is added. With the animal at y =
            // 3, the ray runs from 7 down 8 units to -1, spanning the animal's height and world
            // zero.
            Drops.randomOffset.y = Mathf.Abs(transform.position.y);
            // Rotation about the vertical axis turns the offset to a random heading and leaves its
            // height unchanged.
            Drops.randomOffset = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f) * Drops.randomOffset;
            Drops.randomOffset += transform.position;
            if (Physics.Raycast(Drops.randomOffset + Vector3.up, -Vector3.up, out Drops.hit, (Mathf.Abs(transform.position.y) + 1f) * 2f, Drops.LayerPhysicsMask))
            {
                if (Drops.dropsItem[Drops.i].item != null)
                {
                    Instantiate(Drops.dropsItem[Drops.i].item, Drops.hit.point, Quaternion.identity);
                }
            }
        }
        public override Mivezo.Domain.Game.Units.Unit Model
        {
            get
            {
                return _model;
            }
        }

        public float AttackDistance
        {
            get
            {
                return _attackDistance;
            }
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            AnimalConfigStrategy configStrategy = new AnimalConfigStrategy(this);
            configStrategy.LoadConfiguration(ref _model);

            // The path finder counts a destination reached within 0.4 units and, with searching
            // off and a zero repath rate, does not search for paths by itself.
            PathFinder.endReachedDistance = 0.4f;
            PathFinder.repathRate = 0f;
            PathFinder.canSearch = false;

            CreateProgressBar();
        }

        protected void CreateProgressBar()
        {
            // The bar prefab comes from Resources and is parented to the unit, sitting 1.2 units
            // above its origin.
            GameObject obj = Resources.Load("Prefabs/UI/LineProgressBar") as GameObject;
            _progressBar = Instantiate(obj).GetComponent<ProgressBarController>();
            _progressBar.transform.parent = Transform;
            _progressBar.transform.localPosition = new Vector3(0, 1.2f, 0);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The view area is anchored to the Animator's transform and uses this object's layer.
            ViewArea.SetBaseTransform(((Component)Animator).transform);
            ViewArea.SetBaseLayer(gameObject.layer);

            _model.AddObserver(this);

            // Observing the game model makes cut-scene state changes reach OnGameModelChanged.
            GameController controller = FindObjectOfType<GameController>();
            GameModel model = controller.Model;
            model.AddObserver(this);
        }

        /// <summary>
        /// Routes each notification by its type: unit models to OnModelChanged, the game model to
        /// OnGameModelChanged.
        /// </summary>
        public void OnObjectChanged(object observable)
        {
            if (observable is Mivezo.Domain.Game.Units.Unit)
            {
                OnModelChanged(observable as Mivezo.Domain.Game.Units.Unit);
            }

            if (observable is GameModel)
            {
                GameModel model = observable as GameModel;

                OnGameModelChanged(model);
            }
        }

        protected virtual void OnModelChanged(Mivezo.Domain.Game.Units.Unit model)
        {
            // Notifications from other units' models are ignored.
            if (!_model.Equals(model))
            {
                return;
            }

            if (_model.IsDead())
            {
                OnKilled();
            }
            else
            {
                _progressBar.Progress = _model.Health / _model.MaxHealth;
            }
        }

        protected virtual void OnGameModelChanged(GameModel model)
        {
            // In a cut scene the view radius is zero, current sightings are cleared and any attack
            // target is dropped, so the animal stops engaging.
            if (model.State == GameState.CutScene)
            {
                ViewArea.SetRadius(0);
                ViewArea.Items.Clear();

                if (AttackTarget != null)
                {
                    AttackTarget = null;
                }
            }
            else
            {
                ViewArea.SetRadius(Model.ViewRadius);
            }
        }

        public override void OnDamage(float damage, Attacker attackedUnit = null)
        {
            base.OnDamage(damage, attackedUnit);
            
            // The kill is reported together with the attacker, which may be null.
            if (Model.IsDead())
            {
                MonoSingleton<MissionStatisticsController>.Instance.OnEnemyKilled(attackedUnit, this);
            }
        }

        public virtual void OnKilled()
        {
            // On a repeated call the emptied loot table drops nothing and the null check skips the
            // bar.
            DropItems();

            if (_progressBar != null)
            {
                Destroy(_progressBar.gameObject);
                _progressBar = null;
            }
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            // The null checks let release run even if the model was never loaded or the game
            // controller is already gone.
            if (_model != null)
            {
                _model.RemoveObserver(this);
            }

            GameController controller = FindObjectOfType<GameController>();

            if (controller != null)
            {
                GameModel model = controller.Model;
                model.RemoveObserver(this);
            }
            
        }
    }
}
