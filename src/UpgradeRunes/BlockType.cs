namespace UpgradeRunes
{
    /// <summary>
    /// The kind of rune on a board tile; Empty gives no stats.
    /// </summary>
    public enum BlockType
    {
        Empty,
        Attack,
        Health,
        Spirit,
        Defence
    }

    /// <summary>
    /// A board tile: still to dig, dug, or out of reach.
    /// </summary>
    public enum TileState
    {
        Empty,
        Taken,
        Disabled
    }
}
