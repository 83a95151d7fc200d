namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    /// <summary>
    /// Represents the seating position of a player at the bridge table.
    /// </summary>
    public enum PlayerSeating
    {
        /// <summary>
        /// Zero marks a seating that has not been set.
        /// </summary>
        NotSetOrDefault = 0,
        NorthOrEast = 1,
        SouthOrWest = 2
    }

    /// <summary>
    /// Single letters name a player's seat; two letters name a pair's direction.
    /// </summary>
    public static class PairOrPlayerDirection
    {
        public const string North = "N";
        public const string East = "E";
        public const string South = "S";
        public const string West = "W";
        public const string NorthSouth = "NS";
        public const string EastWest = "EW";
    }
}
