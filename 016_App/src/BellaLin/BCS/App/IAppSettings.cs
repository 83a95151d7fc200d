/*
 * Settings contract for the app connection: flags, club credentials, endpoint index, timeouts and
 * logging path; TimeoutMs and the refresh limit are read-only.
 */
namespace BellaLin.BCS.App
{
    public interface IAppSettings
    {
        bool UseApp { get; set; }
        bool IsRegistered { get; set; }
        string AppClubNumber { get; set; }
        string AppPassword { get; set; }
        int AppEndpointIndex { get; set; }
        int AppTimeout { get; set; }
        int TimeoutMs { get; }
        int MaxLiveDataRefreshesInSeconds { get; }
        string LoggingPath { get; set; }
    }
}
