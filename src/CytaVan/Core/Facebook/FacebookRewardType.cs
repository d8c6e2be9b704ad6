namespace CytaVan.Core.Facebook
{
    /// <summary>
    /// The Facebook actions the player is rewarded for.
    /// </summary>
    public enum FacebookRewardType
    {
        Login,
        Like,
        Share,
        Invite
    }
}
