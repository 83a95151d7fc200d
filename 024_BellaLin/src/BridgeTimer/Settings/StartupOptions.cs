/*
 * Holds the timer's command-line switches, filled in by the CommandLine parser from the Option
 * attributes. Every option is optional. The nullable properties stay null when their option is
 * missing, so an absent value can be told apart from one given as 0.
 */
using BridgeTimerControls.Settings;
using CommandLine;

namespace BridgeTimer.Settings
{
    public class StartupOptions
    {
        [Option(shortName: 's', longName: "settings", Required = false)]
        public string SettingsLocation { get; set; }

        /// <summary>
        /// Nullable, so an explicit 0, which means continuous play, differs from an omitted option.
        /// </summary>
        [Option(shortName: 'r', longName: "rounds", Required = false, HelpText = "Any number between 0 (continuous play) and 99.")]
        public int? NumberOfRounds { get; set; }

        [Option(shortName: 'p', longName: "play", Required = false, HelpText = "The total number of minutes of playtime, must be at least 2.")]
        public int? PlayTime { get; set; }

        /// <summary>
        /// By the help text's rule, with a play time of 10 the warning may be 1 through 9.
        /// </summary>
        [Option(shortName: 'w', longName: "warning", Required = false, HelpText = "The number of minutes before the end of play to give a warning. Must be at least 1 minute before end of play and at most 1 minute less than the total play time.")]
        public int? WarningTime { get; set; }

        [Option(shortName: 'c', longName: "change", Required = false, HelpText = "The time allotted to find the new table.")]
        public int? ChangeTime { get; set; }

        /// <summary>
        /// A switch: given, it sets true; absent, it reads false and the stored setting stays.
        /// </summary>
        [Option(shortName: 'm', longName: "maximized", Required = false, HelpText = "Start the application maximized.")]
        public bool StartMaximized { get; set; }

        [Option(shortName: 't', longName: "title", Required = false, HelpText = "Set the title of the timer.")]
        public string Title { get; set; }

        /// <summary>
        /// The parser reads the text as a RemoteControlMode member, and the property stays null
        /// when the option is omitted.
        /// </summary>
        [Option(shortName: 'g', longName: "config", Required = false, HelpText = "")]
        public BridgeTimerSettings.RemoteControlMode? HostingConfiguration { get; set; }

        [Option(shortName: 'i', longName: "interprocesshostname", Required = false, HelpText = "Start interprocess communication.")]
        public string InterProcessHostName { get; set; }

        /// <summary>
        /// Not nullable, unlike the other numbers, so an omitted port reads 0, the same as an
        /// explicit 0.
        /// </summary>
        [Option(shortName: 'o', longName: "port", Required = false, HelpText = "The portnumber for the TCP Timehost .")]
        public int TimeHostPortNumber { get; set; }

        /// <summary>
        /// A culture name string, which stays null when the option is omitted.
        /// </summary>
        [Option(shortName: 'l', longName: "language", Required = false,
            HelpText = "The language of the timer's texts as a culture name (en, nl, de...). Without it the timer follows Windows. BCS passes its own language, so a timer it launches reads like BCS.")]
        public string Language { get; set; }
    }
}
