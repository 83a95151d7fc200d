namespace BridgeTimerControls.Resources;

/// <summary>The timer's texts.</summary>
public static class Resources
{
    public static string Title => "Bridge Timer";

    public static string Caption_Cancel => "Cancel";
    public static string Caption_Close => "Close";
    public static string Caption_LaunchHost => "Start the remote-control host";
    public static string Caption_NoRemoteControl => "No remote control";
    public static string Caption_OK => "OK";
    public static string Caption_Pause => "Pause";
    public static string Caption_Play => "Play";
    public static string Caption_RemoteControlClient => "Follow a remote-control host";
    public static string Caption_RemoteControlServer => "Be the remote-control host";
    public static string Caption_RestartTimerHost => "Restart the timer host";
    public static string Caption_RestoreDefaults => "Restore the defaults";
    public static string Caption_Select => "Select";
    public static string Caption_Settings => "Settings";
    public static string Caption_SkipToNextRound => "Skip to the next round";
    public static string Caption_SoundOff => "Sound off";
    public static string Caption_SoundOn => "Sound on";
    public static string Caption_Start => "Start";
    public static string Caption_Stop => "Stop";
    public static string Caption_StopTimerHost => "Stop the timer host";

    public static string Header_Colors => "Colours";
    public static string Header_Misc => "Miscellaneous";
    public static string Header_ServerIpAddresses => "This computer's IP addresses";
    public static string Header_Sounds => "Sounds";
    public static string Header_Texts => "Texts";
    public static string Header_Timings => "Timings";

    public static string Label_ChangeMessage => "Change message";
    public static string Label_ChangeMessageForRound => "Change message for round ({0}: the next round)";
    public static string Label_ChangeTime => "Change time (minutes)";
    public static string Label_ChangeTimeBackgroud => "Change time background";
    public static string Label_ChangeTimeForeground => "Change time foreground";
    public static string Label_EndOfEventMessage => "Message after the last round";
    public static string Label_HostName => "Host name";
    public static string Label_NumberOfRounds => "Number of rounds";
    public static string Label_PlayTimeBackground => "Playing time background";
    public static string Label_PlayTimeForeground => "Playing time foreground";
    public static string Label_PlayingTimeHours => "Playing time (hours)";
    public static string Label_PlayingTimeMinutes => "Playing time (minutes)";
    public static string Label_PortNumber => "Port number";
    public static string Label_RemoteControl => "Remote control";
    public static string Label_RoundEndedSound => "Round ended";
    public static string Label_RoundNr => "Round";
    public static string Label_RoundStartedSound => "Round started";
    public static string Label_StartMaximized => "Start full screen";
    public static string Label_StartRemoteControlHostAutomatically => "Start the remote-control host automatically";
    public static string Label_Title => "Title";
    public static string Label_WarningMoment => "Warning (minutes before the end)";
    public static string Label_WarningSound => "Warning";
    public static string Label_WarningTimeBackground => "Warning time background";
    public static string Label_WarningTimeForeground => "Warning time foreground";
}
