using BellaLin.BCS.App.Results;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.App.Interfaces
{
    /// <summary>
    /// Lists online events, links a local event to an online one, and checks whether a local event
    /// was uploaded before.
    /// </summary>
    public interface IManageOnlineEvents
    { 
        /// <summary>
        /// Gets the online events.
        /// </summary>
        /// <returns>a list of Online Events</returns>
        public Task<List<OnlineEvent>> GetOnlineEvents();

        /// <summary>
        /// Registers an online event
        /// </summary>
        /// <param name="onlineEventGuid">A GUID of an online event.</param>
        /// <param name="localEventGuid">A GUID of a local event.</param>
        /// <param name="section">The section name.</param>
        /// <param name="roundDuration">The round duration in minutes.</param>
        /// <returns>A tuple of the result and a message</returns>
        public Task<(SessionInitializeOnlineEventResult.OnlineEventInitResult, string)> RegisterOnlineEvent(string onlineEventGuid, string localEventGuid, string section, int roundDuration);

        /// <summary>
        /// Has the local event been uploaded before.
        /// </summary>
        /// <returns>Upload status.</returns>
        public Task<bool> HasLocalEventBeenUploaded(string localEventGuid);

        /// <summary>Marks the online data as read, so the next fetch only brings new data.</summary>
        public Task<(BridgemateServerType type, ResultCode result, string errorDescription)> AckNewEventDataAsync();

        /// <summary>Connects to the online service with the club's credentials.</summary>
        public Task<(BridgemateServerType type, ResultCode result, string errorDescription)> ConnectToServiceAsync();
    }
}
