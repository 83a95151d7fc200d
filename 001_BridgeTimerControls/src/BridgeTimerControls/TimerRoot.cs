using BellaLin.Framework.Net5.IO;

#if NET10_0_WINDOWS10_0_26100_0
using BellaLin.Framework.Net5.Extensions;
using System.Text.Json;
using BridgeTimerControls.Settings;
#endif
namespace BridgeTimerControls;

/// <summary>
/// Contains all constants and general functionality for the timer.
/// </summary>
public static class TimerRoot
    {
    #region File and folder constants.
    /// <summary>
    /// The filename for the WAV file played when a round is started.
    /// </summary>
    public const string RoundStartedSoundFile = "roundstarted.wav";

    /// <summary>
    /// The filename for the WAV file played when a round is ended.
    /// </summary>
    public const string RoundEndedSoundFile = "roundended.wav";

    /// <summary>
    /// The filename for the WAV file played when a warning is given.
    /// </summary>
    public const string WarningSoundFile = "warning.wav";

    /// <summary>
    /// The name of the folder containing sound files.
    /// </summary>
    public const string SoundsFolder = "Sounds";

    /// <summary>
    /// The name of the folder containing logo files.
    /// </summary>
    public const string LogosFolder = "Logos";

    /// <summary>
    /// The default logo file.
    /// </summary>
    public const string BaseLogoFile = "Bridgemate_logo_black.png";

    /// <summary>
    /// The logo displayed when a round starts.
    /// </summary>
    public const string RoundStartedLogoFile = "roundstarted.png";
    /// <summary>
    /// The logo displayed when a round ends.
    /// </summary>
    public const string RoundEndedLogoFile = "roundended.png";
    /// <summary>
    /// The logo displayed when a warning is given.
    /// </summary>
        public const string WarningLogoFile = "warning.png";
    #endregion
    static string? _localAppDataPath;
    static string? _settingsFilename;
    static string? _defaultFilesLocation;
    /// <summary>
    /// Gets or sets the local application data path used by the timer application.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the value of LocalAppDataPath has not been set.</exception>
    public static string LocalAppDataPath
        {
        set
            {
            _localAppDataPath = value;
            }
        get
            {
            return _localAppDataPath ?? throw new InvalidOperationException("The value of LocalAppDataPath must be set by the governing executable.");
            }
        }

    /// <summary>
    /// Returns the full path of the <see cref="LocalAppDataPath"/> as it applies to <paramref name="fileName"/>
    /// </summary>
    /// <remarks>
    /// This static property must be set by the root executable, which may be either MT.exe or BridgeTimer.exe.
    /// </remarks>
    public static string LocalAppDataPathForFile(string? fileName, string subFolder = "")
        {
        if (fileName == null)
            return LocalAppDataPath ?? throw new InvalidOperationException("The value of LocalAppDataPath must be set by the governing executable.");

        if (subFolder.IsNullOrWhiteSpace())
            return System.IO.Path.Combine(LocalAppDataPath, fileName);
        else
            return Path.Combine(LocalAppDataPath, subFolder, fileName);
        }


    #region SETTINGS
    /// <summary>
    /// Gets or sets the settings filename used by both Bridge Timer and MOTTO.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if the value of the property is not set by the governing executable.</exception>
    public static string SettingsFilename
        {
        get
            {
            return _settingsFilename ?? throw new InvalidOperationException("Set SettingsFilename to a valid filename from the governing executable.");
            }
        set
            {
            _settingsFilename = value;
            }
        }

    /// <summary>
    /// Gets or sets a string corresponding to the location of the folder containing the default sound and logo files.
    /// </summary>
    /// <exception cref="NullReferenceException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public static string DefaultFilesLocation
        {
        get
            {
            return _defaultFilesLocation ?? throw new InvalidOperationException($"{nameof(DefaultFilesLocation)} must be set from the governing executable.");
            }
        set
            {
            _defaultFilesLocation = value ?? throw new NullReferenceException(nameof(value));
            }
        }

    /// <summary>
    /// Copies the base logo from the installation location to the <see cref="LocalAppDataPath"/>
    /// </summary>
    /// <param name="overwrite"></param>
    /// <param name="subFolderName"></param>
    public static void CopyDefaultLogo(bool overwrite, string subFolderName = "")
        {
        string workFolder = LocalAppDataPath;
        if (!subFolderName.IsNullOrWhiteSpace())
            workFolder = Path.Combine(workFolder, subFolderName);

        string toFile = System.IO.Path.Combine(workFolder, BaseLogoFile);

        if (overwrite || !File.Exists(toFile))
            File.Copy(Path.Combine(DefaultFilesLocation, LogosFolder, BaseLogoFile), toFile, overwrite);
        }

    /// <summary>
    /// Copies the default sound files to the <see cref="LocalAppDataPath"/>
    /// </summary>
    /// <param name="overwrite"></param>    
    public static void CopyDefaultSoundFiles(bool overwrite, string subFolderName = "")
        {
        string workFolder = LocalAppDataPath;
        if (!subFolderName.IsNullOrWhiteSpace())
            workFolder = Path.Combine(workFolder, subFolderName);

        string[] fileNames = { RoundStartedSoundFile, WarningSoundFile, RoundEndedSoundFile };
        foreach (string file in fileNames)
            {
            string toFile = System.IO.Path.Combine(workFolder, file);
            if (overwrite || !File.Exists(toFile))
                File.Copy(Path.Combine(DefaultFilesLocation, SoundsFolder, file), toFile, overwrite);
            }
        }

    /// <summary>
    /// The maximum amount of warning wanted. This is 30.
    /// </summary>
    public static int MaxWarningMinutes = 30;

    /// <summary>
    /// Get the max. change time wanted. This is 30.
    /// </summary>
    public static int MaxWChangeMinutes = 30;

    /// <summary>
    /// Maximum number of rounds wanted. This is set to 21.
    /// </summary>
    public static int MaxRounds = 21;


    /// <summary>
    /// Produces a list of sound files.
    /// </summary>
    public static readonly List<string> SoundFiles = [RoundStartedSoundFile, WarningSoundFile, RoundEndedSoundFile];

    public static string GetSettingsFolder(string subFolderName = "")
        {
        string workFolder = LocalAppDataPath ?? throw new NullReferenceException("No path for the settings file was defined.");
        //
        // Create the parent folder if that doesn't already exist.
        //
        if (!Directory.Exists(workFolder))
            Directory.CreateDirectory(
                workFolder);

        if (subFolderName.IsNullOrWhiteSpace())
            return workFolder;

        workFolder = Path.Combine(workFolder, subFolderName);

        if (!Directory.Exists(workFolder))
            Directory.CreateDirectory(workFolder);

        return workFolder;

        }
    #endregion
#if NET10_0_WINDOWS10_0_26100_0
    /// <summary>
    /// Gets and loads the application settings from the settings folder. If the settings file does not exist, it creates a new one using default settings.
    /// </summary>
    /// <param name="settingsRootFolder"></param>
    /// <param name="settingsSubfolder"></param>
    /// <param name="filenameTag"></param>
    /// <returns></returns>
    /// <exception cref="DirectoryNotFoundException"></exception>
    public static BridgeTimerSettings GetAppSettings(string settingsRootFolder, string settingsSubfolder, string filenameTag)
        {
        if (!Directory.Exists(settingsRootFolder))
            throw new DirectoryNotFoundException(settingsRootFolder);

        string settingsFilename = Path.GetFileNameWithoutExtension(SettingsFilename)
            + filenameTag
            + Path.GetExtension(SettingsFilename);

        string settingsFolder = settingsSubfolder.IsNullOrWhiteSpace() ? settingsRootFolder :
            Path.Combine(settingsRootFolder, settingsSubfolder);

        string settingsPath = Path.Combine(settingsFolder, settingsFilename);

        if (!File.Exists(settingsPath))
            {
            //
            // Write a new settingsFolder for the app. 
            // 
            settingsFolder.EnsureDirectory();
            //
            // There is no settingsFolder file, so create one using the default settingsFolder.
            //
            var appSettingsContainer = new AppSettingsContainer(BridgeTimerSettings.Default());
            //
            // It's necessary to set the settingsFolder parameters.
            //
            appSettingsContainer.AppSettings.SettingsFilename = settingsFilename;
            appSettingsContainer.AppSettings.SettingsSubFolder = settingsSubfolder;

            JsonSerializerOptions jso = new JsonSerializerOptions() { WriteIndented = true, };
            File.WriteAllText(settingsPath, JsonSerializer.Serialize(appSettingsContainer, jso));
            }

        string appSettingStr = File.ReadAllText(settingsPath);
        var retContainer = JsonSerializer.Deserialize<AppSettingsContainer>(appSettingStr);
        var retSettings = retContainer!.AppSettings;
        return retSettings!;
        }
#endif
    public static Func<IEnumerable<string>, Task<string?>>? PickFile { get; set; }

    public static Func<Task<string?>>? PickFolder { get; set; }

    public static Func<string, (string, List<string>), Task<string?>>? PickSaveFile { get; set; }
    }
