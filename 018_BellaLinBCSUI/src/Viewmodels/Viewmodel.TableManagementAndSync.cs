/*
 * Handles incoming board results, table-management commands and the timer-driven synchronization
 * cycle for the viewmodel. HandleBoardEventQueueItemsAsync stores a batch of save items through
 * _monitor, pushes the resulting board results to every active server, refreshes the monitors and
 * clears cached server content. The table commands each follow one pattern: act on database
 * sessions, active servers and the optional _writer, then update the Bridgemate status in the UI.
 * SynchronizeServersAndClient stops the update timer, takes the server lock, runs a
 * SynchronizationCycle and applies its outcome, then checks auto-shutdown, restarts the timer
 * while monitoring and releases the lock. EnqueuedResults is shared state: both the batch handler
 * and each cycle write it, and the next cycle reads it back as an input.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text.Json;

using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.Net.Application.Net;
using BellaLin.BCS.Net.WinUI.Logging;
using BellaLin.BCS.UI.Logging;
using BellaLin.BCS.UI.Settings;

using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Viewmodels;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using BM3Infrastructure.Enums;

using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;

using TableLocation = (string section, int tableNumber);
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;


namespace BellaLin.BCS.UI.Viewmodels;


public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
	#region Private fields
	/// <summary>
	/// Backed by _indeedEnqueued. It is written after a batch is pushed to the servers and after
	/// every synchronization cycle, and its current value is passed into the next
	/// SynchronizationCycle.RunAsync.
	/// </summary>
	private bool EnqueuedResults
	{
		get => _indeedEnqueued;
		set => _indeedEnqueued = value;
	}
	#endregion

	/// <summary>
	/// Items are handled one at a time, so any items before a rejected or failed item have already
	/// been passed to _monitor when the method returns early. The status text set here is cleared
	/// in the finally block on every return path.
	/// </summary>
	public async Task<CommunicationResult> HandleBoardEventQueueItemsAsync(IEnumerable<BoardEventQueueItem> items, B3I_Source source)
	{
		DoShowMainUIText(string.Format(SafeResourceLoader.Instance.GetString("Monitoring_Status_ProcessingResults"), source),
				InfoLevel.Attention);

		try
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();
			List<SaveBoardResultEventQueueItem> saveItems = new List<SaveBoardResultEventQueueItem>();
			foreach (BoardEventQueueItem item in items)
			{
				// One item of any other queue type aborts the whole batch with RefreshRequired.
				if (item is not SaveBoardResultEventQueueItem saveItem)
				{
					return CommunicationResult.RefreshRequired;
				}

				if (!CanStoreToDatabase)
				{
					return CommunicationResult.IllegalClientRequest;
				}

				saveItems.Add(saveItem);
				// Any result other than Success from a single item stops the loop, and that result
				// is returned unchanged.
				CommunicationResult itemResult = await _monitor.HandleBoardEventQueueItemAsync(saveItem);
				if (itemResult != CommunicationResult.Success)
				{
					return itemResult;
				}
			}
			sw.Stop();
			long t2 = sw.ElapsedMilliseconds;

			// If results are handled from a backup server, reset the web server content
			// DataConnector content is handled still in the medium queue, since it is triggered by the backup server
			foreach (ObservableServer s in ActiveServers())
			{
				// Only servers whose type differs from the source's server type are reset here.
				// Every active server is reset again after the monitors are refreshed.
				if (source.ToServerType() != s.ServerType)
				{
					s.ResetServerContent();
				}
			}

			Stopwatch sw2 = new Stopwatch();
			sw2.Start();

			// Back to saveItems, which have discarded the Source as well as othe properties as designed, since they 
			// may and should be regenerated from the stored database content
			BoardResultListModel boardResults = new(saveItems.Select(item => new BoardResultModel(item)));

			// Push the board results ACROSS ALL THE ACTIVE SERVERS
			var twinnedBRs = boardResults.Select(br => TwinnedBoardResult.Create(br)).ToList();

			// The result carries an enqueued flag, which is kept for the next cycle, and one
			// update result per server.
			var result = await _monitor.UpdateBoardResultsAsync(twinnedBRs, false, ActiveServerTypes());

			EnqueuedResults = result.enqueued;
			long t3 = sw2.ElapsedMilliseconds;

			if (result.serverUpdatedResults.Any())
			{
				{
					// Failure is reported only when every server failed. For example, if three
					// servers answer and one succeeds, processing continues and the method returns
					// Success.
					if (result.serverUpdatedResults.All(r => !r.Success))    // F727
					{
						return CommunicationResult.Failure_Any;
					}
				}
			}

			// The monitors are refreshed before the final reset, so they are built from the server
			// content as it stands before it is cleared.
			await RefreshMonitors();

			// reset the server content at the end of each local processing iteration
			foreach (ObservableServer s in ActiveServers())
			{
				s.ResetServerContent();
			}

			return CommunicationResult.Success;
		}
		catch (Exception ex)
		{
			// Any exception is logged under the Results category against the source and becomes
			// Failure_Any.
			AddToLog(ex.Message, source, LogCategory.Results, LogLevel.Error, ex);
			return CommunicationResult.Failure_Any;
		}
		finally
		{
			ResetMainUIText();
		}
	}


	/// <summary>
	/// Reset the processed flag on the results in the database. 
	/// This is not an item in the PendingEventQueue - it should be executed immediately. 
	/// </summary>
	public async Task<CommunicationResult> ResetResultProcessedStatus(string sectionLetters, IEnumerable<int> tableNumbers,
		B3I_Source source)
	{
		// The writer returns the results it reset. An empty list means nothing has to be sent, so
		// the method returns Success without looking up the session.
		List<TwinnedBoardResult> resetBoardResults = await _writer.ResetProcessedBoardsAsync(sectionLetters, tableNumbers);
		if (!resetBoardResults.Any()) { return CommunicationResult.Success; }

		SectionModelMapping sectionMapping = await _monitor.GetSectionMapping();

		string? sessionGuid = sectionMapping.GetSessionGuid(sectionLetters);
		// The processed flags are already reset at this point, so a missing session GUID returns
		// Failure_Any after the database has changed.
		if (sessionGuid.IsNullOrEmpty()) { return CommunicationResult.Failure_Any; }

		BcsResponse response = await _monitor.SendBoardResultsToTheDataConnector(sessionGuid, resetBoardResults);
		// Only a BoardResultsAccepted response counts as success. Any other response type returns
		// Failure_Any.
		if (response.DataType == DataConnectorResponseData.BoardResultsAccepted)
		{
			return CommunicationResult.Success;
		}
		else
		{
			// No rollback for this one is available at the moment of writing.
			return CommunicationResult.Failure_Any;
		}
	}

	#region Table management
	/// <summary>
	/// Does nothing and always reports NotSupported; the await only satisfies the async signature.
	/// </summary>
	public async Task<ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
	{
		await Task.CompletedTask;
		return ResultCode.NotSupported;
	}

	/// <summary>
	/// Requires BridgematesViewmodel. Sections are taken first from the database sessions filtered
	/// by section letters, then from every session on every active server. The letters are passed
	/// to the helper in both cases.
	/// </summary>
	public async Task<ResultCode> LogOffTablesAsync(string sectionLetters, IEnumerable<int> tableNumbers)
	{
		try
		{
			if (BridgematesViewmodel == null)
			{
				return ResultCode.NotInitialized;
			}

			IEnumerable<ObservableSection> sections = DatabaseSessions.SelectMany(session => SectionsInSession(session, sectionLetters));
			await LogOffTablesInSectionsAsync(sections, sectionLetters, tableNumbers);

			sections = ActiveServers().SelectMany(s => s.Sessions.SelectMany(ev => ev.Sections));
			await LogOffTablesInSectionsAsync(sections, sectionLetters, tableNumbers);

			foreach (int tableNumber in tableNumbers)
			{
				// After the log-off, each table's Bridgemate status is updated with source Other
				// and a null value.
				BridgematesViewmodel.UpdateBridgemateStatus(sectionLetters, tableNumber, B3I_Source.Other, null);
			}

			return ResultCode.Success;
		}
		catch (Exception ex)
		{
			// Steps completed before the exception are not undone; the caller only receives
			// ResultCode.Exception.
			CompositeErrorLogger.Error(ex);
			return ResultCode.Exception;
		}
	}

	/// <summary>
	/// Does nothing and always reports NotSupported.
	/// </summary>
	public async Task<ResultCode> ResetSettingsOnBridgematesAsync(string sectionLetters, IEnumerable<int> tableNumbers)
	{
		await Task.CompletedTask;
		return ResultCode.NotSupported;
	}

	/// <summary>
	/// Follows the same order as LogOffTablesAsync: database sections, then active-server sections,
	/// then a per-table status update.
	/// </summary>
	public async Task<ResultCode> ResetBridgematesAsync(string sectionLetters, IEnumerable<int> tableNumbers)
	{
		try
		{
			if (BridgematesViewmodel == null)
			{
				return ResultCode.NotInitialized;
			}

			IEnumerable<ObservableSection> sections = DatabaseSessions.SelectMany(session => SectionsInSession(session, sectionLetters));
			await ResetBridgematesInSectionsAsync(sections, sectionLetters, tableNumbers);

			sections = ActiveServers().SelectMany(s => s.Sessions.SelectMany(ev => ev.Sections));
			await ResetBridgematesInSectionsAsync(sections, sectionLetters, tableNumbers);

			foreach (int tableNumber in tableNumbers)
			{
				BridgematesViewmodel.UpdateBridgemateStatus(sectionLetters, tableNumber, B3I_Source.Other, null);
			}

			return ResultCode.Success;
		}
		catch (Exception ex)
		{
			CompositeErrorLogger.Error(ex);
			return ResultCode.Exception;
		}
	}

	/// <summary>
	/// Clears the TD call in the UI and retracts the pager before the optional writer is told. The
	/// writer's own result is ignored, so the method returns Success whenever BridgematesViewmodel
	/// exists.
	/// </summary>
	public async Task<ResultCode> ResetTDCallAsync(string section, int tableNumber)
	{
		await Task.CompletedTask;
		if (BridgematesViewmodel == null)
		{
			return ResultCode.NotInitialized;
		}

		BridgematesViewmodel.UpdateBridgemateTDCallStatus(section, tableNumber, B3I_Source.Other, TDCallStatus.None);
		PagersViewmodel.RetractCall(section, tableNumber, -1);
		if (_writer != null)
		{
			await ((ITableManagement)_writer).ResetTDCallAsync(section, tableNumber);
		}
		return ResultCode.Success;
	}

	/// <summary>
	/// The writer's result is returned, or Success when there is no writer. The UI status, sound
	/// and pager are updated whatever that result is.
	/// </summary>
	public async Task<ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call)
	{
		if (call == null)
		{
			return ResultCode.InvalidParameter;
		}

		if (BridgematesViewmodel == null)
		{
			return ResultCode.NotInitialized;
		}

		ResultCode resultCode = _writer != null
			? await ((ITableManagement)_writer).InsertOrUpdateTDCallAsync(call)
			: ResultCode.Success;

		// UI updates are tagged with source BridgemateServer3, unlike ResetTDCallAsync, which uses
		// Other.
		BridgematesViewmodel.UpdateBridgemateTDCallStatus(call.SectionLetterId, call.TableNumberId, B3I_Source.BridgemateServer3, call.Status);
		// Only a new call plays a sound and launches a pager. Any other status retracts a
		// pending page.
		if (call.Status == TDCallStatus.New)
		{
			NotificationSoundPlayer.PlayTDCall();
			PagersViewmodel.LaunchPager(call.SectionLetterId, call.TableNumberId, call.RoundId);
		}
		else
		{
			PagersViewmodel.RetractCall(call.SectionLetterId, call.TableNumberId, -1);
		}

		return resultCode;
	}

	/// <summary>
	/// Each active server is asked with a one-element location array. NotSupported counts as
	/// success, and the writer's result is ignored. For example, Success plus NotSupported gives
	/// Success, while any Failed gives Failed. With no active servers the result is Success.
	/// </summary>
	public async Task<ResultCode> SetBridgemateToOffline(string section, int tableNumber)
	{
		List<ResultCode> resultCodes = new List<ResultCode>();
		foreach (ObservableServer server in ActiveServers())
		{
			resultCodes.Add(await server.SetBridgemateToOffline(new TableLocation[] { (section, tableNumber) }));
		}

		if (_writer != null)
		{
			await ((ITableManagement)_writer).SetBridgemateToOffline(section, tableNumber);
		}

		return resultCodes.Any(code => code != ResultCode.Success && code != ResultCode.NotSupported)
			? ResultCode.Failed
			: ResultCode.Success;
	}

	/// <summary>
	/// Uses the same aggregation rule as SetBridgemateToOffline: only codes other than Success or
	/// NotSupported make the result Failed.
	/// </summary>
	public async Task<ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber)
	{
		List<ResultCode> resultCodes = new List<ResultCode>();
		foreach (ObservableServer server in ActiveServers())
		{
			resultCodes.Add(await server.ResetBridgemateConnectionMode(new TableLocation[] { (section, tableNumber) }));
		}

		if (_writer != null)
		{
			await ((ITableManagement)_writer).ResetBridgemateConnectionMode(section, tableNumber);
		}

		return resultCodes.Any(code => code != ResultCode.Success && code != ResultCode.NotSupported)
			? ResultCode.Failed
			: ResultCode.Success;
	}
	#endregion

	#region INotify
	/// <summary>
	/// Only message and level are used. The title, acknowledgement and sound flags are ignored, and
	/// 7000 is always passed to ShowNotification.
	/// </summary>
	public async Task Notify(string message = "", string title = "", InfoLevel level = InfoLevel.Attention,
		bool askAcknowledgemet = false, bool soundOnly = false)
	{
		await ShowNotification(message, level, 7000);
	}
	#endregion

	#region Supporting methods
	/// <summary>
	/// An async void adapter with an event-handler signature, so a timer event can start the
	/// Task-returning overload. That overload catches its own exceptions.
	/// </summary>
	private async void SynchronizeServersAndClient(object sender, object e)
	{
		await SynchronizeServersAndClient();
	}

	private async Task SynchronizeServersAndClient()
	{
		HasError = false;
		ProcessLogQueue();
		PersistMockCursorIfActive();
		bool newResults = false;
		bool lockObtained = false;

		// Server states are logged once, on the first synchronization only.
		if (_firstSync)
		{
			_firstSync = false;
			foreach (ObservableServer s in Servers.ToList())
			{
				DebugLogger.Debug($"SERVER '{s.ServerType}', initialized: {s.IsInitialized}, hasError: {s.HasError}");
			}
		}

		AddToLog($"Enter {nameof(SynchronizeServersAndClient)}", B3I_Source.Other, LogCategory.Debug, LogLevel.None);

		try
		{
			// The timer is stopped before any work and restarted in finally only while
			// IsMonitoring is true, so no new tick can start while this cycle runs.
			StopUpdateTimer(_updateTimerTimeOut, $"{nameof(SynchronizeServersAndClient)}");
			_cancellationToken.ThrowIfCancellationRequested();

			// Returning here still runs finally: the timer restarts if monitoring, and no lock is
			// released because none was taken.
			if (_unhandledDeviceConnection || _unhandledDeviceDisconnection)
			{
				AddToLog("Synchronization skipped due to " +
					$"{(_unhandledDeviceConnection ? "pending connected device handling." : "pending disconnected device handling.")}",
					B3I_Source.Other, LogCategory.Exception, LogLevel.Warning);

				return;
			}

			if (Bridgemate2Server?.IsFirmwareUpdateInProgress ?? false)
			{
				DebugLogger.Debug($"Firmware update is in progress for the Bridgemate 2 server, {nameof(SynchronizeServersAndClient)} cancelled. ");
				// Clearing IsMonitoring means finally does not restart the update timer.
				IsMonitoring = false;
				return;
			}

			lockObtained = await TryObtainLock();


			// Without the lock the cycle is skipped. Finally still restarts the timer, so the next
			// tick tries again.
			if (!lockObtained)
			{
				return;
			}

			IsReading = true;

			// The cache protects against an upstream SimulationTimer that may be running alongside this synchronization timer. 
			CachedEventData = null;

			SynchronizationOutcome outcome = await RunSynchronizationCycleAsync();

			EnqueuedResults = outcome.Harvest.EnqueuedResults;
			// Resetting here makes syncErrorCounter count only consecutive failing cycles.
			syncErrorCounter = 0;

			// newResults feeds the auto-shutdown quiet-cycle counter in finally.
			newResults = await ApplySynchronizationOutcomeAsync(outcome);

			if (IsMonitoring)
			{
				HandleServerCommunicationErrors();

				// Watch out, the ClientViewmodel appears to depend on the task being
				// carried out on the main UI Thread:
				await SynchronizeBridgeTimerTime();
			}
		}
		catch (OperationCanceledException)
		{
			CompositeErrorLogger.Info("Synchronization cancelled");
		}
		catch (Exception ex)
		{
			syncErrorCounter++;
			// On the fifth consecutive failure, the connection timer is stopped, monitoring is
			// stopped and a monitoring error is recorded. Earlier failures only log and let
			// synchronization continue.
			if (syncErrorCounter >= 5)
			{
				StopConnectionTimer(nameof(SynchronizeServersAndClient));
				StopMonitoringCommand.DoExecute(null);

				_monitor.MonitoringErrors.Add(MonitoringErrorKind.MonitoringStoppedAfterFailures, "", Array.Empty<string>(),
					ex.Message);
			}

			AddToLog($"Exception in {nameof(SynchronizeServersAndClient)}: {ex.Message}" +
				$"{(syncErrorCounter >= 5 ? "Synchronization is stopped." : "Synchronization will continue for now.")}",
				B3I_Source.Other, LogCategory.Exception, LogLevel.Error, ex);

			HasError = true;
			// Makes the next cycle run with a table-monitor refresh, because this flag is passed
			// to RunAsync.
			_refreshTableMonitor = true;
		}
		finally
		{
			IsReading = false;
			try
			{ 
				ShowNewMonitoringErrors();

				// The counter is recomputed every cycle from the auto-shutdown setting, whether
				// all events are finished, and whether this cycle produced new results.
				_allFinishedCounter = AutoShutDownPolicy.NextQuietCycleCounter(
					_applicationSettings.AutoShutDownBPC, AllEventsAreFinished, newResults, _allFinishedCounter);

				foreach (ObservableServer s in ActiveServers().ToList())
				{
					// raise these events to update UI elements
					s.RaisePropertyChanged(nameof(s.NumberOfPendingUpdates), false);
					s.RaisePropertyChanged(nameof(s.ShowNumberOfPendingUpdates), false);
				}

				// Shutdown is considered only when all results have been processed. It then
				// happens either when the quiet period is long enough or when the monitor reports
				// a close request.
				if (AllResultsHaveBeenProcessed())
				{
					bool forceTime = AutoShutDownPolicy.QuietLongEnough(_allFinishedCounter);
					if (forceTime || await _monitor.CheckCloseRequest())
					{
						AddToLog($"Application will shut down due to {AutoShutDownPolicy.ExitReason(_allFinishedCounter)}.",
							B3I_Source.Other, LogCategory.Exception, LogLevel.Warning);

						Application.Current.Exit();
					}
				}
			}
			catch (Exception ex)
			{
				// Errors in this post-processing are logged so they cannot stop the timer restart
				// or the lock release that follow.
				AddToLog($"Error in {nameof(SynchronizeServersAndClient)}", B3I_Source.Other, LogCategory.Exception, LogLevel.Error, ex);
			}

			if (IsMonitoring) { StartUpdateTimer(nameof(SynchronizeServersAndClient)); }

			AddToLog($"Leaving {nameof(SynchronizeServersAndClient)}", B3I_Source.Other, LogCategory.Exception, LogLevel.None);
			// The lock is released only when this call obtained it, since early returns can reach
			// here without it.
			if (lockObtained) { ReleaseServerAccess(nameof(SynchronizeServersAndClient)); }

			ProcessLogQueue();
		}
	}

	/// <summary>
	/// Thin wrapper over <see cref="SynchronizationCycle"/> that injects this VM's UI-bound concrete services.
	/// </summary>
	private async Task<SynchronizationOutcome> RunSynchronizationCycleAsync()
	{
		// A new cycle is built for every run, with this viewmodel's logging, dialog and
		// persistence callbacks.
		SynchronizationCycle cycle = new SynchronizationCycle(
			_monitor,
			AddToLog,
			new EventQueueLogger(new RelayLogger(this, LogCategory.DeviceConnection)),
			new UpdatesLogger(new RelayLogger(this, LogCategory.DeviceConnection), Servers),
			ShowMovementUpdateFailedDialogAsync,
			PersistIncomingEventQueueItems);

		// The handler is attached for this run only. The finally block detaches it even when
		// RunAsync throws.
		cycle.BoardResultDequeued += EventQueueHandler_BoardResultDequeued;
		try
		{
			// Backup scores are pushed only when both settings are enabled.
			return await cycle.RunAsync(
				ActiveServers(),
				_scoreSettingsManager.AcceptBackupScores && _scoreSettingsManager.PushBackupScoresToServer,
				EnqueuedResults,
				_refreshTableMonitor,
				_cancellationToken);
		}
		finally
		{
			cycle.BoardResultDequeued -= EventQueueHandler_BoardResultDequeued;
		}
	}
	#endregion
}
