namespace Mivezo.Configuration
{
    /// <summary>
    /// The kinds of enemies; the Boss ones are the foes met in the arena.
    /// </summary>
    public enum EnemyType
    {
        None = 0,
        Glasses = 1,
        Lock = 2,
        Lode = 3,
        ScrapHeap = 4,
        Shorty = 5,
        BossPronto = 6,
        BossKord = 7
    }
}
