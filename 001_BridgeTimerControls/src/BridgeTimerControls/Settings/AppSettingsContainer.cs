using System.Text.Json;
using BellaLin.Framework.Net5.IO;

namespace BridgeTimerControls.Settings;

/// <summary>
/// The stored form of a timer's settings (the settings file, and a BCS timer's persistence file).
/// </summary>
public class AppSettingsContainer
{
    public AppSettingsContainer() { }

    public AppSettingsContainer(BridgeTimerSettings appSettings) => AppSettings = appSettings;

    public BridgeTimerSettings AppSettings { get; set; } = BridgeTimerSettings.Default();

    /// <summary>Reads the settings file; when it does not exist it is written with the default settings.</summary>
    public static BridgeTimerSettings LoadOrCreate(string settingsFile)
    {
        if (!File.Exists(settingsFile))
        {
            Path.GetDirectoryName(Path.GetFullPath(settingsFile))!.EnsureDirectory();
            var container = new AppSettingsContainer(BridgeTimerSettings.Default());
            container.AppSettings.SettingsFilename = Path.GetFileName(settingsFile);
            File.WriteAllText(settingsFile, JsonSerializer.Serialize(container, new JsonSerializerOptions { WriteIndented = true }));
        }
        return JsonSerializer.Deserialize<AppSettingsContainer>(File.ReadAllText(settingsFile))!.AppSettings;
    }
}
