namespace CytaVan.Domain
{
    /// <summary>
    /// A challenge from another player: beat the score that player issued.
    /// </summary>
    public class GameServiceChallenge
    {
        public string IssuingPlayerID { get; set; }

        public GameServiceScore Score { get; set; }
    }
}
