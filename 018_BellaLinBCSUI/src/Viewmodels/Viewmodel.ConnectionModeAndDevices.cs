/*
 * Exposes the data connector connection settings (data connector on or off, named pipes or HTTP,
 * local host, LAN binding and port) as bindable properties, and handles USB devices being plugged
 * in or pulled out. Most setters pass the new choice to SetConnectionMode or
 * EnsureDataConnectorConfiguration without awaiting it, then raise change notifications and log.
 * The connect and disconnect handlers either only flag the event and shorten the connection timer
 * to one second, or take exclusive server access, stop the timers, update Servers, the pager and
 * the wifi viewmodels, and restart the timers. StartDataConnectorBasedMonitoring opens a data
 * connector event and times each step.
 */
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Net;
using BellaLin.BCS.Net.Application.Net.Pagers;
using BellaLin.BCS.Net.WinUI;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Logging;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Controls;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using CommandLine;
using CommunityToolkit.WinUI;
using Microsoft.Extensions.Configuration;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using QRCoder;
using Syncfusion.Licensing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Windows.Storage.Pickers;
using WinRT;
using WinUIEx;
using Source = BM3Infrastructure.Enums.B3I_Source;

namespace BellaLin.BCS.UI.Viewmodels
{
    //-----------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// The interface between UI and processes.
    /// </summary>
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        /// <summary>
        /// The getter reads the setting, but the setter never writes it. It hands the value to
        /// SetConnectionMode, which is not awaited, so the notifications below can be raised before
        /// that call has finished.
        /// </summary>
        public bool UseDataConnector
        {
            get
                => this._applicationSettings.UsesDataConnector;
            set
            {
                if (this._applicationSettings.UsesDataConnector == value) return;
                // This direct usage here (as a bridge to do/undo the local host bascis) is not very clean.
                bool useLocalHostInternal = (value && this._applicationSettings.ConnectionMode == default(DataConnectorConnectionMode)) || this.UseHttpMode;
                // Runs in the background; CommandErrorLogger is passed to the helper along with
                // the task.
                TaskUtilities.FireAndForgetSafeAsync(SetConnectionMode(value, useLocalHostInternal, this.UseLocalHostForHttpMode), this, CommandErrorLogger);
                StopDataConnectorInitTimer("UseDataConnector");
                // Switching the data connector off also ends any pending search for init or
                // continue data, so the stopped init timer has nothing left to resume.
                if (value == false)
                {
                    this._isLookingForInitOrContinueData = false;
                }
                // The group visibility and the alternative database notice depend on this flag, so
                // they are refreshed with it.
                this.OnPropertyChanged("UseDataConnector", false);
                this.OnPropertyChanged("ShowDataConnectorGroup", false);
                this.OnPropertyChanged("ShowAlternativeScoringDatabaseNotice", false);
                UpdateDataExchangeConfigurationDescription();
                this.AddToLog(
                    "Configuration set to " + (value ? "dataconnector mode" : "bws mode") + ".",
                    Source.BridgemateServer,
                    LogCategory.DataConnector,
                    LogLevel.Information);
            }
        }
        /// <summary>
        /// The inverse of UsesHttp, so setting it true asks for named pipes and setting it false
        /// asks for HTTP.
        /// </summary>
        public bool UseNamedPipes
        {
            get => !this._applicationSettings.UsesHttp;
            set
            {
                // Returns when nothing changes, because UseNamedPipes already equals value exactly
                // when UsesHttp differs from it. For example, UsesHttp=false and value=true means
                // pipes are already in use.
                if (this._applicationSettings.UsesHttp != value) return;
                // The HTTP flag is the inverse of value. Local host is requested only when
                // switching to HTTP and local host was already chosen, so returning to pipes
                // always passes false.
                TaskUtilities.FireAndForgetSafeAsync(SetConnectionMode(this.UseDataConnector, !value, !value && this.UseLocalHostForHttpMode), this, CommandErrorLogger);
                StopDataConnectorInitTimer("UseNamedPipes");
                // Choosing named pipes stops any search for init or continue data, as turning the
                // data connector off does.
                if (value)
                {
                    this._isLookingForInitOrContinueData = false;
                }
                this.OnPropertyChanged("UseNamedPipes", false);
                this.AddToLog(
                    "Configuration set to " + (value ? "dataconnector mode" : "bws mode") + ".",
                    Source.BridgemateServer,
                    LogCategory.DataConnector,
                    LogLevel.Information);
            }
        }
        /// <summary>
        /// Unlike UseNamedPipes, this setter leaves the init timer and the search flag as they are
        /// and only changes the transport.
        /// </summary>
        public bool UseHttpMode
        {
            get => this._applicationSettings.UsesHttp;
            set
            {
                if (this._applicationSettings.UsesHttp == value) return;
                TaskUtilities.FireAndForgetSafeAsync(SetConnectionMode(this.UseDataConnector, value, this.UseLocalHostForHttpMode), this, CommandErrorLogger);
                this.OnPropertyChanged("UseHttpMode", false);
                this.AddToLog(
                    "Configuration set to " + (value ? "http dataconnectormode" : "named pipes dataconnectormode") + ".",
                    Source.BridgemateServer,
                    LogCategory.DataConnector,
                    LogLevel.Information);
            }
        }
        /// <summary>
        /// Reflects the UsesLocalHost setting; the change itself is applied through
        /// SetConnectionMode.
        /// </summary>
        public bool UseLocalHostForHttpMode
        {
            get => this._applicationSettings.UsesLocalHost;
            set
            {
                if (value == this._applicationSettings.UsesLocalHost) return;
                // Local host is only allowed in HTTP mode. The request is refused, but the
                // notification is still raised so that a bound toggle reads the unchanged value
                // back and snaps back.
                if (value && !this._applicationSettings.UsesHttp)
                {
                    this.OnPropertyChanged("UseLocalHostForHttpMode", false);
                    return;
                }
                TaskUtilities.FireAndForgetSafeAsync(SetConnectionMode(this.UseDataConnector, this.UseHttpMode, value), this, CommandErrorLogger);
                this.OnPropertyChanged("UseLocalHostForHttpMode", false);
                this.AddToLog(
                    "Configuration set to " + (value ? "http local host" : "http remote") + ".",
                    Source.BridgemateServer,
                    LogCategory.DataConnector,
                    LogLevel.Information);
            }
        }
        /// <summary>
        /// Unlike the settings above, this one is written straight into the application settings
        /// before any reconfiguration.
        /// </summary>
        public bool UseLanBinding
        {
            get => this._applicationSettings.DataConnectorLanBindingEnabled;
            set
            {
                if (value == this._applicationSettings.DataConnectorLanBindingEnabled) return;
                this._applicationSettings.DataConnectorLanBindingEnabled = value;
                // The running data connector is reconfigured only in terminal-based HTTP mode; in
                // other modes the new value waits in the settings.
                if (this._applicationSettings.ConnectionMode == DataConnectorConnectionMode.TerminalBasedHttp)
                {
                    TaskUtilities.FireAndForgetSafeAsync(
                        EnsureDataConnectorConfiguration(this._applicationSettings.ConnectionMode),
                        this,
                        CommandErrorLogger);
                }
                this.OnPropertyChanged(nameof(this.UseLanBinding), false);
                this.AddToLog(
                    "Data connector lan hosting " + (value ? "enabled" : "disabled") + ".",
                    Source.BridgemateServer,
                    LogCategory.DataConnector,
                    LogLevel.Information);
            }
        }
        /// <summary>
        /// Typed as double for binding, but stored as an int port.
        /// </summary>
        public double DataConnectorLanPort
        {
            get => this._applicationSettings.DataConnectorHttpPort;
            set
            {
                // The cast truncates toward zero, so 8080.9 becomes 8080.
                var rounded = (int)value;
                // Ports outside 1 to 65535 (0xFFFF), and the current port, are ignored without a
                // notification.
                if (rounded == this._applicationSettings.DataConnectorHttpPort || rounded < 1 || rounded > 0xFFFF)
                    return;
                this._applicationSettings.DataConnectorHttpPort = rounded;
                // Reconfiguring is needed only when terminal-based HTTP is active and the LAN
                // binding is listening on this port.
                if (this._applicationSettings.ConnectionMode == DataConnectorConnectionMode.TerminalBasedHttp
                    && this.UseLanBinding)
                {
                    TaskUtilities.FireAndForgetSafeAsync(
                        EnsureDataConnectorConfiguration(this._applicationSettings.ConnectionMode),
                        this,
                        CommandErrorLogger);
                }
                this.OnPropertyChanged(nameof(this.DataConnectorLanPort), false);
                // The LAN address list is built from the port, so it has to be refreshed as well.
                this.OnPropertyChanged(nameof(this.DataConnectorLanAddresses), false);
                this.AddToLog(
                    $"Data connector lan port set to {rounded}.",
                    Source.BridgemateServer,
                    LogCategory.DataConnector,
                    LogLevel.Information);
            }
        }
        /// <summary>
        /// Built on every read from the current port through DataConnectorViewmodel.ListLanUrls;
        /// nothing is cached here.
        /// </summary>
        public IReadOnlyList<LanAddress> DataConnectorLanAddresses
        {
            get => this.DataConnectorViewmodel.ListLanUrls(this._applicationSettings.DataConnectorHttpPort);
        }
        public string ConnectionModeDescription
        {
            // Empty unless debug tools are shown; otherwise the mode description is wrapped in
            // parentheses.
            get => ShowDebugTools ? "(" + ConnectionModeDescriptor.Instance.GetDescription(this._applicationSettings.ConnectionMode) + ")" : string.Empty;
        }

        /// <summary>
        /// Switches the viewmodel to a data connector event and records the time of each step under
        /// one measurement. If the event does not exist, only the client swap and the provider
        /// creation take effect, and nothing is logged. Exceptions are logged rather than rethrown,
        /// and the finally block always hides the main UI text and records the total time.
        /// </summary>
        private async Task StartDataConnectorBasedMonitoring(CommandLineOptions options, string eventGuid)
        {
            var steps = this.MeasureSteps("Event load (Data Connector)");
            try
            {
                await this.DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_Opening"), InfoLevel.Info, true);
                // The two lambdas let the provider read the external player data choice and its
                // file path when needed, rather than copying the current values now.
                var dataProvider = new EntityFrameworkSqLiteBwsDataProvider(
                    eventGuid,
                    () => this.UseExternalPlayerData,
                    () => Path.Combine(this.ExternalPlayerDataFileLocation, Viewmodel._externalPlayerDatabaseName));
                // A dummy client is replaced with a real one for the effective connection mode,
                // using the stored club number and password. The viewmodel is then marked as not
                // connected until the new client connects.
                if (this._monitor.DataConnectorClient.IsDummy)
                {
                    this._monitor.DataConnectorClient = (BcsDataConnectorClientProvider.GetClient(this.EffectiveConnectionMode, this._appSettingsManager.AppClubNumber,
                                     this._appSettingsManager.AppPassword));
                    this.DataConnectorViewmodel.IsConnected = false;
                }
                steps.Step("open provider");

                bool isEventFound = dataProvider.DoesEventExist(eventGuid);
                // Reader, writer, cached data and the current event guid are switched only once
                // the event is known to exist, so a wrong guid leaves the previous event in place.
                if (isEventFound)
                {
                    steps.Step(nameof(dataProvider.DoesEventExist));
                    this._writer = dataProvider;
                    this._reader = dataProvider;
                    // Clearing the cache stops data from the previous event from being reused for
                    // this one.
                    this.CachedEventData = null;
                    this.CurrentDataConnectorEventGuid = eventGuid;
                    // Server options are refreshed one server at a time, and each refresh is timed
                    // as a separate step.
                    foreach (var server in Servers)
                    {
                        await server.RefreshServerOptionsAsync();
                        steps.Step($"RefreshServerOptionsAsync {server.ServerType}");
                    }
                    // An empty scoring file path is passed because the data comes through the
                    // provider instead of a scoring file.
                    await this.InitializeForScoringFile(string.Empty,
                                                        options.ShowInApp,
                                                        options.Reset,
                                                        options.StartReading,
                                                        options.StartUpTabItem);
                    steps.Step(nameof(this.InitializeForScoringFile),
                               $"reset={options.Reset}, startReading={options.StartReading}, showInApp={options.ShowInApp}");

                    await this.SetStatusInfo(this._reader);
                    steps.Step(nameof(this.SetStatusInfo));

                    await CreateDataConnectorEventOverview();
                    steps.Step(nameof(CreateDataConnectorEventOverview));
                    // Awaiting an empty low-priority item on the UI dispatcher makes this step end
                    // only after work queued ahead of it at higher priority has run.
                    await this._dispatcherQueue.EnqueueAsync(() => { }, DispatcherQueuePriority.Low);
                    steps.Step("UI thread idle");
                }
            }
            catch (Exception e)
            {
                this.AddToLog("Failure to start data connector for event '" + eventGuid + "' with message: '" + e.Message + "'",
                                  Source.BridgemateServer,
                                  LogCategory.DataConnector,
                                  LogLevel.Error);
            }
            finally
            {
                ShowMainUIText = false;
                steps.Total($"event {eventGuid}");
            }
        }
        /// <summary>
        /// In signal-only mode, marks the connection as unhandled and sets the connection timer to
        /// one second, then returns. Otherwise, with exclusive server access, finds the new
        /// devices, registers the pager and servers, prepares the Bridgemate 3 wifi viewmodels, and
        /// restarts the timers.
        /// </summary>
        public async Task HandleDeviceConnectionAsync(bool signalOnly, [CallerMemberName] string caller = "")
        {
            DebugLogger.Debug($"Enter {nameof(HandleDeviceConnectionAsync)} from {caller}; {nameof(signalOnly)}={signalOnly}.");

            if (signalOnly)
            {
                this._unhandledDeviceConnection = true;
                this._connectionTimer.Interval = new TimeSpan(0, 0, 1);
                this.StartConnectionTimer("HandleDeviceConnectionAsync");
                return;
            }

            // Both timers are stopped before access is taken, so that they do not run against the
            // Servers list while it is being changed.
            this.StopConnectionTimer("HandleDeviceConnectionAsync");
            this.StopUpdateTimer(this._updateTimerTimeOut, "HandleDeviceConnectionAsync");

            var locked = false;
            try
            {
                await this.ThrowOnNoExclusiveAccess("HandleDeviceConnectionAsync");
                // Set only after access is granted, so the finally block releases only access that
                // this call actually holds.
                locked = true;

                var newDevices = await this.GetConnectedDevicesAsync();

                var newPager = newDevices.pager;
                if (newPager != null)
                {
                    PagersViewmodel.IsUsbTransmitterConnected = true;
                    await PagersViewmodel.AddUsbPager(newPager);
                }

                var servers = newDevices.servers;

                // First pass: only prepares the wifi and registration viewmodels. A Bridgemate II
                // server is skipped while its firmware update is running.
                foreach (var s in servers)
                {
                    if (s.ServerType == BridgemateServerType.BridgemateII)
                    {
                        if (Bridgemate2Server?.IsFirmwareUpdateInProgress ?? false)
                        {
                            DebugLogger.Debug("Firmware update is in progress for the Bridgemate 2 server, HandleDeviceConnectionAsync cancelled. ");
                            continue;
                        }
                    }
                    // prepare wifi stuff when bm3 device present.
                    var communicator = this._monitor.GetCommunicator<Bridgemate3Communicator>(BridgemateServerType.Bridgemate3);
                    // Requires both a Bridgemate 3 server and a Bridgemate 3 communicator
                    // registered with the monitor.
                    if (s.ServerType == BridgemateServerType.Bridgemate3 && communicator != null)
                    {
                        // instantiac wifi view model
                        try
                        {
                            // The ??= operators create each viewmodel once and reuse it on later
                            // connections. If a constructor throws, the flag below stays unset and
                            // the exception is swallowed.
                            WifiConnectionsViewmodel ??= new WifiConnectionsViewmodel(communicator, _wifiTimer, CommandErrorLogger, DebugLogger, ErrorLogger, PerformanceLogger, () => this.Notifier);  
                            ServerRegistrationViewmodel ??= new ServerRegistrationViewmodel(AppSettingsManager.Instance(ApplicationSettingsManager.Instance), WifiConnectionsViewmodel, communicator, CommandErrorLogger);
                            this._initializeBridgemate3Server = true;
                        }
                        catch (Exception)
                        {
                            // stall for now; it can go wrong if dotnet core is not there
                        }
                    }

                }
                

                // The wifi timer runs whenever a wifi viewmodel exists, including one created on
                // an earlier connection.
                if (this.WifiConnectionsViewmodel != null)
                {
                    this._wifiTimer.Start();
                }
                else
                {
                    this._wifiTimer.Stop();
                }
                // Second pass: each server replaces any server of the same type, is synchronized
                // with the current sessions, has its options refreshed, and is logged.
                foreach (var s in servers)
                {
                    if (s.ServerType == BridgemateServerType.BridgemateII)
                    {
                        if (Bridgemate2Server?.IsFirmwareUpdateInProgress ?? false)
                        {
                            DebugLogger.Debug("Firmware update is in progress for the Bridgemate 2 server, HandleDisconnectedDeviceAsync cancelled. ");
                            continue;
                        }
                    }
                    this.AddServer(s);

                    await s.CheckSynchronizationAsync(this.GetSessions());
                    await s.RefreshServerOptionsAsync();

                    var message = $"{s.ServerType}, {s.PortDescription}, " +
                                  $"channel: {s.RegionDescription}-{s.ChannelDescription}; " +
                                  $"version: {s.Build} {s.CommunicationVersion}; " +
                                  $"initialized: {s.IsInitialized}";

                    this.AddToLog("Server connected: " + message, s.ServerType.ToSource(), LogCategory.Informational, LogLevel.Information);
                }

                // Timers are restarted only when servers exist, and the update timer only while
                // monitoring.
                if (this.Servers.Any())
                {
                    this.UpdateServerProperties();

                    this.StartConnectionTimer("HandleDeviceConnectionAsync");
                    if (this.IsMonitoring)
                        this.StartUpdateTimer("HandleDeviceConnectionAsync");
                }
                else if (this._signalBridgemate3ServerHasNoDriver)
                {
                    this.StartConnectionTimer("HandleDeviceConnectionAsync");
                }

                // Cleared only on success; if an exception is thrown, the connection stays marked
                // as unhandled.
                this._unhandledDeviceConnection = false;
            }
            catch (Exception e)
            {
                Viewmodel.CompositeErrorLogger.Error(e);
            }
            finally
            {
                if (locked)
                    this.ReleaseServerAccess("HandleDeviceConnectionAsync");
            }
        }

        /// <summary>
        /// Probes USB on a worker thread and returns the servers it connected, plus a USB pager or
        /// null. Returns an empty list and a null pager when no device is present or the probe
        /// lacks the Connected flag. The flags are checked independently, so one probe can yield a
        /// pager, a Bridgemate II and a Bridgemate 3.
        /// </summary>
        private async Task<(List<ObservableServer> servers, Pager pager)> GetConnectedDevicesAsync()
        {
            var result = new List<ObservableServer>();
            Pager pager = null;
            try
            {

                var connectionResult = await Task.Run(() => this._connectionManager.CheckForNewUSBDevice());

                var probingResult = connectionResult.probingResult;
                var serversTypesToCreate = new List<BridgemateServerType>();

                if (probingResult == BCSDeviceConnectionManager.ConnectionProbingResult.NoDevice) return (result, pager);
                if (!probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Connected)) return (result, pager);

                // The pager is created here but registered by the caller.
                if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Pager))
                {
                    App.StartupStatus?.Report(
                        string.Format(
                            SafeResourceLoader.Instance.GetString("Startup_Status_PagerDetected"), GetPortDescription(connectionResult.commPort)));
                    pager = new BridgemateUSBPager("USBPager", connectionResult.commPort, _applicationSettings.UsbPagerSleepAfterLaunch);
                }

                if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate2))
                {
                    App.StartupStatus?.Report(
                        string.Format(
                            SafeResourceLoader.Instance.GetString("Startup_Status_Bm2Detected"), GetPortDescription(connectionResult.bm2CommPort)));

                    serversTypesToCreate.Add(BridgemateServerType.BridgemateII);
                    // If the monitor refuses the communicator, the method returns at once. A pager
                    // already found is still returned, but no server is connected and any
                    // Bridgemate 3 is not examined.
                    if (!this._monitor.AddCommunicator(
                        new Bridgemate2Communicator(this.GetBridgemate2SettingsProvider(),
                                                    this.GetReader,
                                                    this.GetWriter,
                                                    this._cancellationToken,
                                                    DebugLogger,
                                                    ErrorLogger,
                                                    PerformanceLogger)))
                    {
                        return (result, pager);
                    }
                }

                Bridgemate3Communicator? bm3Communicator = null;
                if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate3))
                {
                    // Without a driver, only the flag is set; no communicator or server is
                    // created.
                    if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.NoDriver))
                    {
                        App.StartupStatus?.Report(
                            string.Format(
                                SafeResourceLoader.Instance.GetString("Startup_Status_Bm3NoDriver"), GetPortDescription(connectionResult.bm3CommPort)));
                        this._signalBridgemate3ServerHasNoDriver = true;
                    }
                    else
                    {
                        App.StartupStatus?.Report(
                            string.Format(
                                SafeResourceLoader.Instance.GetString("Startup_Status_Bm3Detected"), GetPortDescription(connectionResult.bm3CommPort)));
                        serversTypesToCreate.Add(BridgemateServerType.Bridgemate3);
                        bm3Communicator = new Bridgemate3Communicator(Bm3USBDotNetService.Instance(),
                                                                      GetWriter,
                                                                      GetReader,
                                                                      GetBridgemate3SettingsProvider(),
                                                                      ApplicationSettingsManager.Instance,
                                                                      this._cancellationToken,
                                                                      ErrorLogger,
                                                                      DebugLogger);
                        if (!this._monitor.AddCommunicator(bm3Communicator))
                        {
                            return (result, pager);
                        }
                    }
                }
                // The status text is singular for one server type and plural for two.
                if (serversTypesToCreate.Any())
                {
                    App.StartupStatus?.Report((serversTypesToCreate.Count == 1)
                        ? SafeResourceLoader.Instance.GetString("Startup_Status_ConnectingServer")
                        : SafeResourceLoader.Instance.GetString("Startup_Status_ConnectingServers"));
                    // ConnectToServersAsync fills result. With ConfigureAwait(false), the return
                    // can continue off the UI thread.
                    await this.ConnectToServersAsync(result, connectionResult, serversTypesToCreate).ConfigureAwait(false);
                }

                return (result, pager);
            }
            catch (Exception e)
            {
                // Logged and rethrown, so the caller's catch also reports the error.
                this.AddToLog("Error while device was connected: " + e.Message, Source.Test, LogCategory.Informational, LogLevel.Error);
                throw;
            }
        }
        /// <summary>
        /// Unlike the connect handler, this finds the removed devices even in signal-only mode and
        /// cancels their updates at once. In signal-only mode it then sets the flag and shortens
        /// the connection timer without starting it. Otherwise it removes the pager before taking
        /// exclusive access, removes the servers under that access, resets the Bridgemate 3 wifi
        /// state and restarts the timers.
        /// </summary>
        public async Task HandleDisconnectedDeviceAsync(bool signalOnly, [CallerMemberName] string caller = "")
        {
            var locked = false;
            DebugLogger.Debug($"{nameof(this.HandleDisconnectedDeviceAsync)} called from {caller}; {nameof(signalOnly)}{signalOnly}");
            try
            {
                // The second argument is the inverse of signalOnly.
                var (removedServers, pager) = await this.GetDisconnectedDevicesAsync(!signalOnly);
                foreach (var s in removedServers)
                {
                    s.CancelUpdate();
                }

                if (signalOnly)
                {
                    this._unhandledDeviceDisconnection = true;
                    this._connectionTimer.Interval = new TimeSpan(0, 0, 1);
                    return;
                }

                this.StopConnectionTimer("HandleDisconnectedDeviceAsync");
                this.StopUpdateTimer(this._updateTimerTimeOut, "HandleDisconnectedDeviceAsync");

                // Pager removal does not depend on exclusive server access, so it happens before
                // access is requested.
                if (pager != null)
                {
                    this.PagersViewmodel.IsUsbTransmitterConnected = false;
                    this.PagersViewmodel.RemoveUsbPager();
                }

                await this.ThrowOnNoExclusiveAccess("HandleDisconnectedDeviceAsync");
                locked = true;
                // A Bridgemate II server is kept while its firmware update is running, so an
                // update restart does not remove it.
                foreach (var s in removedServers)
                {
                    if (s.ServerType == BridgemateServerType.BridgemateII)
                    {
                        if (Bridgemate2Server?.IsFirmwareUpdateInProgress ?? false)
                        {
                            DebugLogger.Debug("Firmware update is in progress for the Bridgemate 2 server, HandleDisconnectedDeviceAsync cancelled. ");
                            continue;
                        }
                    }
                    RemoveServer(s);
                    
                    // The wifi and registration viewmodels are reset but kept, so the ??= on the
                    // next connection reuses the same instances.
                    if (s.ServerType == BridgemateServerType.Bridgemate3)
                    {
                        if (this.WifiConnectionsViewmodel is not null)
                        {
                            await this.WifiConnectionsViewmodel.ResetAsync();
                        }   
                        if (this.ServerRegistrationViewmodel is not null)
                        {
                            this.ServerRegistrationViewmodel.Reset();
                        }
                        this._initializeBridgemate3Server = false;
                    }
                }
                
                // Runs even when no server was removed, so server-dependent properties are always
                // refreshed.
                this.UpdateServerProperties();

                // Timers resume only if servers remain; with none left, both stay stopped.
                if (this.Servers.Any())
                {
                    this.StartConnectionTimer("HandleDisconnectedDeviceAsync");
                    if (this.IsMonitoring)
                        this.StartUpdateTimer("HandleDisconnectedDeviceAsync");
                }
                this._unhandledDeviceDisconnection = false;
            }
            catch (Exception e)
            {
                Viewmodel.CompositeErrorLogger.Error(e);
            }
            finally
            {
                if (locked)
                    this.ReleaseServerAccess("HandleDisconnectedDeviceAsync");
            }
        }

        /// <summary>
        /// Replaces any server of the same type with the new one, so servers added here are unique
        /// per type. Returns false after logging if an exception is thrown.
        /// </summary>
        private bool AddServer(ObservableServer server)
        {
            try
            {
                // ToList takes a snapshot first, because removing from Servers while enumerating
                // the query over it would throw.
                var oldServers = this.Servers.Where((s) => s.ServerType == server.ServerType).ToList();

                foreach (var s in oldServers)
                    this.Servers.Remove(s);
                this.Servers.Add(server);

                // Only Bridgemate 3 has its own property notifications here; other types rely on
                // ServersChanged alone.
                switch (server.ServerType)
                {
                    case BridgemateServerType.Bridgemate3:
                        this.OnPropertyChanged("Bridgemate3Server", false);
                        this.OnPropertyChanged("HasBridgemate3Server", false);
                        break;
                }

                ServersChanged?.Invoke(this, EventArgs.Empty);

                return true;
            }
            catch (Exception e)
            {
                this.AddToLog($"Could not remove server {server.ServerType}:{e.Message}",
                              server.ServerType.ToSource(),
                              LogCategory.Informational,
                              LogLevel.Error,
                              e);

                return false;
            }
        }
    }
}
