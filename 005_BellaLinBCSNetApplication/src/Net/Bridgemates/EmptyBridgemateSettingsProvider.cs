/*
 * Stands in for a settings provider when none applies. It reports no source and exposes a shared
 * empty reader that ignores assignment. It always returns one empty settings entry under the
 * requested key.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.Net.Application.Net.Bridgemates;

public class EmptyBridgemateSettingsProvider : IBridgemateSettingsProvision<IBridgemateSettings>

{
    public IBwsReader Reader
    {
        get => EmptyBwsReader.Instance;
        set { }
    }

    public SettingsSource Source => SettingsSource.None;

    /// <summary>
    /// Profile name and source are ignored, and the task completes synchronously because nothing is
    /// awaited.
    /// </summary>
    public async Task<Dictionary<(string sectionLetters, int? tableNumber), IBridgemateSettings>> GetBridgemateSettingsAsync(string profileName = "",
        SettingsSource source = SettingsSource.None, string sectionLetters = "",
        int? tableNumber = default) =>
        new Dictionary<(string sectionLetters, int? tableNumber), IBridgemateSettings>()
        {
            {(sectionLetters, tableNumber), new EmptyBridgemate3Settings()}
        };
}
