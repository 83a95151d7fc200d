using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.DataConnector;

/// <summary>
/// One-shot runtime toggle between the WebSocket and native listener
/// transports. The persisted value is left untouched.
/// </summary>
public static class DataConnectorTransportFallback
{
    /// <summary>
    /// Override the active transport, or null when the configured mode is in
    /// effect.
    /// </summary>
    public static DataConnectorConnectionMode? ActiveMode { get; private set; }

    /// <summary>
    /// The persisted mode at the time of the fallback. Null when no fallback
    /// has occurred.
    /// </summary>
    public static DataConnectorConnectionMode? PersistedModeAtFallback { get; private set; }

    /// <summary>
    /// Set when a fallback is activated.
    /// </summary>
    public static bool NotificationPending { get; set; }

    public static bool IsEligible(DataConnectorConnectionMode persisted)
    {
        return persisted == DataConnectorConnectionMode.Mode1Websocket
            || persisted == DataConnectorConnectionMode.Mode0Native;
    }

    public static DataConnectorConnectionMode Alternate(DataConnectorConnectionMode mode)
    {
        // Any mode other than Mode0Native maps to Mode0Native, so only eligible modes give a true
        // swap.
        return mode == DataConnectorConnectionMode.Mode0Native
            ? DataConnectorConnectionMode.Mode1Websocket
            : DataConnectorConnectionMode.Mode0Native;
    }

    public static DataConnectorConnectionMode Resolve(DataConnectorConnectionMode persisted)
    {
        if (ActiveMode == null)
        {
            return persisted;
        }

        // The override only holds while the persisted mode still equals the one that failed.
        if (persisted == PersistedModeAtFallback)
        {
            return ActiveMode.Value;
        }

        // The persisted mode changed since the fallback, so the override no longer applies;
        // clearing it means a later call with the old mode also gets the persisted mode.
        ActiveMode = null;
        PersistedModeAtFallback = null;
        return persisted;
    }

    public static void Activate(DataConnectorConnectionMode persisted)
    {
        PersistedModeAtFallback = persisted;
        ActiveMode = Alternate(persisted);
        // Stays set until a caller clears it; calling Activate again re-raises it and overwrites
        // the stored modes.
        NotificationPending = true;
    }
}
