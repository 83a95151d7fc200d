using System.Collections.Generic;

namespace BellaLin.BCS.UI.Mocking
{
    /// <summary>Persisted mock state of one event: the fill options and the flattened queue.</summary>
    public sealed class MockEventState
    {
        public bool IncludePlayers { get; set; }
        public bool IncludeHandRecords { get; set; }
        public bool IncludeBoardResults { get; set; }
        /// <summary>
        /// Initialised so that Append and TryLoad can use Queue without a null check when the JSON
        /// omits it.
        /// </summary>
        public List<MockQueueItemDto> Queue { get; set; } = new List<MockQueueItemDto>();
    }
}
