/*
 * Holds one queue item as plain ints and strings so System.Text.Json can write it. Kind decides
 * which fields MockEventStateStore fills; the rest keep their defaults.
 */
namespace BellaLin.BCS.UI.Mocking
{
    /// <summary>Flattened, serialisable form of a single mock event queue item.</summary>
    public sealed class MockQueueItemDto
    {
        public MockItemKind Kind { get; set; }
        public int TableNumber { get; set; }
        public int RoundNumber { get; set; }
        public int BoardNumber { get; set; }
        /// <summary>
        /// Holds the player's B3I_Direction as an int.
        /// </summary>
        public int Position { get; set; }
        public int ScoringGroupId { get; set; }
        public int Level { get; set; }
        public int Denomination { get; set; }
        public int Stake { get; set; }
        public int TricksMade { get; set; }
        public int Declarer { get; set; }
        public int DeclaringSide { get; set; }
        public int Artificial { get; set; }
        public string SessionGuid { get; set; } = string.Empty;
        public string SectionLetters { get; set; } = string.Empty;
        public string PlayerNumber { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string Hand { get; set; } = string.Empty;
        /// <summary>
        /// -1 means absent: null pair numbers and a missing opponent artificial level are stored as
        /// -1, and any negative value is read back as null.
        /// </summary>
        public int PairNS { get; set; } = -1;
        public int PairEW { get; set; } = -1;
        public int OpponentArtificial { get; set; } = -1;
    }
}
