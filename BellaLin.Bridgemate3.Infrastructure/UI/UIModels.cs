using System;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces
{
    /// <summary>The tab BCS shows first after its start.</summary>
    public enum StartUpTabItem { Unspecified = 0, Log, TableMonitor, Pairs }

    /// <summary>How a Bridgemate II gets the board numbers: typed in, automatic, or automatic after a typed first board.</summary>
    public enum Bm2AutoBoardNumberOption { Manual = 0, Automatic, AutomaticWithManualFirstBoard }
}

namespace BellaLin.Bridgemate3.Infrastructure.Models
{
    /// <summary>An item of the bar list.</summary>
    public class BarItemModel
    {
        public string ItemName { get; set; }
    }

    /// <summary>An event queue item as the registration log kept it.</summary>
    public class LoggedEventQueueItem
    {
        public EventQueue.EventQueueItem Item { get; set; }
        public DateTime TimeStamp { get; set; }
        /// <summary>The item took a player off a seat.</summary>
        public bool IsRemoval { get; set; }
        /// <summary>How far the logged player correction reaches.</summary>
        public EventQueue.PlayerCorrectionScope Scope { get; set; }
        /// <summary>Set instead of Item when the log entry is a movement update.</summary>
        public LoggedMovementUpdate MovementUpdate { get; set; }
    }

    /// <summary>Tables of the sections moved on to another seating from a round on.</summary>
    public class LoggedMovementUpdate
    {
        public string SectionLetters { get; set; }
        public int FromRound { get; set; }
    }
}
