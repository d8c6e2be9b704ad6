using Mivezo.Domain.Game.Units;
using Mivezo.Game.Units;
using UnityEngine;

namespace Mivezo.Game.Environment
{
    /// <summary>
    /// An object of a level that shots can hit (a barrel, a box, a gate): a unit whose model holds
    /// only its health. A disposable one serves once.
    /// </summary>
    public abstract class EnvironmentController : UnitController
    {
        [SerializeField]
        private float _health = 1f;
        [SerializeField]
        protected bool _disposable;

        protected Unit _model;

        public override Unit Model
        {
            get { return _model; }
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            _model = new Unit(_health);
        }
    }
}
