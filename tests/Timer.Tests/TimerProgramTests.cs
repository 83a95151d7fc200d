using System.Text.Json;
using BellaLin.BridgeTimer;
using BridgeTimer.Settings;
using BridgeTimerControls;
using BridgeTimerControls.Settings;
using CommandLine;
using Xunit;

namespace Timer.Tests;

[Collection(nameof(TimerRoot))]
public class TimerProgramTests
{
    [Fact]
    public void TheMainProgramsCommandLine_OverridesTheStoredSettings()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // the default sound and logo files are in place already, so none is copied from the installation folder
        foreach (var file in TimerRoot.SoundFiles.Append(TimerRoot.BaseLogoFile))
            File.WriteAllText(Path.Combine(folder, file), "");
        File.WriteAllText(Path.Combine(folder, App.SettingsFilename), JsonSerializer.Serialize(
            new AppSettingsContainer(new BridgeTimerSettings { NumberOfRounds = 5, Title = "Stored", TimeHostPortNumber = 5050 })));
        // the arguments 018's BridgeTimerWrapperViewmodel.LaunchTimerApplication passes, as Windows splits its command line
        string[] args = [$"-s{folder}", "-r9", "-p90", "-w5", "-c2", "-tClub night", "-gClient", "-ilocalhost", "-o6060", "-len-US"];

        var settings = App.LoadSettings(Parser.Default.ParseArguments<StartupOptions>(args).Value);

        Assert.Equal((9, 1, 30, 5, 2, "Club night", BridgeTimerSettings.RemoteControlMode.Client, 6060),
            (settings.NumberOfRounds, settings.PlayingTimeHours, settings.PlayingTimeMinutes, settings.WarningTime, settings.ChangeTime,
             settings.Title, settings.SelectedRemoteControlMode, settings.TimeHostPortNumber));
    }

    [Fact]
    public void TheMaximizeSwitch_TakesNoValue()
    {
        var options = Parser.Default.ParseArguments<StartupOptions>(["-m", "-r9"]).Value;

        Assert.Equal((true, 9), (options?.StartMaximized, options?.NumberOfRounds));
    }
}
