using System;
using System.IO;
using BellaLin.Framework.Net5.Settings;

namespace BellaLin.BCS.UI.Settings
{
    /// <summary>
    /// What the program tells the scoring programs that start it (its exe, the session file it has open) and where it
    /// writes its log files. Each property reads and writes its own registry value.
    /// </summary>
    public class ExternalInfoSettingsManager : RegistryBasedSettingsService
    {
        public const string SettingsSection = "InfoForExternalProgram";

        /// <summary>Log files not written to for this many days are deleted at start.</summary>
        public const int LogFileRetentionDays = 30;

        private static ExternalInfoSettingsManager _instance;

        public static ExternalInfoSettingsManager Instance => _instance ??= new ExternalInfoSettingsManager();

        private ExternalInfoSettingsManager() : base("BellaLin BV", "BCS.Net", SettingsSection)
        {
        }

        /// <summary>The program's exe; the data connectors are found in folders beside it.</summary>
        public string ExePath => GetStringSetting(nameof(ExePath), Environment.ProcessPath ?? string.Empty);

        /// <summary>The scoring file of the session that is open, empty when none is.</summary>
        public string CurrentSessionFile
        {
            get => GetStringSetting(nameof(CurrentSessionFile), string.Empty);
            set => SaveStringSetting(nameof(CurrentSessionFile), value);
        }

        /// <summary>The folder used when no log folder is stored; set by the program at start, not stored.</summary>
        public string DefaultLogFilesLocation { get; set; } = string.Empty;

        public string LogFilesLocation
        {
            get => GetStringSetting(nameof(LogFilesLocation), DefaultLogFilesLocation);
            set => SaveStringSetting(nameof(LogFilesLocation), value);
        }

        /// <summary>Deletes the .log files of the log folder that were last written more than <see cref="LogFileRetentionDays"/> days ago.</summary>
        public void DeleteOldLogFiles()
        {
            var folder = LogFilesLocation;
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
                return;

            var limit = DateTime.Now.AddDays(-LogFileRetentionDays);
            foreach (var file in Directory.EnumerateFiles(folder, "*.log"))
            {
                try
                {
                    if (File.GetLastWriteTime(file) < limit)
                        File.Delete(file);
                }
                catch (IOException)
                {
                    // in use by another process: kept until the next start
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        public override void Load()
        {
            throw new NotImplementedException();
        }

        public override void Persist()
        {
            throw new NotImplementedException();
        }
    }
}
