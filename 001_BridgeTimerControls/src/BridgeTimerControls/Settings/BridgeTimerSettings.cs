using System.Text.Json;
using System.Text.Json.Serialization;
using Windows.UI;

namespace BridgeTimerControls.Settings;

/// <summary>
/// The settings of one timer: timings, title, texts, colours, sound, start-up and remote control.
/// </summary>
public class BridgeTimerSettings
{
    /// <summary>No remote control; as a client following a timer host; as the timer that feeds the host.</summary>
    public enum RemoteControlMode { None, Client, Host }

    /// <summary>The change time after a round where it has its own (in minutes; none: <see cref="ChangeTime"/>), and its text.</summary>
    public class CustomBreak
    {
        public int RoundNumber { get; set; }
        public int? ChangeTime { get; set; }
        public string Description { get; set; } = "";
    }

    public static BridgeTimerSettings Default() => new();

    public string Title { get; set; } = "";
    public int NumberOfRounds { get; set; } = 7;
    public int PlayingTimeHours { get; set; }
    public int PlayingTimeMinutes { get; set; } = 15;
    public int WarningTime { get; set; } = 2;
    public int ChangeTime { get; set; } = 1;
    public List<CustomBreak> CustomBreaks { get; set; } = [];
    /// <summary>Shown in change time: the text with the next round's number ({0}), then the general text or the round's own.</summary>
    public string CustomChangeTextForRound { get; set; } = "You can change for round {0}";
    public string CustomChangeText { get; set; } = "Please change for the next round";
    public string CustomTextAfterLastRound { get; set; } = "The event has ended";
    /// <summary>The countdown's stages are not told to the notifications (its sounds).</summary>
    public bool IsMuted { get; set; }
    public bool StartMaximized { get; set; }
    public RemoteControlMode SelectedRemoteControlMode { get; set; }
    public bool StartTimeHostAutomatically { get; set; }
    public string TimeHostName { get; set; } = "localhost";
    public int TimeHostPortNumber { get; set; } = 5050;
    public bool ServeTimerWebPage { get; set; }
    public string SettingsFilename { get; set; } = "";
    public string SettingsSubFolder { get; set; } = "";

    [JsonConverter(typeof(ColorConverter))] public Color PlayingTimeForeground { get; set; } = Color.FromArgb(255, 255, 255, 255);
    [JsonConverter(typeof(ColorConverter))] public Color PlayingTimeBackground { get; set; } = Color.FromArgb(255, 0, 100, 0);
    [JsonConverter(typeof(ColorConverter))] public Color WarningTimeForeground { get; set; } = Color.FromArgb(255, 255, 255, 255);
    [JsonConverter(typeof(ColorConverter))] public Color WarningTimeBackground { get; set; } = Color.FromArgb(255, 235, 150, 5);
    [JsonConverter(typeof(ColorConverter))] public Color ChangeTimeForeground { get; set; } = Color.FromArgb(255, 255, 255, 255);
    [JsonConverter(typeof(ColorConverter))] public Color ChangeTimeBackground { get; set; } = Color.FromArgb(255, 139, 0, 0);

    /// <summary>Writes a colour as "#AARRGGBB".</summary>
    class ColorConverter : JsonConverter<Color>
    {
        public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            uint v = Convert.ToUInt32(reader.GetString()!.TrimStart('#'), 16);
            return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        }

        public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
            => writer.WriteStringValue($"#{value.A:X2}{value.R:X2}{value.G:X2}{value.B:X2}");
    }
}
