using CytaVan.Core.State;
using UnityEngine;

namespace Mivezo.Game.Units.Animals.SlugScorpion
{
    /// <summary>
    /// The slug scorpion: an animal that walks its move path once, from its first point to its last.
    /// </summary>
    public class SlugScorpionController : AnimalController
    {
        [SerializeField]
        private MovePath _movePath;

        public MovePath MovePath
        {
            get { return _movePath; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_movePath != null && _movePath.GetPointCount() > 0)
            {
                StateMachine.ChangeState<MovePathState>();
            }
        }

        public override void Next(MonoState previousState)
        {
            if (previousState is MovePathState && PathFinder != null)
            {
                PathFinder.canMove = false;
            }
        }
    }
}
