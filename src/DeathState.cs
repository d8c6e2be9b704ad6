using CytaVan.Core.State;
using Mivezo.Game.Units;

/// <summary>
/// A unit's last state: it stops where it fell and plays its death; it never finishes.
/// </summary>
public class DeathState : MonoState
{
    public UnitController Controller
    {
        get { return StateMachine.Controller as UnitController; }
    }

    protected override void OnStart(object[] args)
    {
        UnitController controller = Controller;
        if (controller == null)
        {
            return;
        }
        if (controller.PathFinder != null)
        {
            controller.PathFinder.canMove = false;
            controller.PathFinder.canSearch = false;
        }
        controller.Animator.SetFloat("Speed", 0f);
        controller.Animator.SetTrigger("Death");
    }
}
