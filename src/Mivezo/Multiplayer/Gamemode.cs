namespace Mivezo.Multiplayer
{
    /// <summary>
    /// A way of playing a multiplayer map; the enabled one is the current game mode.
    /// </summary>
    public abstract class Gamemode : Photon.PunBehaviour
    {
        protected virtual void OnEnable()
        {
            GamemodeManager.CurrentGamemode = this;
        }

        protected virtual void OnDisable()
        {
            if (GamemodeManager.CurrentGamemode == this)
            {
                GamemodeManager.CurrentGamemode = null;
            }
        }
    }
}
