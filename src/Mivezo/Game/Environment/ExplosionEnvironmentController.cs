namespace Mivezo.Game.Environment
{
    /// <summary>
    /// An object that explodes when its health is gone (a barrel, a crate of fuel), laying its
    /// abilities on the units around it.
    /// </summary>
    public class ExplosionEnvironmentController : InteractiveEnvironmentController
    {
    }
}
