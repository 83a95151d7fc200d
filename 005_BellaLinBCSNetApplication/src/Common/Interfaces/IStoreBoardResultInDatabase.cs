using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.Net.Application.Common.Interfaces
{
    /// <summary>
    /// Stores board results from event queue items or result models, tagging each call with the
    /// source that made it.
    /// </summary>
    public interface IStoreBoardResultInDatabase
    {
        Task<CommunicationResult> HandleBoardEventQueueItemsAsync(IEnumerable<BoardEventQueueItem> items, B3I_Source source);
        Task<CommunicationResult> UpdateBoardResults(IEnumerable<BoardResultModel> results, B3I_Source source);

        /// <summary>
        /// Resets the processed status of board results for the specified sections and tables.
        /// </summary>
        /// <param name="sectionLetters">Section letters to reset</param>
        /// <param name="tableNumbers">Collection of table numbers to reset</param>
        /// <param name="source">Source system performing the reset operation</param>
        /// <returns>CommunicationResult indicating success or failure</returns>
        Task<CommunicationResult> ResetResultProcessedStatus(string sectionLetters, IEnumerable<int> tableNumbers, B3I_Source source);
        /// <summary>
        /// Callers should check this before storing.
        /// </summary>
        bool CanStoreToDatabase { get; }
    }
}
