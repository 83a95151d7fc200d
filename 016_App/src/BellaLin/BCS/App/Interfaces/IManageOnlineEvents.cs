using BellaLin.BCS.App.Results;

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
    }
}
