using System.Globalization;
using BridgeTimer.Settings;
using BridgeTimerControls;
using BridgeTimerControls.Interfaces;
using BridgeTimerControls.Settings;
using CommandLine;
using Microsoft.UI.Xaml;

namespace BellaLin.BridgeTimer;

/// <summary>
/// The timer program: reads the command line over the stored settings and opens the timer window.
/// </summary>
public partial class App : Application, ITimeProvision
{
    public const string SettingsFilename = "BridgeTimerSettings.settings";

    /// <summary>The timer host to connect to; the command line wins over the settings.</summary>
    public static int TimeHostPortNumber { get; set; }
    public static string TimeHostName { get; set; } = "";

    /// <summary>The program's resources (App.xaml), which the timer's controls look up by key.</summary>
    public App() => InitializeComponent();

    public DateTime GetCurrentTime() => DateTime.Now;

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        var options = Parser.Default.ParseArguments<StartupOptions>(Environment.GetCommandLineArgs().Skip(1)).Value ?? new StartupOptions();
        new MainWindow(LoadSettings(options), this).Activate();
    }

    public static BridgeTimerSettings LoadSettings(StartupOptions options)
    {
        if (!string.IsNullOrWhiteSpace(options.Language))
            CultureInfo.CurrentUICulture = new CultureInfo(options.Language);
        TimerRoot.LocalAppDataPath = options.SettingsLocation
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BridgeTimer");
        TimerRoot.DefaultFilesLocation = AppContext.BaseDirectory;
        TimerRoot.SettingsFilename = Path.Combine(TimerRoot.GetSettingsFolder(), SettingsFilename);
        var settings = AppSettingsContainer.LoadOrCreate(TimerRoot.SettingsFilename);
        if (options.NumberOfRounds is int rounds) settings.NumberOfRounds = rounds;
        if (options.PlayTime is int playTime) (settings.PlayingTimeHours, settings.PlayingTimeMinutes) = (playTime / 60, playTime % 60);
        if (options.WarningTime is int warning) settings.WarningTime = warning;
        if (options.ChangeTime is int change) settings.ChangeTime = change;
        if (options.StartMaximized) settings.StartMaximized = true;
        if (options.Title != null) settings.Title = options.Title;
        if (options.HostingConfiguration is { } mode) settings.SelectedRemoteControlMode = mode;
        if (options.TimeHostPortNumber > 0) settings.TimeHostPortNumber = options.TimeHostPortNumber;
        TimeHostName = options.InterProcessHostName;
        TimeHostPortNumber = options.TimeHostPortNumber;
        TimerRoot.CopyDefaultSoundFiles(false, settings.SettingsSubFolder);
        TimerRoot.CopyDefaultLogo(false, settings.SettingsSubFolder);
        return settings;
    }
}
