using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BellaLin.BCS.App;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Wifi;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.UI.Logging;
using BridgeTimerControls;
using BridgeTimerControls.Settings;
using Microsoft.UI.Xaml;
using System.Reflection;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.FENRATRA.UI;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using CommandLine;
using BellaLin.BCS.UI.Settings;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.IO;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Localization;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Models;
using BackgroundUpdater.Services;
using BM3Infrastructure.Enums;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using LogLevel = BellaLin.Framework.Net5.Interfaces.LogLevel;

namespace BellaLin.BCS.UI
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public partial class App : Application
    {
        public const string ApplicationName = "BCS.Net";
        public const string MainProcessName = "VeldaNia";
        public const string KillVeldaNiaPath = @"KillVeldaNia\KillVeldaNia.exe";
        public const string FullApplicationName = "BellaLin.Bridgemate.BCS.Net";
        /// <summary>
        /// The exe name for the stand alone named pipes data connector process. It needs to end in .exe and start with "BellaLin.Bridgemate.DataConnector".
        /// </summary>
        public const string FullDataConnectorNamedPipesName = "BellaLin.Bridgemate.DataConnectorService.exe";
        /// <summary>
        /// The exe name for the stand alone local http data connector process. It needs to end in .exe and start with "BellaLin.Bridgemate.DataConnector".
        /// </summary>
        public const string FullDataConnectorLocalHostHttpName = "BellaLin.Bridgemate.DataConnector.WebService.exe";
        public const string NamedPipesDataConnectorSubFolder = "BDC";
        public const string LocalHostHttpDataConnectorSubFolder = "BDC-Http";
        public const string BridgeTimerSettingsSubFolder = "BridgeTimer";
        public const string BridgeTimerApplicationSubFolder = "BridgeTimer";
        public const string TimeHostApplicationSubFolder = "TimeHost";
        public const string BridgeTimerApplicationExeName = "BellaLin.BridgeTimer.exe";
        public const string BridgeTimerSettingsFilename = "BridgeTimerSettings.settings";
        public const string BridgeTimerPersistenceFilenameRoot = "BridgeTimer_";
        public const string BridgeTimerPersistenceFillenameExtension = ".bridgetimer";
        public const string TemplateFolder = "DatabaseTemplates";
        public const string ExternalPlayerDataFileName = "BMPlayerDB.mdb";
        public const string ExternalPlayerDataTemplateFileName = "BMPlayerDB_Template.mdb";
        public const string RoundStartedSoundFile = "roundstarted.wav";
        public const string RoundEndedSoundFile = "roundended.wav";
        public const string WarningSoundFile = "warning.wav";
        public const string SoundsFolder = "Sounds";
        public const string BaseLogoFile = "Bridgemate_logo_black.png";
        public const string RoundStartedLogoFile = "roundstarted.png";
        public const string RoundEndedLogoFile = "roundended.png";
        public const string WarningLogoFile = "warning.png";
        public static readonly string BridgeTimerApplicationSubPath = Path.Combine(BridgeTimerApplicationSubFolder, BridgeTimerApplicationExeName);
        public static readonly string AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "";
        public static readonly ILoggingService VeldaNiaLogger = LoggingProvider.GetLogger("BCS.Net");
        public static readonly ILoggingService NameLogger = LoggingProvider.GetLogger("NameLogger");
        public static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        public static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        public static readonly ILoggingService PerformanceLogger = LoggingProvider.GetLogger("PerformanceLogger");
        public static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(new[] { DebugLogger, ErrorLogger });
        public static readonly ILoggingService UpdateLogger = LoggingProvider.GetLogger("UpdateLogger");

        public static Dictionary<ServerInfo.Regions, List<int>> AllowedChannelsForRegion = new();
        private Microsoft.UI.Xaml.Window m_window;
        /// <summary>
        /// This is a named system-wide mutex, created as owned by this process. When another
        /// instance already holds it, WaitOne in StopIfAlreadyRunning fails.
        /// </summary>
        private static readonly Mutex Mutex = new System.Threading.Mutex(true, FullApplicationName);
        public static CommandLineOptions StartupOptions { get; private set; } = new CommandLineOptions();
        /// <summary>
        /// Splash window displayed while the startup work runs (after the single-instance check).
        /// Closed when the main window is revealed or when the startup fails.
        /// </summary>
        private SplashWindow _splashWindow;

        private const uint MB_OK = 0x00000000;
        private const uint MB_ICONERROR = 0x00000010;
        private const uint MB_SETFOREGROUND = 0x00010000;
        private const uint MB_TOPMOST = 0x00040000;

        private const string UpdateServerBaseUrl = "https://update.vendor.example/";
        private const string UpdateAppIdentifier = "BellaLin.Bridgemate.BCS.Net";
        private const string UpdateManifestFileName = "YOUR-MANIFEST-TOKEN_versioninfo.json";
        private UpdateChecker _updateChecker;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MessageBoxW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int MessageBox(System.IntPtr hWnd, string text, string caption, uint type);
        
        public App()
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            try
            {
                UiLanguageBootstrapper.Apply(ApplicationSettingsManager.Instance.UiLanguage);
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }

            InitializeComponent();
            // CheckDataRoot needs the settings to be loaded first, and it must run before any
            // database context is used, because it can redirect the database path.
            CheckDataRoot();
            UnhandledException += OnApp_UnhandledException;            
            TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
            SetAllowedServerChannels();
            ExternalInfoSettingsManager.Instance.DeleteOldLogFiles();
        }

        private void SetAllowedServerChannels()
        {
            // Channel ranges per region, each starting at 0. For example, NordicLan allows
            // channels 0 to 127 and USB1 allows only channel 0.
            var allowedChannels = new Dictionary<ServerInfo.Regions, List<int>>
            {
                { ServerInfo.Regions.USB1, new[] { 0 }.ToList() },
                { ServerInfo.Regions.LOLIN2, Enumerable.Range(0, 8).ToList() },
                { ServerInfo.Regions.NordicLan, Enumerable.Range(0, 128).ToList() },
                { ServerInfo.Regions.NetworkLOLIN2, Enumerable.Range(0, 64).ToList() },
                { ServerInfo.Regions.NetworkLOLIN, Enumerable.Range(0, 8).ToList() },
                { ServerInfo.Regions.Network, Enumerable.Range(0, 16).ToList() },
            };

            AllowedChannelsForRegion = allowedChannels;
        }

        /// <summary>
        /// Restores the custom scoring database location and ensures the scoring file folder exists, as well as the external
        /// player data (BMPlayerDB.mdb) default database and its template. Afterwards the registration database is updated
        /// and the print preview folder is cleaned.
        /// </summary>
        private void CheckDataRoot()
        {
            RestoreScoringDatabaseLocation();
            FileExtensions.EnsureDirectory(ScoringFileFolderPath);
            var externalDataDir = Path.Combine(LocalAppDataFolder, ExternalPlayerDataFileName);
            var externalDataTemplateDir = Path.Combine(LocalAppDataFolder, ExternalPlayerDataTemplateFileName);
            foreach (var file in new[] { externalDataDir, externalDataTemplateDir })
            {
                try
                {
                    if (!File.Exists(file))
                    {
                        // Copies the template from the application's DatabaseTemplates folder
                        // under the same file name. Failures are logged per file, so one missing
                        // template does not stop the other copy.
                        File.Copy(Path.Combine(AppPath, TemplateFolder, Path.GetFileName(file)), file, true);
                    }
                }
                catch (Exception e)
                {
                    CompositeErrorLogger.Error(e);
                }
            }
            ExternalRegistrationSupport.UpdateDatabase();

            CleanPrintPreviewFolder();
        }

        /// <summary>
        /// Re-attaches the scoring database at its custom location, if the one stored in the settings is still usable. An
        /// unavailable location is never deleted: BCS falls back to the default database for this session, and the stored
        /// setting is kept, so the database comes back on its own once the location is mounted again.
        /// </summary>
        private static void RestoreScoringDatabaseLocation()
        {
            try
            {
                var storedLocation = ApplicationSettingsManager.Instance.AlternativeScoringFileLocation;

                if (storedLocation.IsNullOrWhiteSpace())
                {
                    return; // no custom location configured: nothing to restore
                }

                var folder = Path.GetDirectoryName(storedLocation);

                // When the folder is missing, FullDbatabasePath is left at its default, so this
                // session uses the default database.
                if (folder.IsNullOrWhiteSpace() || !Directory.Exists(folder))
                {
                    CompositeErrorLogger.Error($"The scoring database folder '{folder}' is not available. " +
                                               $"BCS falls back to its default database for this session; " +
                                               $"the stored location is kept.");
                    return;
                }

                BcsSqLiteDataContext.FullDbatabasePath = storedLocation;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }
        }

        private static void CleanPrintPreviewFolder()
        {
            try
            {
                if (Directory.Exists(PrintPreviewFolderPath))
                {
                    Directory.Delete(PrintPreviewFolderPath, true);
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }
        }

        /// <summary>
        /// Any unhandled exception, regardless the origin of the exception (even thread or another appdomain), will lead to shutting down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAppDomainUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            CompositeErrorLogger.Fatal(e.ExceptionObject as Exception, "CurrentDomain.UnhandledException");
            // The exit runs on a pool thread so that logging finishes and the handler returns
            // before shutdown.
            Task.Run(() => Environment.Exit(1));
        }

        /// <summary>
        /// Any unhandled exception, regardless the origin of the exception (even thread or another appdomain), will lead to shutting down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marks the exception as observed so the finalizer thread does not escalate it; the
            // exception is logged and the process still exits with code 1.
            CompositeErrorLogger.Fatal(e.Exception, "TaskScheduler.UnobservedTaskException");
            e.SetObserved();
            Environment.Exit(1);
        }

        /// <summary>
        /// Any unhandled exception, regardless the origin of the exception (even thread or another appdomain), will lead to shutting down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApp_UnhandledException(object sender, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
        {
            CompositeErrorLogger.Fatal(e.Exception, "Unhandled exception in the application");
            Task.Run(() => Environment.Exit(1));
        }

        private static void TryShutDown(Exception e)
        {
            if (Viewmodel != null)
            {
                try
                {
                    Viewmodel.SignalShutDown();
                    CompositeErrorLogger.Fatal(e);
                }
                catch (Exception)
                {
                    // ignored
                }

                Environment.Exit(1);
            }
        }

        public static Viewmodel Viewmodel { get; set; }

        public static string LocalAppDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName);

        public static string ScoringFileFolderPath => Path.Combine(LocalAppDataFolder, "ScoringFiles");

        public static string PrintPreviewFolderPath => Path.Combine(LocalAppDataFolder, "PrintPreview");

        public static string GetDataConnectorExePath(DataConnectorConnectionMode connectionMode)
        {
            // Every connection mode except Cloud uses the named-pipes connector; Cloud uses the
            // local HTTP connector.
            return GetDataConnectorExePath(connectionMode != DataConnectorConnectionMode.Cloud);
        }

        public static string GetDataConnectorExePath(bool forNamedPipes)
        {
            // Both paths are resolved relative to the folder of the configured ExePath, not
            // AppPath. An empty ExePath yields a relative path.
            return forNamedPipes
                ? Path.Combine(Path.GetDirectoryName(ExternalInfoSettingsManager.Instance.ExePath) ?? "", NamedPipesDataConnectorSubFolder, FullDataConnectorNamedPipesName)
                : Path.Combine(Path.GetDirectoryName(ExternalInfoSettingsManager.Instance.ExePath) ?? "", LocalHostHttpDataConnectorSubFolder, FullDataConnectorLocalHostHttpName);
        }

        /// <summary>
        /// Invoked when the application is launched normally by the end user. Other entry points
        /// will be used such as when the application is launched to open a specific file.
        /// </summary>
        protected override void OnLaunched(LaunchActivatedEventArgs args)
        {
            StopIfAlreadyRunning();
            _splashWindow = new SplashWindow();
            _splashWindow.Activate();
            _splashWindow.ForceToForeground();

            StartupStatus = new Progress<string>(OnStartupStatus);
            StartupStatus.Report(SafeResourceLoader.Instance.GetString("Startup_Status_Starting"));

            TaskUtilities.FireAndForgetSafeAsync(RunStartupAsync(), this);
        }

        /// <summary>
        /// Startup work that touches the database, the settings, registration and the event data, so it leaves the UI
        /// thread and the splash window keeps updating. Only the window creation and activation stay on the UI thread.
        /// </summary>
        private async Task RunStartupAsync()
        {
            Exception startupError = null;

            try
            {
                    // Give the splash a short head start so an empty splash is never visible long; work proceeds either way.
                    await Task.WhenAny(_splashWindow.WaitForRenderAsync(), Task.Delay(500));

                    _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Startup_Status_PreparingFolders"));
                    var logDirectory = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        ApplicationName,
                        "Logs"
                    );
                    FileExtensions.EnsureDirectory(logDirectory);
                    var s = Environment.Is64BitProcess ? "64 bit" : "32 bit";
                    DebugLogger.Debug("Program launched: " + s);

                    _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Startup_Status_LoadingTimers"));
                    await Task.Run(InitializeBridgeTimer);

                    ExternalInfoSettingsManager.Instance.CurrentSessionFile = "";
                    ExternalInfoSettingsManager.Instance.DefaultLogFilesLocation = DefaultLoggingPath;
                    // The monitor gets delegates rather than values, so it always reads the
                    // current event id, reader and writer from Viewmodel; they return null while
                    // Viewmodel is not set.
                    Viewmodel = new Viewmodel(new ClientServerMonitor(GetEventId, GetReader, GetWriter, new ServerCommunicator(), ScoreSettingsManager.Instance, ErrorLogger, DebugLogger, PerformanceLogger));
                    ClientServerMonitor.DebugLogger = new RelayLogger(Viewmodel, LogCategory.ProgramFlow);
                    ClientServerMonitor.PerformanceLogger = new RelayLogger(Viewmodel, LogCategory.Performance);

                    // Logging paths are set only after the settings are available; entries logged
                    // before this use the default configuration.
                    SetLoggingPaths(ExternalInfoSettingsManager.Instance.LogFilesLocation);

                    _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Startup_Status_ReadingOptions"));
                    var args = Environment.GetCommandLineArgs();
                    var options = args.Skip(1).ToList();
                    var commandLineWithoutExecutable = string.Join(" ", options);
                    // Detects the legacy command-line syntax: "/f:[" opens a bracketed file path,
                    // and "/r", "/s" or "/t1".."/t5" count only when followed by whitespace or the
                    // end of the line. "/m" alone does not switch to legacy parsing, so it is only
                    // translated when one of these other switches is also present.
                    var isOldStyleCommandLine = Regex.Match(commandLineWithoutExecutable, @"(/f:\[)|(/r(?=\s+|$))|(/s(?=\s+|$))|(/t[1-5](?=\s+|$))").Success;
                    var newStyleCommandLineArgs = isOldStyleCommandLine ? ConvertOldStyleCommandLineArguments(commandLineWithoutExecutable) : new List<string>();

                    using (var parser = new Parser(settings => settings.CaseInsensitiveEnumValues = true))
                    {
                        // Legacy arguments are used only when the conversion produced any;
                        // otherwise the raw arguments are parsed as they are. Parsing runs off the
                        // UI thread, so StartupOptions keeps its default instance when parsing
                        // fails.
                        parser.ParseArguments<CommandLineOptions>(newStyleCommandLineArgs.Any() ? newStyleCommandLineArgs : options).WithParsed(options1 =>
                        {
                            StartupOptions = options1;
                            // InitializeLoglevel and LogStartup both use Viewmodel, so it must be
                            // created before the arguments are parsed.
                            InitializeLoglevel(options1);
                            LogStartup(args);
                        })
                              .WithNotParsed(errors =>
                              {
                                  foreach (var error in errors)
                                  {
                                      ErrorLogger.Error(error.ToString());
                                  }

                                  StartupStatus?.Report(SafeResourceLoader.Instance.GetString("Startup_Status_OptionsUnreadable"));
                              });

                        // The start-up options are now parsed, so they land in the log.
                        DebugLogger.Debug($"Parsed start-up options: connectWith={StartupOptions.ConnectionType}, " +
                                          $"useDataConnector={StartupOptions.UseDataConnector}, reset={StartupOptions.Reset}, " +
                                          $"startReading={StartupOptions.StartReading}, file='{StartupOptions.File}'.");

                        _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Startup_Status_SearchingServers"));
                        // Probe for servers until the device list has been stable for a while; the maximum number of
                        // probes is only a safety net.

                        var previousServerCount = -1;
                        var stableProbes = 0;

                        // At most 12 probes with 500 ms between them, so roughly 6 seconds plus
                        // the time taken by the probes. The loop stops early only when at least
                        // one server is found and the count has stayed the same for 4 probes in a
                        // row. For example, counts of 1,2,2,2,2,2 stop at the sixth probe.
                        for (var probe = 0; probe < 12; probe++)
                        {
                            await Viewmodel.HandleDeviceConnectionAsync(false);

                            var serverCount = Viewmodel.Servers.Count;
                            // The stability counter resets whenever the count changes. The first
                            // probe never counts as stable, because previousServerCount starts at
                            // -1.
                            stableProbes = serverCount == previousServerCount ? stableProbes + 1 : 0;
                            previousServerCount = serverCount;

                            if (serverCount > 0 && stableProbes >= 4)
                            {
                                break;
                            }

                            await Task.Delay(500);
                        }

                        // Startup continues without a server; this status only informs the user.
                        if (Viewmodel.Servers.Count == 0)
                        {
                            _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Startup_Status_NoServer"));
                        }

                        _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Events_Status_Initializing"));
                        await Viewmodel.Initialize(StartupOptions);

                        var startUpOptions = StartupOptions;

                        if (Viewmodel.UseDataConnector)
                        {
                            if (startUpOptions.Reset || startUpOptions.StartReading)
                            {
                                // Reset searches for a new event; StartReading alone continues the
                                // existing one.
                                var searchingForEvent = startUpOptions.Reset;
                                _splashWindow?.SetStatus(searchingForEvent ? SafeResourceLoader.Instance.GetString("Startup_Status_LookingForInit") : SafeResourceLoader.Instance.GetString("Startup_Status_LookingForContinue"));
                                await Viewmodel.PollDataConnectorForStartupDataAsync(searchingForEvent, startUpOptions.Reset);
                            }
                        }

                        _splashWindow?.SetStatus(SafeResourceLoader.Instance.GetString("Startup_Status_StartingUi"));
                        m_window = new MainWindow();
                        m_window.Closed += OnMainWindowClosed;
                        ((MainWindow)m_window).InitializeNotifier();
                }
            }
            catch (Exception ex)
            {
                // Keep the failure so the window-less shutdown in the finally block can report why BCS.Net stopped.
                CompositeErrorLogger.Error(ex);
                startupError = ex;
            }
            finally
            {
                // No main window means the startup did not complete (exception thrown or early return): report the
                // reason and shut the process down instead of leaving an orphaned hidden process behind.
                if (m_window == null)
                {
                    // Always exits the process. This runs when the main window was never created,
                    // even if no exception was caught, in which case the message carries an empty
                    // reason.
                    ReportStartupFailureAndExit(startupError);
                }
                else
                {
                    // The main window is shown and the splash closed only after startup completes,
                    // so the user never sees a half-initialised main window.
                    await RevealMainWindow();
                }
            }
        }
        /// <summary>
        /// Closes the splash window, shows the message box (with the exception message when an exception is known) and exits the
        /// process. Used when the start-up aborted before a main window could be shown.
        /// </summary>
        private void ReportStartupFailureAndExit(Exception error)
        {
            try
            {
                // StartupStatus is cleared before the splash closes, so late progress reports no
                // longer reach the window.
                StartupStatus = null;
                _splashWindow?.Close();
                _splashWindow = null;

                // Point to the configured log files location; fall back to the default folder when none is set.
                var logFilesLocation = ExternalInfoSettingsManager.Instance.LogFilesLocation;

                if (logFilesLocation.IsNullOrWhiteSpace())
                {
                    logFilesLocation = DefaultLoggingPath;
                }

                var message = string.Format(SafeResourceLoader.Instance.GetString("Startup_Message_StartFailed"), error?.Message ?? "", logFilesLocation);
                MessageBox(IntPtr.Zero, message, SafeResourceLoader.Instance.GetString("Startup_Title_StartFailed"), MB_OK | MB_ICONERROR | MB_TOPMOST | MB_SETFOREGROUND);
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }
            finally
            {
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Waits until the splash window has shown its pending status, then reveals the main window, closes the splash
        /// window and starts the background update check.
        /// </summary>
        private async Task RevealMainWindow()
        {
            if (_splashWindow != null)
            {
                await _splashWindow.WaitForStatusDrainAsync();
            }

            StartupStatus = null;
            m_window.Activate();
            _splashWindow?.Close();
            _splashWindow = null;
            // The update check is not awaited; its failures are logged inside
            // InitializeBackgroundUpdateAsync.
            _ = InitializeBackgroundUpdateAsync();
        }

        private void OnStartupStatus(string text)
        {
            _splashWindow?.SetStatus(text);
        }

        private void OnMainWindowClosed(object sender, WindowEventArgs args)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// When the mutex cannot be acquired within 100 ms, this kills other VeldaNia processes that
        /// have no window, retries once without killing, and exits with code 1 if the mutex is
        /// still held.
        /// </summary>
        private void StopIfAlreadyRunning(bool exitUnconditionally = false)
        {
            try
            {
                // An abandoned mutex left by a killed instance makes WaitOne throw
                // AbandonedMutexException. The exception is caught below, so startup continues.
                if (!Mutex.WaitOne(100, false))
                {
                    if (!exitUnconditionally)
                    {
                        int currentId = System.Diagnostics.Process.GetCurrentProcess().Id;
                        var processes = System.Diagnostics.Process.GetProcessesByName(MainProcessName);
                        foreach (var process in processes)
                        {
                            if (process.Id != currentId && process.MainWindowHandle == IntPtr.Zero) // Kill other silent processes, but do not kill main process nor a BCS that presents a window
                            {
                                process.Kill();
                            }
                        }

                        // The recursive call passes true, so it can never recurse again. When it
                        // also fails it exits; otherwise control returns here and startup
                        // continues.
                        StopIfAlreadyRunning(true);
                        return;
                    }

                    Console.WriteLine("StopIfAlreadyRunning: isOwned=false: application is already running. Exiting..");
                    Environment.Exit(1);
                }
                else
                {
                    Console.WriteLine("StopIfAlreadyRunning: isOwned=true");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.CreateFullErrorMessage());
            }
        }
        
        private string GetEventId()
        {
            return Viewmodel?.GetEventGuId();
        }

        private IBwsReader GetReader()
        {
            return Viewmodel?.GetReader();
        }

        private IBwsWriter GetWriter()
        {
            return Viewmodel?.GetWriter();
        }

        public static Version Version => Assembly.GetExecutingAssembly()?.GetName()?.Version ?? new Version();
        public static string VersionDescription
        {
            get
            {
                var v = Version;
                // Displays Major.Minor.Revision; the Build part is left out here but appears in
                // LogStartup. A Revision of 0 marks the version as beta.
                var version = string.Format(SafeResourceLoader.Instance.GetString("App_Text_Version"), $"{v.Major}.{v.Minor}.{v.Revision}");
                if (v.Revision == 0)
                {
                    version += " (beta)";
                }
                return version;
            }
        }

        public static IProgress<string> StartupStatus { get; set; } 

        private static List<string> ConvertOldStyleCommandLineArguments(string commandLineWithoutExecutable)
        {
            List<string> commandLineArgs = new List<string>();
            // Lazily matches the bracketed file path up to the first "]" followed by whitespace,
            // "/" or the end of the line. A Match value is never null, so the file argument is
            // always added: when there is no file, the added entry is an empty string.
            var fileMatch = Regex.Match(commandLineWithoutExecutable, @"/f:\[.*?](?=\s+|/|$)");
            if (fileMatch.Value != null)
            {
                // Turns "/f:[C:\x.db]" into "-fC:\x.db", with the path attached directly to the
                // short option.
                string newStyleFileArg = Regex.Replace(fileMatch.Value, @"(/f:)\[(.*?)]", "-f$2");
                newStyleFileArg = newStyleFileArg.Replace(@"\\", @"\"); // Correct double backslash in the source path for the data file to a single backslash (may be needed when launching from python)

                commandLineArgs.Add(newStyleFileArg);
            }

            var resetMatch = Regex.Match(commandLineWithoutExecutable, @"/r(?=\s+|/|$)");
            if (resetMatch.Success)
            {
                commandLineArgs.Add("-r ");
            }

            var readMatch = Regex.Match(commandLineWithoutExecutable, @"/s(?=\s+|/|$)");
            if (readMatch.Success)
            {
                commandLineArgs.Add("-s ");
            }

            var monitorMatch = Regex.Match(commandLineWithoutExecutable, @"/m(?=\s+|/|$)");
            if (monitorMatch.Success)
            {
                commandLineArgs.Add("-m ");
            }

            // Only the last character of the switch itself is read for the tab number, which is
            // the digit; the trailing whitespace or "/" is not part of it.
            var startUpPageMatch = Regex.Match(commandLineWithoutExecutable, @"(/t[1-5])(\s+|/|$)");
            if (startUpPageMatch.Success)
            {
                var targetIndex = startUpPageMatch.Groups[1].Value.ToCharArray().Last().ToInteger();
                var activeItemName = targetIndex switch
                {
                    1 => StartUpTabItem.Log,
                    >= 2 and <= 4 => StartUpTabItem.TableMonitor,
                    5 => StartUpTabItem.Pairs,
                    _ => StartUpTabItem.Unspecified,
                };
                commandLineArgs.Add($"-t{activeItemName} ");
            }

            // Older (Python) versions did never use BridgeTimer
            commandLineArgs.Add("-pfalse ");
            return commandLineArgs;
        }

        /// <summary>
        /// Note: the BridgeTimer controls project needs some values set, but it can not refer to VeldaNia controls or
        /// VeldaNia-settings, because it would require a bi-directional dependence.
        /// So, VeldaNia sets these parameters in the BridgeTimer 
        /// </summary>
        private static void InitializeBridgeTimer()
        {
            var bridgeTimerSettingsFolder = GetBridgeTimerSettingsFolder();
            var bridgeTimerSettingsFile = Path.Combine(bridgeTimerSettingsFolder, BridgeTimerSettingsFilename);
            TimerRoot.LocalAppDataPath = bridgeTimerSettingsFolder;
            TimerRoot.SettingsFilename = bridgeTimerSettingsFile;
            TimerRoot.DefaultFilesLocation = AppPath;
            var bridgeTimerSettings = GetBridgeTimerSettings(bridgeTimerSettingsFolder, bridgeTimerSettingsFile);
            // The default logo is copied first, then any missing coloured logos are generated.
            // Existing logos and sounds are kept, because overwrite is false.
            TimerRoot.CopyDefaultLogo(false);
            InitializeBridgeTimerLogo(bridgeTimerSettings, bridgeTimerSettingsFolder);
            CopyDefaultBridgeTimerSoundFiles(false);
        }

        public static string GetBridgeTimerSettingsFolder()
        {
            var bridgeTimerSettingsFolder = Path.Combine(LocalAppDataFolder, BridgeTimerSettingsSubFolder);
            if (!Directory.Exists(bridgeTimerSettingsFolder))
            {
                Directory.CreateDirectory(bridgeTimerSettingsFolder);
            }
            return bridgeTimerSettingsFolder;
        }

        public static BridgeTimerSettings GetBridgeTimerSettings(string settingsFolder, string settingsFile)
        {
            if (!Directory.Exists(settingsFolder))
                throw new DirectoryNotFoundException(settingsFolder);

            return AppSettingsContainer.LoadOrCreate(settingsFile);
        }

        public static void InitializeBridgeTimerLogo(BridgeTimerSettings appSettings, string settingsFolder)
        {
            if (appSettings == null)
            {
                throw new ArgumentNullException(nameof(appSettings));
            }
            if (!Directory.Exists(settingsFolder))
            {
                throw new DirectoryNotFoundException(settingsFolder);
            }

            var colorChanger = new ColorChanger("");
            var logoFile = Path.Combine(settingsFolder, RoundStartedLogoFile);
            // Each logo is regenerated only when its file is missing, so colour changes in the
            // settings take effect only after the file is deleted.
            if (!File.Exists(logoFile))
            {
                colorChanger.ChangeLogoColor(ColorChanger.Convert(appSettings.PlayingTimeForeground),
                                             ColorChanger.Convert(appSettings.PlayingTimeBackground),
                                             logoFile);
            }
            logoFile = Path.Combine(settingsFolder, WarningLogoFile);

            if (!File.Exists(logoFile))
            {
                colorChanger.ChangeLogoColor(ColorChanger.Convert(appSettings.WarningTimeForeground),
                                             ColorChanger.Convert(appSettings.WarningTimeBackground),
                                             logoFile);
            }
            logoFile = Path.Combine(settingsFolder, RoundEndedLogoFile);

            if (!File.Exists(logoFile))
            {
                colorChanger.ChangeLogoColor(ColorChanger.Convert(appSettings.ChangeTimeForeground),
                                             ColorChanger.Convert(appSettings.ChangeTimeBackground),
                                             logoFile);
            }
        }

        public static void CopyDefaultBridgeTimerSoundFiles(bool overwrite)
        {
            var bridgeTimerSettingsFolder = GetBridgeTimerSettingsFolder();
            foreach (var fileName in new List<string>(3) { RoundStartedSoundFile, WarningSoundFile, RoundEndedSoundFile })
            {
                if (overwrite || !File.Exists(Path.Combine(bridgeTimerSettingsFolder, fileName)))
                {
                    // A missing source sound file throws here. That exception fails the startup
                    // and reaches ReportStartupFailureAndExit.
                    File.Copy(Path.Combine(AppPath, SoundsFolder, fileName), Path.Combine(bridgeTimerSettingsFolder, fileName), overwrite);
                }
            }
        }

        private static void LogStartup(string[] args)
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version ?? new Version(0, 0);
            var message = $"Program start: version {version.Major}.{version.Minor}.{version.Revision} (build {version.Build}) ";

            var startUpArguments = "Startup parameters:" + String.Join(", ", args.Skip(1)) + " ";
            message += startUpArguments;
            var item = new VeldaNiaLogRecord(B3I_Source.BCS, LogCategory.ProgramFlow, message);
            Viewmodel.AddToLog(item);
        }

        private static void InitializeLoglevel(CommandLineOptions options)
        {
            if (options.LogLevel.IsNullOrWhiteSpace())
                options.LogLevel = "info";

            // The log level is case-insensitive: "t" or "trace" selects Trace, "d" or "debug"
            // selects Debug, and anything else, including empty, selects Info.
            var veldaNiaLogLevel = options.LogLevel.ToLower() == "t" || options.LogLevel.ToLower() == "trace"
                ? LogLevel.Trace
                : options.LogLevel.ToLower() == "d" || options.LogLevel.ToLower() == "debug"
                    ? LogLevel.Debug
                    : LogLevel.Info;

            if (veldaNiaLogLevel == LogLevel.Trace)
            {
                Viewmodel.FilterOnTrace = true;
            }
            else if (veldaNiaLogLevel == LogLevel.Debug)
            {
                Viewmodel.FilterOnDebug = true;
            }
        }

        public static void InitializeByteLogging(bool enable)
        {
            Bm2USBService.LogBytes = enable;
            BM3.LogBytes = enable;
            BCSApiClient.LogBytes = enable;
        }

        public static string DefaultLoggingPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationName, "Logs");

        public static void SetLoggingPaths(string path)
        {
            (string name, string location, bool hideInViewer, LogLevel minLogLevelToDisplay, bool enableLogging)[] parameters =
            [
                (ApplicationName, path, false, LogLevel.Info, true),
                ("NameLogger", path, true, LogLevel.Debug, true),
                ("DebugLogger", path, true, LogLevel.Debug, true),
                ("ErrorLogger", path, true, LogLevel.Error, true),
                ("UpdateLogger", path, true, LogLevel.Debug, true),
                ("BM3ByteLogger", path, true, LogLevel.Debug, true),
                ("BM2ByteLogger", path, true, LogLevel.Debug, true),
                ("AppApiByteLogger", path, true, LogLevel.Trace, true),
                ("PerformanceLogger", path, true, LogLevel.Debug, true),
                ("BcsClientLogger", path, true, LogLevel.Debug, true),
                ("BcsRequestHandlingLogger", path, true, LogLevel.Debug, true),
                ("ScoringProgramRequestHandlingLogger", path, true, LogLevel.Debug, true),
                ("BridgeTimerDebugLogger", path, true, LogLevel.Debug, true),
                ("BridgeTimerErrorLogger", path, true, LogLevel.Debug, true)
            ];
            LoggingProvider.SetLoggingConfiguration(parameters);
        }

        /// <summary>
        /// Initializes BackgroundUpdater. Fire-and-forget once the main window is revealed.
        /// Non-blocking: updater failure should not prevent app startup.
        /// </summary>
        internal async Task InitializeBackgroundUpdateAsync()
        {
            try
            {
                var updateConfiguration = new UpdateConfiguration
                {
                    ServerBaseUrl = Environment.GetEnvironmentVariable("BCS_UPDATE_SERVER") ?? UpdateServerBaseUrl,
                    AppIdentifier = UpdateAppIdentifier,
                    ManifestFileName = Environment.GetEnvironmentVariable("BCS_UPDATE_MANIFEST") ?? UpdateManifestFileName,
                    CurrentVersion = Version,
                    ConnectionCostProvider = new WindowsConnectionCostProvider(() => ApplicationSettingsManager.Instance.TreatWifiAsMetered)
                };

                _updateChecker = new UpdateChecker(updateConfiguration, new UpdateLoggerAdapter(UpdateLogger));

                // Subscribe to the install-now request
                Viewmodel.InstallUpdateRequested += OnInstallUpdateRequested;

                await Viewmodel.InitializeBackgroundUpdateAsync(_updateChecker);
            }
            catch (Exception ex)
            {
                // Log but do not crash: updater failure should not block app launch
                UpdateLogger.Error(ex, "Update startup check failed");
            }
        }

        /// <summary>
        /// Called when user clicks "Install now" in the update notification.
        /// Launches the installer and closes the current app so the installer can replace the files.
        /// </summary>
        private void OnInstallUpdateRequested(object sender, EventArgs e)
        {
            // The window is closed only when the installer actually started, and closing it ends
            // the process through OnMainWindowClosed.
            var process = _updateChecker.LaunchInstaller();
            if (process != null)
            {
                // Close the app so the installer can replace the files
                m_window.Close();
            }
        }

        /// <summary>
        /// Implements BackgroundUpdater.Abstractions.IUpdateLogger by delegating to a BCS LoggingProvider logger.
        /// </summary>
        private class UpdateLoggerAdapter : IUpdateLogger
        {
            private readonly ILoggingService _logger;

            public UpdateLoggerAdapter(ILoggingService logger)
            {
                _logger = logger;
            }

            public void LogInfo(string message) => _logger.Info(message);
            public void LogWarning(string message) => _logger.Warn(message);
            public void LogError(string message, Exception ex = null)
            {
                if (ex != null)
                    _logger.Error(ex, message);
                else
                    _logger.Error(message);
            }
        }
    }
}
