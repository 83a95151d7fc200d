/*
 * Runs the startup sequence from the command-line options. It first shows an initializing status,
 * loads recent events and bridge timers and applies byte logging, and then either connects a data
 * connector or opens a scoring file. The bridge timer start tasks and the connection task run in
 * the background while later steps proceed, and both are awaited near the end. A first connector
 * reply that is not accepted triggers one retry with a transport fallback. When options are null,
 * only the steps before the options block run.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI.Viewmodels
{
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        /// <summary>
        /// Third initialization step after InitializeVariables() and initialization of the views: Start up parameters otherwise load a file (when present), generate controls for the bridge timers,
        /// connect the data connector (if necessary) and initialize the (scoring) event list.
        /// </summary>
        public async Task HandleStartupParameters(CommandLineOptions? options)
        {
            var uiInfoText = SafeResourceLoader.Instance.GetString("Events_Status_Initializing");
            await DoShowMainUITextAsync(uiInfoText, InfoLevel.Info, false);

            LoadRecentEvents();

            // Start loading all bridge timers, this passes through the starting up phase.
            var bridgeTimerStarts = LoadBridgeTimers();
            // If loading yields no timer wrappers, one timer is added through the add command, so
            // at least one timer exists after startup.
            if (!BridgeTimerWrapperViewmodels.Any())
            {
                AddBridgeTimer(AddBridgeTimerCommand, null);
            }

            // Byte logging is on when either the startup switch or the persisted setting is set.
            // Turning it on from the switch writes the setting back, so it stays on for later
            // starts.
            DoByteLogging = App.StartupOptions.EnableByteLog || _applicationSettings.PermanentByteLogging;
            if (DoByteLogging)
            {
                _applicationSettings.PermanentByteLogging = true;
            }
            LogByteLoggingStatus();

            if (options is not null)
            {
                try
                {
                    // Stays true for the whole options block; the finally clears it even when a
                    // step throws.
                    IsInitializing = true;
                    ShowDebugTools = options.ShowDebugTools;
                    ShowDataConnectorSwitch = options.ShowDebugTools;
                    // Starts as an already-completed task with a default response, so the later
                    // await also works when no connector is started.
                    var connectTask = Task.FromResult(new BcsResponse());

                    _applicationSettings.AutoShutDownBPCFromClientSetting = options.AutoShutDown;

                    if (options.UseDataConnector is not null)
                    {
                        // The connector choice from the options overrides the current value only
                        // when supplied. The connection mode is stored only when it is not
                        // Unknown.
                        UseDataConnector = (bool)options.UseDataConnector;
                        if (options.ConnectionType != DataConnectorConnectionMode.Unknown)
                        {
                            _applicationSettings.ConnectionMode = options.ConnectionType;
                        }
                    }

                    if (UseDataConnector)
                    {
                        // Configuration for the stored mode is ensured before the local database
                        // update that depends on it.
                        await EnsureDataConnectorConfiguration(_applicationSettings.ConnectionMode);

                        if (_applicationSettings.UsesLocalConnector)
                        {
                            // The database update runs on a worker thread, and only for the local
                            // connector.
                            await Task.Run(BcsSqLiteDataContext.UpdateDatabase);
                        }

                        if (options.Reset || options.StartReading)
                        {
                            await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_ConnectingScoringProgram"), InfoLevel.Info, true);
                        }
                    }
                    else
                    {
                        // Without a connector, file-based events from the recent list are selected
                        // instead.
                        await SelectRecentFileBasedEventsAsync(null);
                    }

                    StartConnectionTimer("Initialize");

                    if (UseDataConnector)
                    {
                        // Fire-and-forget; errors from refreshing command states go to
                        // CommandErrorLogger rather than stopping startup.
                        Task.Run(CommandManager.RaiseCanExecuteChanged).FireAndForgetSafeAsync(this, CommandErrorLogger);
                        _monitor.DataConnectorClient = BcsDataConnectorClientProvider.GetClient(EffectiveConnectionMode, _appSettingsManager.AppClubNumber, _appSettingsManager.AppPassword);
                        UseDataConnector = true;

                        // Not awaited here, so log processing and cloud sync run while the
                        // connection is made.
                        connectTask = _monitor.DataConnectorClient.ConnectAsync();
                    }
                    else
                    {

                        // A file is loaded only when the path is non-blank and exists on disk.
                        if (!options.File.IsNullOrWhiteSpace() && File.Exists(options.File))
                        {
                            await InitializeForScoringFile(options.File, options.ShowInApp, options.Reset, options.StartReading, options.StartUpTabItem);
                            // Hand records are reported as an unsupported-parameter error, but the
                            // scoring file stays loaded.
                            if (options.Handrecords.Any())
                            {
                                var msg = new VeldaNiaLogRecord(B3I_Source.UISpecific, LogCategory.ProblemInDataFlow, "'-h' (--handrecords) startup parameter not supported.", null, Framework.Net5.Interfaces.LogLevel.Error);
                                AddToLog(msg);
                            }
                        }
                        else
                        {
                            if (UseDataConnector)
                            {
                                var dbProvider = new EntityFrameworkSqLiteBwsDataProvider(string.Empty, () => UseExternalPlayerData, () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));
                                _reader = dbProvider;
                                _writer = dbProvider;
                            }
                        }
                    }

                    ProcessLogQueue();
                    SyncCloudServerWithSettings();

                    var bcsResponse = await connectTask;

                    if (UseDataConnector)
                    {
                        // Event selection waits until the connector has replied, passing the reset
                        // option through.
                        await SelectEventAsync(options.Reset, null, true);
                    }

                    // Timer startups begun at the top are awaited here, so they overlap with
                    // connecting and event selection.
                    await Task.WhenAll(bridgeTimerStarts.ToArray());
                    OnPropertyChanged(nameof(UseNamedPipes), false);
                    OnPropertyChanged(nameof(UseHttpMode), false);
                    OnPropertyChanged(nameof(UseLocalHostForHttpMode), false);

                    // Any first reply other than an AcknowledgeConnection or an Event counts as a failed start, so
                    // the connection is tried once more. If that retry returns an exception and
                    // the transport fallback also fails, the startup is aborted through the catch
                    // below. Any other retry result falls through without marking the connector as
                    // connected.
                    if (bcsResponse.DataType != DataConnectorResponseData.AcknowledgeConnection && bcsResponse.DataType != DataConnectorResponseData.Event)
                    {
                        bcsResponse = await _monitor.DataConnectorClient.ConnectAsync();
                        // Because of the short-circuit, the fallback is tried only when the retry
                        // replies with Exception. A successful fallback avoids the throw, but the
                        // response stays the Exception reply, so the connected flag below is not
                        // set.
                        var transportFallbackFailed = bcsResponse.DataType == DataConnectorResponseData.Exception && !await TryTransportFallbackAsync();
                        if (transportFallbackFailed)
                            throw new Exception($"Data connector failed to start with excepion '{bcsResponse.SerializedData}'. ");
                    }
                    // Only an AcknowledgeConnection reply marks the connector as connected. An Event
                    // reply is accepted but leaves the flag unchanged.
                    if (bcsResponse.DataType == DataConnectorResponseData.AcknowledgeConnection)
                        DataConnectorViewmodel.IsConnected = true;
                }
                catch (Exception e)
                {
                    // Only the message is logged and nothing is rethrown, so the caller sees a
                    // completed startup.
                    AddToLog($"Exception while processing start-up parameters: '{e.Message}'.", B3I_Source.UISpecific, LogCategory.ProblemInDataFlow, Framework.Net5.Interfaces.LogLevel.Error);
                }
                finally
                {
                    IsInitializing = false;
                    // Clears the initializing status text shown at the start.
                    ResetMainUIText();
                }
            }
        }
    }
}
