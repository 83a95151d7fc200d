namespace BellaLin.InterProcessCommunicationLibrary;

/// <summary>
/// In-memory payload registry shared by <see cref="TcpQueueServer"/> and its embedders.
/// <para>
/// <c>LastPayload</c> holds the newest general payload; <c>LastSettingsPayload</c> holds the last settings
/// handoff. They are kept in SEPARATE slots so a settings handoff is not overwritten by later payloads.
/// </para>
/// </summary>
public static class PipeDataStore
{
    /// <summary>
    /// One lock covers every slot and counter, so a value and its version change together.
    /// </summary>
    private static readonly object _lock = new object();
    private static string _lastPayload = string.Empty;
    private static string _lastSettingsPayload = string.Empty;
    private static string _lastThemePayload = string.Empty;
    private static string _lastAssetsPayload = string.Empty;
    /// <summary>
    /// Both versions start at 0, meaning never set, and only grow.
    /// </summary>
    private static long _settingsVersion;
    private static long _assetsVersion;

    /// <summary>The last general payload. It never receives a settings handoff — those go to
    /// <see cref="LastSettingsPayload"/>.</summary>
    public static string LastPayload
    {
        get { lock (_lock) { return _lastPayload; } }
        set { lock (_lock) { _lastPayload = value; } }
    }

    /// <summary>The last settings handoff; the setter bumps <see cref="SettingsVersion"/>.</summary>
    public static string LastSettingsPayload
    {
        get { lock (_lock) { return _lastSettingsPayload; } }
        set
        {
            lock (_lock)
            {
                _lastSettingsPayload = value;
                // Bumped even when the same text is set again, so a repeated handoff counts as new
                // for every client.
                _settingsVersion++;
            }
        }
    }

    /// <summary>
    /// Counts how many times <see cref="LastSettingsPayload"/> has been set, under the same lock as the value.
    /// The server tracks per client which version it has already served, not by comparing payload text.
    /// </summary>
    public static long SettingsVersion
    {
        get { lock (_lock) { return _settingsVersion; } }
    }

    /// <summary>The last theme payload.</summary>
    public static string LastThemePayload
    {
        get { lock (_lock) { return _lastThemePayload; } }
        set { lock (_lock) { _lastThemePayload = value; } }
    }

    /// <summary>The last assets payload; the setter bumps the version just like <see cref="LastSettingsPayload"/>.</summary>
    public static string LastAssetsPayload
    {
        get { lock (_lock) { return _lastAssetsPayload; } }
        set
        {
            lock (_lock)
            {
                _lastAssetsPayload = value;
                // Bumped on every set, identical text included.
                _assetsVersion++;
            }
        }
    }

    /// <summary>Counts how many times <see cref="LastAssetsPayload"/> has been set.</summary>
    public static long AssetsVersion
    {
        get { lock (_lock) { return _assetsVersion; } }
    }
}
