/*
 * Starts the service. It rejects 32-bit processes, parses the switches, stops other copies in the
 * same Windows session and takes a session lock. It then builds a web host that runs as a Windows
 * service, hosts the pipe background task and, unless the binding is off, serves the
 * scoring-program and BCS http endpoints. Port and binding come from the command line, then the
 * last stored preference, then configuration, then a built-in default. After the host starts, the
 * bound port goes to the current user's registry and the database is migrated. The process then
 * waits for host shutdown before releasing the lock.
 */
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Data;
using CommandLine;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Configuration;
using Microsoft.Extensions.Logging.EventLog;
using System.Reflection;
using BellaLin.Framework.Net5.Interfaces;
using Microsoft.Data.Sqlite;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorService;
using BellaLin.Framework.Net5.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using BellaLin.Framework.Net5.IO;
public class Program
{
    /// <summary>
    /// Registers the command line Windows uses if it restarts this process after a crash or hang;
    /// zero means success.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    internal static extern int RegisterApplicationRestart(string commandLineArgs, int flags);

    private static void Main(string[] args)
    {
        ILoggingService Logger = LoggingProvider.GetLogger("BellaLin.Bridgemate.DataConnector");

        if (!Environment.Is64BitProcess)
        {
            throw new Exception("32 bit!!");
        }

        CommandLineOptions? options = ParsedArguments();
        // Runs before the lock wait: a copy killed while holding the lock leaves the mutex
        // abandoned, which the catch below treats as acquired.
        KillRunningService();

        // Reject a second instance of this service in the same session, so that two instances never
        // run the startup database migration at the same time. The mutex is session-local rather
        // than global, so instances in other Windows sessions do not need to coordinate with this one.
        const string SingleInstanceMutexName = "Local\\BellaLin.Bridgemate.DataConnectorService.SingleInstance";
        Mutex singleInstanceMutex = new(initiallyOwned: false, name: SingleInstanceMutexName);
        bool gotInstanceLock;
        try
        {
            // Waits up to 20 seconds for a copy that is shutting down to release the lock; false
            // means it still holds it.
            gotInstanceLock = singleInstanceMutex.WaitOne(TimeSpan.FromSeconds(20));
        }
        catch (AbandonedMutexException)
        {
            // A previous instance died without releasing the mutex: we own it now, which is what we want.
            gotInstanceLock = true;
        }
        if (!gotInstanceLock)
        {
            Logger.Error("Another BellaLin.Bridgemate.DataConnectorService instance in this session did not release the single-instance lock within 20 seconds; aborting this start to avoid a concurrent database migration.");
            return;
        }

        // The parent directory of the database may be missing in a fresh install.
        FileExtensions.EnsureBaseDirectory(DataConnectorCommunicator.FullDatabasePath);

        var builder = WebApplication.CreateBuilder(args);

        builder.Services.AddWindowsService(options =>
        {
            options.ServiceName = "BellaLin.Bridgemate.DataConnector";
        });

        builder.Services.AddDbContextFactory<SqliteDataConnectorContext>();
        LoggerProviderOptions.RegisterProviderOptions<EventLogSettings, EventLogLoggerProvider>(builder.Services);

        // One communicator is shared by the background service, which opens its pipes, and by the
        // HttpServers factory below, which builds the http servers from it.
        builder.Services.AddSingleton(_ => new DataConnectorCommunicator(connectionMode: DataConnectorConnectionMode.ForScoringProgramExe));

        builder.Services.AddHostedService<DataConnectorBackgroundService>();

        var (portPreference, bindingPreference) = ReadLastUsedNetworkSettings();
        // Precedence is command line, stored preference, configuration, then 5079. For example,
        // with no --httpport and a stored preference of 6000, the port is 6000 whatever
        // configuration says.
        int httpPort = options.HttpPort ?? portPreference ?? builder.Configuration.GetValue<int?>("DataConnector:HttpPort") ?? 5079;
        // Lower-cased so values such as "LAN" or "Off" match the comparisons below; any value
        // other than off or lan ends up bound to localhost.
        string httpBinding = (options.HttpBinding ?? bindingPreference ?? builder.Configuration["DataConnector:HttpBinding"] ?? "local").ToLowerInvariant();

        string? clubId = options.ClubId ?? builder.Configuration["DataConnector:ClubId"];
        string? licenceKey = options.LicenceKey ?? builder.Configuration["DataConnector:LicenceKey"];

        // With "off" the host still starts, but it listens on a random loopback port with no
        // routes mapped.
        bool httpStartsEnabled = httpBinding != "off";
        string initialHttpBinding = httpStartsEnabled ? httpBinding : "off";
        // Only explicit switches become the new preference, and both resolved values are stored.
        // For example, --httpbinding lan alone also stores the port taken from the old preference
        // or the default.
        if (options.HttpPort.HasValue || options.HttpBinding is not null)
        {
            StoreNetworkSettings(httpPort, httpBinding);
        }

        // "lan" listens on all addresses of this computer; otherwise the listener is bound to
        // localhost on the preferred port, or to any free loopback port when that one is taken.
        if (httpStartsEnabled)
        {
            // The probe binds the port on all addresses and releases it. A failure drops this run
            // to local, but the stored preference stays lan.
            if (initialHttpBinding == "lan" && !IsPortAvailable(IPAddress.Any, httpPort))
            {
                Logger.Error($"Cannot bind http port {httpPort} on the local network: the port is in use, possibly by another " +
                    "user's data connector. Falling back to localhost only; scoring programs on other computers will not be able to connect.");
                initialHttpBinding = "local";
            }
            if (initialHttpBinding == "lan")
            {
                builder.WebHost.UseUrls($"http://*:{httpPort}");
            }
            else
            {
                // Port 0 lets the operating system pick any free loopback port; HandleConsole
                // reads the actual port back after the host starts.
                builder.WebHost.UseUrls(IsPortAvailable(IPAddress.Loopback, httpPort) ? $"http://localhost:{httpPort}" : "http://127.0.0.1:0");
            }

            Func<string, string, bool>? credentialValidator = null;
            // A validator is built only when both club id and licence key are set. The club id
            // matches case-insensitively; the licence key must match exactly.
            if (!string.IsNullOrWhiteSpace(clubId) && !string.IsNullOrWhiteSpace(licenceKey))
            {
                credentialValidator = (requestClubId, requestLicenceKey) =>
                    string.Equals(requestClubId, clubId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(requestLicenceKey, licenceKey, StringComparison.Ordinal);
            }
            Logger.Warn("Http authentication is not enforced in this version: requests with missing or non-matching club credentials are accepted (and logged once). This needs proper attention in the future internet/cloud step.");

            // The http servers are built on the first resolution of HttpServers, from the same
            // communicator singleton, and reused for every request.
            builder.Services.AddSingleton(sp =>
            {
                DataConnectorCommunicator communicator = sp.GetRequiredService<DataConnectorCommunicator>();
                (ScoringProgramHttpServer ScoringProgramHttpServer, BcsHttpServer BcsHttpServer) = communicator.CreateHttpServers(connectionMode: DataConnectorConnectionMode.ForScoringProgramExe, credentialValidator);
                return new HttpServers(ScoringProgramHttpServer, BcsHttpServer);
            });
        }
        else
        {
            builder.WebHost.UseUrls("http://127.0.0.1:0");
        }

        WebApplication webApp = builder.Build();

        if (httpStartsEnabled)
        {
            // The request body is bound from JSON into the request type, and only the response
            // text goes back to the caller.
            webApp.MapPost("/dc-scoringprogram", async (HttpServers servers, ScoringProgramRequest request) =>
            {
                (string Response, bool KeepReading) result = await servers.ScoringProgramHttpServer.HandleHttpRequest(request: request);
                return result.Response;
            });
            webApp.MapPost("/dc-bcs", async (HttpServers servers, BcsRequest request) =>
            {
                (string Response, bool KeepReading) result = await servers.BcsHttpServer.HandleHttpRequest(request: request);
                return result.Response;
            });
            // human-readable banner that also carries this service's version
            Version? dataConnectorVersion = Assembly.GetEntryAssembly()!.GetName().Version;
            webApp.MapGet("/", () => $"Bridgemate dataconnector service version {dataConnectorVersion}.");
        }

        Logger.Debug($"Background process launched.");


        // Start returns once the host listens, so HandleConsole can read the bound urls. The
        // endpoints are already being served while the database migrates below.
        webApp.Start();

        // Report the bound url once the host has started.
        HandleConsole(
            webApp: webApp,
            binding: initialHttpBinding);

        try
        {
            // Migration uses its own connection and a fresh context; any failure is only logged
            // and startup goes on.
            using (SqliteConnection sqliteConnection = new(connectionString: DataConnectorContext.SqliteConnectionString))
            {
                MigrationHelper.PrepareMigrateDataContext(connection: sqliteConnection);
                MigrationHelper.EnsureMigrationBaseline(connection: sqliteConnection, currentModel: "ForBCS", initialDataMigrationVersion: "20250622141809_InitialSetup", efCoreVersion: "9.0.6");

                using SqliteDataConnectorContext dataContext = new();
                MigrationHelper.Migrate(dataContext: dataContext);
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
        }
        finally
        {
            // Set whether or not migration succeeded, so the flag marks that startup migration has
            // finished, not that it worked.
            DataConnectorStartupState.DbReady = true;
        }

        // Blocks until the host stops, for example on service stop or Ctrl+C; the single-instance
        // lock is held the whole time.
        webApp.WaitForShutdown();

        // release the single-instance lock only now that the host has stopped
        singleInstanceMutex.ReleaseMutex();
        singleInstanceMutex.Dispose();

        Console.ReadLine();

        CommandLineOptions ParsedArguments()
        {
            // A non-zero result is a failure HRESULT and aborts startup with an exception.
            int restartRegistration = RegisterApplicationRestart("-c", 0);
            if (restartRegistration != 0)
            {
                throw new InvalidOperationException("Register for restart failed.");
            }

            AssemblyName assemblyName = Assembly.GetEntryAssembly()!.GetName();
            CommandLineOptions parsedOptions = new();
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            Logger.Debug($"{assemblyName.Name} {assemblyName.Version} started with arguments {string.Join(", ", commandLineArgs)}.");

            // If parsing fails, WithParsed does not run and the default-constructed options are
            // returned: every switch is unset and Initiator is null.
            Parser.Default.ParseArguments<CommandLineOptions>(commandLineArgs)
                .WithParsed(options =>
                {
                    parsedOptions = options;
                    // With -c a console is allocated first, so the version and initiator lines
                    // written next are visible.
                    if (options.ShowConsole)
                    {
                        ConsoleWindowManager.ReattachConsole();
                        Console.WriteLine($"{assemblyName.Name}: {assemblyName.Version}");
                        Console.WriteLine("Service initiated by " + options.Initiator);
                        Logger.Debug("Service initiated by " + options.Initiator);
                    }
                });

            return parsedOptions;
        }

        void KillRunningService()
        {
            try
            {
                int myId = Process.GetCurrentProcess().Id;
                int mySessionId = Process.GetCurrentProcess().SessionId;
                Process[] runningServices = Process.GetProcessesByName("BellaLin.Bridgemate.DataConnectorService");
                // Every other process with this name is checked, but only those in the current
                // session are killed; a failure on one is logged and the loop moves on.
                foreach (Process runningService in runningServices.Where(service => service.Id != myId))
                {
                    try
                    {
                        if (runningService.SessionId != mySessionId)
                        {
                            continue;
                        }
                        Logger.Debug("BellaLin.Bridgemate.DataConnectorService already running in this session, stopping...");
                        Console.WriteLine("BellaLin.Bridgemate.DataConnectorService already running in this session, stopping...");
                        runningService.Kill();
                        // Waits up to 5 seconds so the old copy's socket and mutex are freed
                        // before the port checks and lock wait that follow.
                        if (!runningService.WaitForExit(5000))
                        {
                            Logger.Error($"BellaLin.Bridgemate.DataConnectorService (pid {runningService.Id}) did not exit within 5 seconds " +
                                "of being stopped; the http port checks below may still see its socket.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        Logger.Error(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Logger.Error(ex);
            }
        }

        // Writes the preference under the current user's key; registry errors are logged and do
        // not stop startup.
        void StoreNetworkSettings(int port, string binding)
        {
            try
            {
                using RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\BellaLin BV\\BridgemateDataConnector");
                key.SetValue("HttpPortPreference", port, RegistryValueKind.DWord);
                key.SetValue("HttpBindingPreference", binding, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void HandleConsole(WebApplication webApp, string binding)
        {
            try
            {
                int port = 0;
                if (binding != "off")
                {
                    string? url = webApp.Urls.FirstOrDefault();
                    // Wildcard hosts * and + are replaced so Uri can parse the url; with no url,
                    // or one that does not parse, port stays 0.
                    if (url != null && Uri.TryCreate(url.Replace("*", "localhost").Replace("+", "localhost"), UriKind.Absolute, out Uri? boundUri))
                    {
                        port = boundUri.Port;
                    }
                    Logger.Debug($"Http endpoints listening on port {port} (binding: {binding}).");
                    Console.WriteLine(binding == "lan"
                        ? $"Ready for scoring programs and BCS over http on http://localhost:{port}, reachable on the local network as http://{Dns.GetHostName()}:{port}."
                        : $"Ready for scoring programs and BCS over http on http://localhost:{port} (this computer only).");
                }
                // Written even when http is off, in which case port 0 and binding off are stored
                // with this process id.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\BellaLin BV\\BridgemateDataConnector"))
                {
                    key.SetValue("HttpPort", port, RegistryValueKind.DWord);
                    key.SetValue("HttpBinding", binding, RegistryValueKind.String);
                    key.SetValue("HttpProcessId", Environment.ProcessId, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }

    /// <summary>
    /// Returns the last recorded port/binding preference under
    /// HKCU\Software\BellaLin BV\BridgemateDataConnector - the effective default when neither
    /// --httpport nor --httpbinding was given explicitly on this run's command line.
    /// </summary>
    internal static (int? Port, string? Binding) ReadLastUsedNetworkSettings()
    {
        try
        {
            using RegistryKey? key = Registry.CurrentUser.OpenSubKey("Software\\BellaLin BV\\BridgemateDataConnector");
            // Only a DWORD from 1 to 65535 is used; a missing key, a value of another type or an
            // out-of-range number gives null.
            int? port = key?.GetValue("HttpPortPreference") is int preferredPort
                && preferredPort is > 0 and <= 65535
                ? preferredPort
                : null;
            string? binding = key?.GetValue("HttpBindingPreference") as string;
            // Blank binding text counts as no preference.
            return (port, string.IsNullOrWhiteSpace(binding) ? null : binding);
        }
        catch
        {
            // Any registry failure means no stored preference, so the caller falls back to
            // configuration and defaults.
            return (null, null);
        }
    }

    /// <summary>
    /// Tries to claim <paramref name="address"/>:<paramref name="port"/> as a listen socket.
    /// </summary>
    internal static bool IsPortAvailable(IPAddress address, int port)
    {
        try
        {
            // Binding a listener is the probe: success means the address and port were free at
            // that moment, and the listener is stopped at once so the host can claim them.
            TcpListener listener = new(address, port);
            listener.Start();
            listener.Stop();
            return true;
        }
        catch (SocketException)
        {
            // Only socket errors mean unavailable; a port outside the valid range makes the
            // constructor throw ArgumentOutOfRangeException, which passes through.
            return false;
        }
    }
}

/// <summary>
/// Holds the http servers that handle the scoring program and BCS http endpoints.
/// </summary>
internal sealed record HttpServers(ScoringProgramHttpServer ScoringProgramHttpServer, BcsHttpServer BcsHttpServer);
