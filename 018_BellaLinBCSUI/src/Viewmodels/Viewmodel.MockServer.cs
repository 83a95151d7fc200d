/*
 * Runs the mock server: removing it, loading an event queue into it from a classic scoring file,
 * and building a new mock event from either an existing data connector event or a scoring file.
 * Both build paths read the source into a ModelBasedEventData and hand it to
 * PopulateMockServerFromSource. That method persists a new event, fills
 * MockServerCommunicator.Instance with the queue items from BuildMockEvent, refreshes the event
 * overview and switches monitoring to the new event. The data connector path is started by the
 * Confirmed event of the mock event selection viewmodel, which RefreshMockEventSources rebuilds.
 * The build and queue actions depend on IsMockServerActive, and the build paths also need
 * UseDataConnector.
 */
#nullable enable

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using BellaLin.Framework.WinUI.Viewmodels;
using System.IO;
using Windows.Storage;
using BackgroundUpdater;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.Net5.Threading;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.Bridgemate3.Infrastructure.Models;
using Microsoft.UI.Dispatching;
using BellaLin.Framework.Net5.Services;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using WinRT;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.BCS.UI.Pickers;
using Microsoft.UI.Xaml;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using System.Xml.Linq;

namespace BellaLin.BCS.UI.Viewmodels
{
	public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement
	{
        /// <summary>
        /// Repeats the can-execute check so a direct call with no mock server returns quietly.
        /// Single then assumes exactly one mock server entry in Servers and throws if there are
        /// two.
        /// </summary>
        private void RemoveMockServer(IUndoableCommand? command, object? args = null)
        {
            if (!CanRemoveMockServer())
            {
                return;
            }

            var mockServer = Servers.Single(
               s => s.ServerType ==
               ServerInfo.BridgemateServerType.MockServer);

            // The monitor's mock communicator is detached before the server entry is removed from
            // Servers.
            _monitor.RemoveCommunicator(ServerInfo.BridgemateServerType.MockServer);

            RemoveServer(mockServer);

            OnPropertyChanged(nameof(IsServerConnected));

            IsMockServerActive = false;

            AddToLog("Mock server stopped.", category: LogCategory.Normal,
                logLevel: LogLevel.Info);
        }

        /// <summary>
        /// True when at least one entry in Servers has the mock server type. It is the can-execute
        /// check for removal and the guard inside RemoveMockServer.
        /// </summary>
        private bool CanRemoveMockServer(object? parameter = null)
        {
            return Servers.Any(
                s => s.ServerType ==
                ServerInfo.BridgemateServerType.MockServer);
        }

        public AsyncCommand? SelectMockEventqueuDatabaseCommand { get; set; } = null;

        /// <summary>
        /// Loads the event queue items from a chosen scoring file into the mock communicator. The
        /// log lines at the end run even after the catch block has reported an error.
        /// </summary>
        private async Task SelectMockEventqueuDatabase()
        {
            var sourceBwsFile = await PickFile(new PickFileOptions
            {
                Title = "Select event queue database for emulation",
                SettingsIdentifier = "BCS.MockEventQueue",
                FileTypeFilter = [_classicBwsExtension]
            });

            // A null or empty path means no file was chosen, so nothing is loaded.
            if (sourceBwsFile.IsNullOrEmpty())
            {
                return;
            }

			try
			{
				// The two lambdas give the reader a constant false and an empty string for its
				// callback settings.
				var bm2Reader = new DapperBwsCommunicator(
					new Bm2ToBm3Converter(ScoreSettingsManager.Instance),
					sourceBwsFile,
					ScoreSettingsManager.Instance,
					() => false,
					() => string.Empty);
				var eventqItems = bm2Reader.GetEventQueueItems();
				foreach (var eventqItem in eventqItems)
				{
					// Each item is restamped with CurrentDataConnectorEventGuid, so items from the
					// file belong to the current data connector event, not to the event they were
					// recorded under.
					eventqItem.SessionGuid = CurrentDataConnectorEventGuid;
				}
				MockServerCommunicator.Instance.SetEventqueue(eventqItems);
            }
			catch (Exception ex)
			{
                CompositeErrorLogger.Error(ex);
                await Notifier.Notify($"The scoringfile {sourceBwsFile} is corrupt and could not be repaired.", string.Empty, InfoLevel.Error, false, false);
			}

            AddToLog($"The scoring file '{sourceBwsFile}' has been selected to emulate the event queue.", logLevel: LogLevel.Debug);
            AddToLog($"Select an empty scoring file on the session tab to have this gradually filled from the emulated event queue.");
        }

        /// <summary>
        /// Loading an emulated queue is only offered while the mock server is active.
        /// </summary>
        private bool CanSelectMockEventqueueDatabase()
        {
            return IsMockServerActive;
        }

        /// <summary>
        /// The setter detaches the handler from the old instance before attaching it to the new
        /// one. Without this, replacing the viewmodel would leave the old instance able to raise
        /// MockEventSource_Confirmed.
        /// </summary>
        public EventSelectionViewmodel? MockEventSelectionViewmodel
		{
			get
			{
				return _mockEventSelectionViewmodel;
			}
			set
			{
                if (_mockEventSelectionViewmodel is not null)
                {
					_mockEventSelectionViewmodel.Confirmed -= MockEventSource_Confirmed;
                }     

                _mockEventSelectionViewmodel = value;

                if (_mockEventSelectionViewmodel is not null)
                {
                    _mockEventSelectionViewmodel.Confirmed += MockEventSource_Confirmed;
                }
                OnPropertyChanged(nameof(MockEventSelectionViewmodel));
			}
		}

        /// <summary>
        /// Refreshes the list of data connector events that can be used as a source for a mock event.
        /// </summary>
        public void RefreshMockEventSources()
        {         
            // Without the data connector there are no events to offer, and the selection viewmodel
            // is left unchanged.
            if (!UseDataConnector)
            {
                return;
            }

            // A new provider with an empty event guid is built on every call, but it is read only
            // when _reader is null.
            var model = new EntityFrameworkSqLiteBwsDataProvider(string.Empty,
                () => false,
                () => _externalPlayerDatabaseName);

            var reader = _reader ?? model;
            var sessions = reader.GetEventsOverview();

            // Overview rows are grouped by event guid so each event is listed once, and the
            // group's first row supplies the name and start time. A null guid becomes an empty
            // string, and an unparsable start time falls back to the current time. The list is
            // sorted newest first; for example, rows A, A and B give two options.
            var mockOptions = sessions
                .GroupBy(s => s.EventGuid)
                .Select(g => new SelectableEventViewmodel(g.Key ?? string.Empty,
                    TextExtensions.ConvertToDateTime(
                        g.First().StartTimeIso) ?? DateTime.Now,
                    g.First().EventName))
                .OrderByDescending(s => s.StartTime)
                .ToList();

            // Assigning through the property attaches Confirmed to the new instance and raises the
            // change notification.
            MockEventSelectionViewmodel = new EventSelectionViewmodel(mockOptions,
                DebugLogger, ErrorLogger, PerformanceLogger);

        }

        /// <summary>
        /// Ignores senders that are not an EventSelectionViewmodel and selections without a guid.
        /// Otherwise the build runs fire-and-forget, and its unhandled errors go to
        /// CommandErrorLogger.
        /// </summary>
        private void MockEventSource_Confirmed(object? sender, EventArgs e)
        {
            if (sender is not EventSelectionViewmodel viewmodel)
            {
                return;
            }

            var selectedEventGuid = viewmodel.SelectedEvent?.EventGuid;

            if (selectedEventGuid.IsNullOrWhiteSpace())
            {
                return;
            }

            CreateMockEventFromDataConnectorEvent(selectedEventGuid!).FireAndForgetSafeAsync(this, CommandErrorLogger);
        }

        /// <summary>
        /// Reads every session of the selected data connector event through a provider keyed by
        /// that event's guid, then passes the data to the shared population step. The finally block
        /// hides the banner on every path, including the early return when nothing could be read.
        /// </summary>
        private async Task CreateMockEventFromDataConnectorEvent(string sourceEventGuid)
        {
            if (!UseDataConnector || !IsMockServerActive)
            {
                return;
            }

            try
            {
                await DoShowMainUITextAsync("Building mock event...", InfoLevel.Error);

                IBwsReader sourceReader = new EntityFrameworkSqLiteBwsDataProvider(sourceEventGuid,
                    () => UseExternalPlayerData,
                    () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));

                var sourceData = sourceReader.GetFullSessions(true);

                // A null result and a result with no sessions are both treated as unreadable
                // source data.
                if (sourceData is null || !sourceData.Sessions.Any())
                {
                    AddToLog($"Mock source event '{sourceEventGuid}' could not be read.",
                        BM3Infrastructure.Enums.B3I_Source.Viewmodel, LogCategory.Error, LogLevel.Error);
                    return;
                }

                await PopulateMockServerFromSource(sourceData, $"event '{sourceEventGuid}'");
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                await Notifier.Notify($"The mock event could not be created: {ex.Message}", string.Empty, InfoLevel.Error, false, false);
            }
            finally
            {
                ShowMainUIText = false;
            }
        }

        public AsyncCommand? CreateMockFromBwsFileCommand { get; set; } = null;

        /// <summary>
        /// Lets the user pick a scoring file, converts it to a model with LoadBwsAsModel and builds
        /// a mock event from it. It has the same guards, banner handling and error reporting as the
        /// data connector path.
        /// </summary>
        private async Task CreateMockFromBwsFile()
        {
            if (!UseDataConnector || !IsMockServerActive)
            {
                return;
            }

            var sourceBwsFile = await PickFile(new PickFileOptions
            {
                Title = "Select a scoring file to build a mock event from",
                SettingsIdentifier = "BCS.MockEventQueue",
                FileTypeFilter = [_classicBwsExtension]
            });

            // Returns before showing the banner when no file was picked.
            if (sourceBwsFile.IsNullOrEmpty())
            {
                return;
            }

            try
            {
                await DoShowMainUITextAsync("Building mock event from scoring file...", InfoLevel.Error);

                var bwsData = LoadBwsAsModel(sourceBwsFile);

                if (bwsData is null || !bwsData.Sessions.Any())
                {
                    AddToLog($"The scoring file '{sourceBwsFile}' could not be read.",
                        BM3Infrastructure.Enums.B3I_Source.Viewmodel, LogCategory.Error, LogLevel.Error);
                    return;
                }

                await PopulateMockServerFromSource(bwsData, $"scoring file '{sourceBwsFile}'");
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                await Notifier.Notify($"The mock event could not be created from '{sourceBwsFile}': {ex.Message}", string.Empty, InfoLevel.Error, false, false);
            }
            finally
            {
                ShowMainUIText = false;
            }
        }

        private bool CanCreateMockFromBwsFile() => IsMockServerActive;

        /// <summary>
        /// Loads a scoring file into a <see cref="ModelBasedEventData"/> model
        /// that can be persisted as a data connector event.
        /// </summary>
        private ModelBasedEventData? LoadBwsAsModel(string path)
        {
            var reader = new DapperBwsCommunicator(
                new Bm2ToBm3Converter(ScoreSettingsManager.Instance),
                path,
                ScoreSettingsManager.Instance,
                () => false,
                () => string.Empty);

            // Returns null if the file yields no session data; the callers treat that as
            // unreadable.
            var data = reader.GetFullSessions(true);
            if (data is null)
            {
                return null;
            }

            // Combination section settings are taken over from the section mapping of the source file.
            if (data.GetSections().Any(s => s.IsCombiSection))
            {
                // The section mapping is read only when at least one section is a combination
                // section. Sections are matched by SectionLetterId, and sections with no match
                // keep their current values.
                var sectionMapping = reader.GetSectionMapping(true);
                foreach (var section in data.Sessions.SelectMany(s => s.Sections))
                {
                    var source = sectionMapping.GetSection(section.SectionLetterId);
                    if (source != null)
                    {
                        section.IsCombiSection = source.IsCombiSection;
                        section.UsesCombiSection = source.UsesCombiSection;
                        section.CombinedSectionDirection = source.CombinedSectionDirection;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Persists a <see cref="ModelBasedEventData"/> instance as a mock event and fills the
        /// mock server's event queue with the board results. Shared by both the data connector
        /// and the scoring file mock-building flows.
        /// </summary>
        private async Task PopulateMockServerFromSource(ModelBasedEventData source, string sourceDescription)
        {
            // BuildMockEvent returns the guid of the new event, its data and the queue items to
            // replay.
            var (newEventGuid, newData, queueItems) = BuildMockEvent(source);

            // This provider is keyed by the new guid, so CreateEvent writes a separate event and
            // does not alter the source.
            var targetReader = new EntityFrameworkSqLiteBwsDataProvider(newEventGuid,
                () => UseExternalPlayerData,
                () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));

            // If persisting fails, the method stops before the queue is filled and before
            // monitoring switches, so the mock server keeps its previous queue.
            if (!targetReader.CreateEvent(newData, initializeEventQueue: true))
            {
                AddToLog($"The mock event from {sourceDescription} could not be persisted.",
                    BM3Infrastructure.Enums.B3I_Source.Viewmodel, LogCategory.Error, LogLevel.Error);
                return;
            }

            // The ordered setter is used here, while the scoring-file queue loader uses
            // SetEventqueue.
            MockServerCommunicator.Instance.SetEventqueueOrdered(queueItems);

            AddToLog($"Created mock event '{newEventGuid}' from {sourceDescription} and filled the mock server " +
                $"with {queueItems.Count} event queue item(s).",
                BM3Infrastructure.Enums.B3I_Source.Viewmodel, LogCategory.Normal, LogLevel.Info);

            // Refresh event overview so the new mock event appears as an available event source.
            await CreateDataConnectorEventOverview();

            // Switch monitoring to the new mock event.
            await StartDataConnectorBasedMonitoring(App.StartupOptions, newEventGuid);
            // The mock filter is turned on only after monitoring has moved to the new event.
            FilterOnMock = true;
        }
    }
}
