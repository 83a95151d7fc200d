/*
 * Decides whether a data connector process has to be started or whether one already running in
 * this Windows session can be reused, then, in local HTTP mode, polls it until it acknowledges a
 * connection. EnsureDataConnectorServiceIsRunning finds processes through
 * GetRunningInCurrentSession and checks each one with RunningConnector.IsInstanceOf against the
 * configured executable. It spawns with FileUtil.StartProcess, passing arguments built with
 * QuoteArgument. In local HTTP mode, the binding and port published through
 * BcsDataConnectorHttpClient's static properties decide whether a running instance still fits.
 * EnsureRegistryStartupKey separately reads the machine-wide Run key, and all methods share the
 * static loggers.
 */
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Extensions;
using Microsoft.Win32;
using ProcessUtilities;

namespace BellaLin.BCS.Net.Application.Common.DataConnector
{
    /// <summary>
    ///  This utility class helps with spawning subprocess running data connectors and discovering connections that are already running that can be re-used
    /// </summary>
	public static class DataConnectorManager 
	{
        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE; EnsureRegistryStartupKey reads the value named after the
        /// service executable from this key.
        /// </summary>
        public const string DataConnectorStartUpRegistryKey = @"Software\Microsoft\Windows\CurrentVersion\Run\";
        public static ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        public static ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        /// <summary>
        /// Built from both loggers above; this file uses it for warnings and errors.
        /// </summary>
        public static ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

        /// <summary>
        /// Only reads the key, which is opened read-only. It returns true only when the value
        /// exists and equals executablePath exactly, using an ordinal, case-sensitive comparison.
        /// </summary>
        public static bool EnsureRegistryStartupKey(string appName, string executablePath)
        {
            try
			{
                // We should check that the registry includes the key and value.
                using (RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(DataConnectorStartUpRegistryKey, false))
                {
                    // OpenSubKey returns null when the key does not exist.
                    if (regkey != null)
                    {
                        string val_temp = regkey.GetValue("BellaLin.Bridgemate.DataConnectorService.exe") as string;
                        // A missing value, a non-string value, or the same path in different
                        // casing all yield false.
                        return val_temp != null && val_temp.Equals(executablePath);
                    }
                    else
                    {
                        CompositeErrorLogger.Warn("Could not open " + DataConnectorStartUpRegistryKey + " ");
                        return false;
                    }
                }
            }
			catch (Exception ex)
			{
                // Any failure, for example a SecurityException when reading HKLM, is logged and
                // reported as false.
                CompositeErrorLogger.Error($"Error setting data connector start-up registry value: ; {ex.Message}'");
                return false;
			}
        }

        // Ensures the data connector is present in the chosen connection mode.
        public static async Task<bool> EnsureDataConnectorServiceIsRunning(DataConnectorConnectionMode connectionMode, string dataconnectorExePath, bool forceRestart, string clubId, string licenceKey, int httpPort = 5079, bool lanBindingEnabled = true)
        {
            // This mode throws rather than returning false, so callers must not call the method
            // with it.
            if (connectionMode == DataConnectorConnectionMode.VeldaNia5)
            {
                throw new InvalidOperationException("In bws mode the dataconnector should not be activated.");
            }

            if (connectionMode == DataConnectorConnectionMode.LocalHttp)
            {
                // "local" binds the listener on this machine only, "lan" on the whole local network.
                string requestedBinding = lanBindingEnabled ? "lan" : "local";
                // Processes are matched by file name only, so a copy of the same executable from
                // another folder is also found.
                List<RunningConnector> runningInstances = GetRunningInCurrentSession(dataconnectorExePath);
                bool isAlreadyRunning = runningInstances.Count > 0;
                // A process whose resolved path differs from dataconnectorExePath, or whose path
                // could not be read, counts as foreign.
                RunningConnector foreigner = runningInstances.FirstOrDefault(instance => !instance.IsInstanceOf(dataconnectorExePath));
                string publishedBinding = BcsDataConnectorHttpClient.PublishedLocalHttpBinding;
                int? publishedPort = BcsDataConnectorHttpClient.PublishedLocalHttpPort;
                // Example: a running instance published "local" while lanBindingEnabled is true,
                // so "lan" is requested and a respawn follows. With lan binding, a published port
                // of 5080 against an httpPort of 5079 also forces a respawn. A null published
                // binding or port never triggers one.
                bool shouldSpawn = forceRestart
                    || foreigner != null
                    || (isAlreadyRunning && publishedBinding != null && publishedBinding != requestedBinding)
                    || (isAlreadyRunning && lanBindingEnabled && publishedPort.HasValue && publishedPort.Value != httpPort);
                // spawn also covers the case where nothing is running at all.
                bool spawn = shouldSpawn || !isAlreadyRunning;
                if (spawn)
                {
                    // Every spawn is logged together with its reason.
                    DebugLogger.Debug($"Spawning the data connector {DescribeExecutable(dataconnectorExePath)}: "
                        + (forceRestart ? "forced restart"
                            : !isAlreadyRunning ? "no instance is running in this session"
                            : foreigner != null ? $"the running instance ({foreigner}) is not the one BCS starts"
                            : publishedBinding != requestedBinding ? $"the published binding '{publishedBinding}' differs from the configured '{requestedBinding}'"
                            : $"the published lan port {publishedPort} differs from the configured {httpPort}")
                        + ".");
                    // Only lan binding passes a port; local binding passes none.
                    string bindingArguments = lanBindingEnabled ? $"--httpbinding lan --httpport {httpPort}" : "--httpbinding local";
                    // clubId and licenceKey are quoted so that spaces, quotes and backslashes in
                    // them arrive as a single argument each.
                    string startupArguments = $"-iBellaLin.Bridgemate.DataConnectorService.exe {bindingArguments} " +
                        $"--clubid {QuoteArgument(clubId)} --licencekey {QuoteArgument(licenceKey)}";
                    // If the start fails, false is returned at once, without polling.
                    bool startedOk = FileUtil.StartProcess(dataconnectorExePath, startupArguments, null);
                    if (!startedOk)
                    {
                        return false;
                    }
                }
                else
                {
                    DebugLogger.Debug($"Reusing the running data connector ({string.Join("; ", runningInstances)}); " +
                        $"published: {BcsDataConnectorHttpClient.DescribePublication()}.");
                }

                BcsDataConnectorHttpClient httpClient = BcsDataConnectorHttpClient.Instance(clubId, licenceKey);
                httpClient.BaseAddress = null;
                // The process takes a moment to bind its listener, and even when we did not spawn it may be an instance
                // that is still starting up.
                DateTime verificationDeadline = DateTime.UtcNow + TimeSpan.FromSeconds(15);
                BcsResponse connectResponse;
                // Polls every 500 ms for up to 15 seconds, roughly 30 attempts. Success means an
                // acknowledgement, plus a published "lan" binding when lan was requested.
                while (DateTime.UtcNow < verificationDeadline)
                {
                    connectResponse = await httpClient.ConnectAsync();
                    if (connectResponse.DataType == DataConnectorResponseData.AcknowledgeConnection
                        && (!lanBindingEnabled || BcsDataConnectorHttpClient.PublishedLocalHttpBinding == "lan"))
                    {
                        // "lan" access covers a "local" wish too.
                        return true;
                    }

                    // Only reused instances stop early; a freshly spawned one gets the full 15
                    // seconds to publish its lan binding.
                    if (lanBindingEnabled && connectResponse.DataType == DataConnectorResponseData.AcknowledgeConnection && !spawn)
                    {
                        // The reused instance answers but does not serve the lan; waiting any further will not change that.
                        break;
                    }

                    await Task.Delay(500);
                }

                // Final attempt gets its diagnostics out.
                connectResponse = await httpClient.ConnectAsync();
                if (connectResponse.DataType == DataConnectorResponseData.AcknowledgeConnection)
                {
                    if (lanBindingEnabled && BcsDataConnectorHttpClient.PublishedLocalHttpBinding != "lan")
                    {
                        CompositeErrorLogger.Error("Lan hosting is enabled but the data connector could not bind port " + httpPort + " " +
                            "on the local network; the port may be in use by another user's data connector. " +
                            "The data connector works on this computer, but scoring programs on other computers cannot connect.");
                    }
                    return true;
                }
                // The message names either the started executable or the reused instances,
                // depending on whether a spawn happened.
                CompositeErrorLogger.Error(spawn
                    ? $"The data connector did not respond on {BcsDataConnectorHttpClient.LocalHostDiscoveredUrl} after starting {dataconnectorExePath}; published: {BcsDataConnectorHttpClient.DescribePublication()}."
                    : $"The running data connector ({string.Join("; ", runningInstances)}) did not respond on {BcsDataConnectorHttpClient.LocalHostDiscoveredUrl}; published: {BcsDataConnectorHttpClient.DescribePublication()}.");
                return false;
            }

            // LocalHost mode neither looks for processes nor spawns one; it makes a single
            // connection attempt with no retry.
            if (connectionMode == DataConnectorConnectionMode.LocalHost)
            {
                BcsDataConnectorHttpClient httpClient = BcsDataConnectorHttpClient.Instance(clubId, licenceKey);
                BcsResponse connectResponse = await httpClient.ConnectAsync();
                return (connectResponse.DataType == DataConnectorResponseData.AcknowledgeConnection);
            }

            // Every remaining mode ends here, and any exception turns into false.
            try
			{
                // Any mode other than Pipe starts the connector with local HTTP binding instead.
                bool listensToPipe = connectionMode == DataConnectorConnectionMode.Pipe;
                List<RunningConnector> runningInstances = GetRunningInCurrentSession(dataconnectorExePath);
                RunningConnector foreigner = runningInstances.FirstOrDefault(instance => !instance.IsInstanceOf(dataconnectorExePath));
                // Reuse needs no forced restart, at least one running instance, and every running
                // instance being the configured executable. No connection is tried before
                // returning true.
                if (!forceRestart && runningInstances.Count > 0 && foreigner == null)
                {
                    // One of the running connectors is ours - leave it alone...
                    DebugLogger.Debug("Reusing the running data connector (" + string.Join("; ", runningInstances) + ").");
                    return true;
                }

                DebugLogger.Debug("Spawning the data connector " + DescribeExecutable(dataconnectorExePath) + ": "
                    + (forceRestart ? "forced restart"
                        : foreigner != null ? $"the running instance ({foreigner}) is not the one BCS starts"
                        : "no instance is running in this session") + ".");
                // Returns whether the process started, without checking that it answers.
                return StartDataConnectorSubProcess(dataconnectorExePath, listensToPipe);
            }
			catch (Exception)
			{
                return false;
            }
        }

        /// <summary>
        /// All running instances of the executable in the current user session.
        /// </summary>
        private static List<RunningConnector> GetRunningInCurrentSession(string exePath)
        {
            // Comparing session ids ignores data connectors run by other users logged on to the
            // same machine.
            int currentSessionId = Process.GetCurrentProcess().SessionId;
            List<RunningConnector> candidates = new List<RunningConnector>();
            // GetProcessesByName expects the name without ".exe", and each returned Process is
            // disposed by the using block below.
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath)))
            {
                using (process)
                {
                    try
                    {
                        if (process.SessionId != currentSessionId)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        // A process whose session id cannot be read, for example one that has just
                        // exited, is skipped.
                        continue;
                    }
                    string fileName = null;
                    DateTime? startTime = null;
                    try
                    {
                        // MainModule or StartTime can throw, for example on access denied. The
                        // process is still listed, with a null path and/or start time.
                        fileName = process.MainModule?.FileName;
                        startTime = process.StartTime;
                    }
                    catch
                    {
                    }
                    // The version is read only when the path is known.
                    candidates.Add(new RunningConnector(process.Id, fileName, fileName == null ? null : ReadFileVersion(fileName), startTime));
                }
            }
            return candidates;
        }

        private static string DescribeExecutable(string exePath)
        {
            // Example: "C:\dc\Service.exe (version unknown)" when the file has no readable
            // version.
            return exePath + " (version " + (ReadFileVersion(exePath) ?? "unknown") + ")";
        }

        private static string ReadFileVersion(string exePath)
        {
            try
            {
                // FileVersion itself can be null when the file has no version resource; a missing
                // file throws and yields null.
                return FileVersionInfo.GetVersionInfo(exePath).FileVersion;
            }
            catch
            {
                return null;
            }
        }

        // Quotes a command-line argument so that quotes and backslashes in the value stay part of it.
        private static string QuoteArgument(string value)
        {
            // Follows the Windows command-line parsing rules for quoted arguments. Example: a\"b
            // has one backslash before the quote, so three backslashes plus the quote are written,
            // giving "a\\\"b", which parses back to a\"b. A null value becomes "".
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char character in value ?? "")
            {
                if (character == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes that are not followed by a quote are written unchanged.
                quoted.Append('\\', character == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(character);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped; for
            // example, c:\ becomes "c:\\".
            quoted.Append('\\', backslashes * 2);
            return quoted.Append('"').ToString();
        }

        // Spawns the data connector, listening on the named pipe or not.
        internal static bool StartDataConnectorSubProcess(string dataconnectorExePath, bool useNamedPipes)
        {
            // Pipe mode passes no binding argument at all.
            if (useNamedPipes)
            {
                return FileUtil.StartProcess(dataconnectorExePath,
                    "-iBellaLin.Bridgemate.DataConnectorService.exe", null);
            }
            else
            {
                return FileUtil.StartProcess(dataconnectorExePath,
                    "-iBellaLin.Bridgemate.DataConnectorService.exe --httpbinding local", null);
            }
        }

        /// <summary>
        /// Snapshot of one running process; its ToString text is what appears in the reuse, spawn
        /// and error log messages.
        /// </summary>
        private sealed record RunningConnector(int ProcessId, string Path, string FileVersion, DateTime? StartTime)
        {
            /// <summary>
            /// Comparing the resolved paths makes the relationship independent of invocation formats.
            /// </summary>
            public bool IsInstanceOf(string exePath)
            {
                if (Path == null)
                {
                    return false;
                }
                try
                {
                    // GetFullPath normalises relative and "." or ".." segments before a
                    // case-insensitive comparison. An invalid path throws and counts as a
                    // different executable.
                    return string.Equals(System.IO.Path.GetFullPath(Path), System.IO.Path.GetFullPath(exePath), StringComparison.OrdinalIgnoreCase);
                }
                catch
                {
                    return false;
                }
            }

            public override string ToString()
            {
                // Example: "pid 4120, version unknown from an unreadable path", with no start time
                // appended when it was not read.
                return $"pid {ProcessId}, version {FileVersion ?? "unknown"} from {Path ?? "an unreadable path"}" +
                    (StartTime is DateTime start ? $", started {start:yyyy-MM-dd HH:mm:ss}" : "");
            }
        }
    }
}
