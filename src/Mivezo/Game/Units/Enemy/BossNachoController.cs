namespace Mivezo.Game.Units.Enemy
{
    /// <summary>
    /// The Nacho boss; the values its prefab gives are its figures.
    /// </summary>
    public class BossNachoController : BossController
    {
    }
}
