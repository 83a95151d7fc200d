/*
 * Runs the periodic server checks and the start and stop of monitoring, and adds the mock server
 * and deletes hand records. Monitoring pauses or unpauses the servers and starts or stops the
 * update timer. A separate connection timer drives CheckServerConnection, which stops that timer
 * for the length of a pass. Each pass takes exclusive server access, keeps the data connector link
 * alive, and runs a one-time Bridgemate 3 reinitialisation after an update. It then collects
 * heartbeats, and battery levels on every fifth pass. _connectionCounter, the pause flags and the
 * access lock carry state between passes, and the finally block always restarts the timer.
 */
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.DataConnector;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Controls;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.BCS.UI.Settings;
using BellaLin.Bridge.Net5;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Controls;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BM3Infrastructure.Enums;
using Microsoft.UI.Windowing;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using Microsoft.Windows.Storage.Pickers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Markup;
using WinRT;
using WinUIEx;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Task = System.Threading.Tasks.Task;
using Timer = System.Threading.Timer;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel
	: NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
	private void StartMonitoring()
	{
		// HasError is cleared first because StartConnectionTimer refuses to start while it is set,
		// so an earlier error would otherwise keep the connection checks off.
		HasError = false;
		// Only initialized servers are listed, joined by their ServerType names, for example
		// "Bridgemate2, Bridgemate3".
		var servers = string.Join(", ", Servers.Where(s => s.IsInitialized).Select(s => s.ServerType));
		AddToLog("Monitoring started for servers " + servers, B3I_Source.BCS, LogCategory.Display, LogLevel.Info);

		StartUpdateTimer(nameof(StartMonitoring));
		StartConnectionTimer(nameof(StartMonitoring));

		IsMonitoring = true;
		foreach (ObservableServer server in Servers)
		{
			// Servers whose LED shows Error, or that are not initialized, stay paused even while
			// monitoring runs.
			if (server.ConnectionStatus != LEDStatus.Error && server.IsInitialized)
				server.IsPaused = false;
		}
	}
	/// <summary>
	/// Adapts the parameterless StopMonitoring to the undoable command signature.
	/// </summary>
	private void StopMonitoring(IUndoableCommand command, object parameter)
	{
		StopMonitoring();
	}
	private void StopMonitoring()
	{
		// Only the update timer is stopped; the connection timer keeps running, so heartbeats
		// continue while all servers stay paused.
		StopUpdateTimer(_updateTimerTimeOut);
		AddToLog("Monitoring stopped.", B3I_Source.BCS, LogCategory.Display, LogLevel.Info);

		IsMonitoring = false;
		foreach (ObservableServer server in Servers)
			server.IsPaused = true;
	}

	internal void StartUpdateTimer([CallerMemberName] string caller = "")
	{
		// Does nothing while the viewmodel is disposing, so a late call cannot restart the timer.
		if (IsDisposing)
			return;
		AddToLog("Start update timer (called from " + caller + ").", B3I_Source.BCS, LogCategory.Display,
			LogLevel.Event);
		_updateTimer.Start();
	}

	/// <summary>
	/// Returns whether the update timer was enabled before this call, so a caller can restart it
	/// afterwards only if it had been running. During disposal it returns false and leaves the
	/// timer alone.
	/// </summary>
	internal bool StopUpdateTimer(int interval, [CallerMemberName] string caller = "")
	{
		var hadStarted = _updateTimer.IsEnabled;
		try
		{
			var stopwatch = new Stopwatch();
			stopwatch.Start();
			if (IsDisposing)
				return default;
			_updateTimer.Stop();
			Thread.Sleep(1);
			AddToLog("Stop update timer (called from " + caller + ").", B3I_Source.BCS, LogCategory.Display,
				LogLevel.Event);
			stopwatch.Stop();
			return hadStarted;
		}
		catch (Exception exception)
		{
			CompositeErrorLogger.Error(exception);
			// On an exception the error is logged and the earlier enabled state is still returned,
			// so callers treat the call as done.
			return hadStarted;
		}
	}

	internal void StartConnectionTimer([CallerMemberName] string caller = "")
	{
		AddToLog("Start connection timer (called from " + caller + ").", B3I_Source.BCS, LogCategory.Display,
			LogLevel.Event);
		// The timer is not started while the viewmodel is flagged as erroneous or disposing, or
		// when it is already enabled; each of these returns without starting it.
		if (HasError)
		{
			AddToLog("StartConnectionTimer cancelled due to error status of Viewmodel class..", B3I_Source.BCS,
				LogCategory.Display, LogLevel.Trace);
			return;
		}
		if (IsDisposing)
			return;
		if (_connectionTimer.IsEnabled)
		{
			AddToLog("StartConnectionTimer cancelled because it is already active.", B3I_Source.BCS,
				LogCategory.Display, LogLevel.Trace);
			return;
		}
		_connectionTimer.Start();
	}

	internal bool StopConnectionTimer([CallerMemberName] string caller = "")
	{
		if (IsDisposing)
			return default;
		// The enabled state is read before stopping, so the result tells whether this call
		// actually stopped a running timer.
		var hadStarted = _connectionTimer.IsEnabled;
		_connectionTimer.Stop();
		AddToLog("Stop connection timer (called from " + caller + ").", B3I_Source.BCS, LogCategory.Display,
			LogLevel.Event);
		return hadStarted;
	}

	internal bool StopDataConnectorInitTimer([CallerMemberName] string caller = "")
	{
		if (IsDisposing)
			return default;
		// Reports true only when a poll token source exists and has not yet been cancelled; a null
		// source gives false and the Cancel call below is skipped.
		var hadStarted = _dataConnectorPollCts is { IsCancellationRequested: false };
		_dataConnectorPollCts?.Cancel();
		AddToLog("Cancel data connector poll (called from " + caller + ").", B3I_Source.BCS, LogCategory.Display,
			LogLevel.Event);
		return hadStarted;
	}

	private async void CheckServerConnection(object sender, object e)
	{
		// Each tick resets the interval to five seconds, so the next pass is always scheduled five
		// seconds after the timer restarts.
		_connectionTimer.Interval = new TimeSpan(0, 0, 5);
		// These early returns happen before the timer is stopped, so the timer stays enabled and
		// the check is retried on the next tick.
		if (WifiConnectionsViewmodel != null && WifiConnectionsViewmodel.IsBusy)
		{
			DebugLogger.Debug("Wifi management in progress, CheckServerConnection cancelled. ");
			return;
		}

		if (Bridgemate2Server?.IsFirmwareUpdateInProgress ?? false)
		{
			DebugLogger.Debug("Firmware update is in progress for the Bridgemate 2 server, CheckServerConnection cancelled. ");
			return;
		}

		// A mock server requested through SetMockServerActivationRequest is only added here, at
		// the start of the next connection pass.
		if (MockServerActivationRequested)
			AddMockServer();
		await SynchronizeBridgeTimersOutsideMonitoringAsync();

		ProcessLogQueue();

		var lockObtained = false;
		try
		{
			// The timer is stopped for the duration of the pass so awaits inside it cannot overlap
			// with a new tick; the finally block starts it again.
			StopConnectionTimer(nameof(CheckServerConnection));
			if (_unhandledDeviceDisconnection)
				await HandleDisconnectedDeviceAsync(false, nameof(CheckServerConnection));
			if (_unhandledDeviceConnection)
				await HandleDeviceConnectionAsync(false, nameof(CheckServerConnection));

			var isAccessObtained = await GetServerAccessAsync(caller: nameof(CheckServerConnection));
			// Without server access the pass ends; lockObtained is still false, so the finally
			// block neither restores pause states nor releases access, but it still restarts the
			// timer.
			if (!isAccessObtained)
				return;

			lockObtained = true;
			// The missing-driver notice is shown once, after which the flag is cleared.
			if (_signalBridgemate3ServerHasNoDriver)
			{
				await Notifier.Notify(
					SafeResourceLoader.Instance.GetString("Servers_Text_NoDriver"),
					SafeResourceLoader.Instance.GetString("Servers_Title_NoDriver"), InfoLevel.Action);
				_signalBridgemate3ServerHasNoDriver = false;
			}

			// The data connector link is not touched while the application is still initializing.
			if (UseDataConnector && !IsInitializing)
			{
				// The fallback dialog is fired without awaiting, so the connection pass does not
				// wait for the user.
				if (DataConnectorTransportFallback.NotificationPending)
					TaskUtilities.FireAndForgetSafeAsync(ShowTransportFallbackDialogAsync(), this,
						CommandErrorLogger);
				if (this.DataConnectorViewmodel.IsConnected)
				{
					// When a transport failure is emulated for the current mode, the link is
					// marked down instead of pinged, so the next pass takes the reconnect branch.
					if (EmulateTransportFailure(EffectiveConnectionMode))
						this.DataConnectorViewmodel.IsConnected = false;
					else
						await this.DataConnectorViewmodel.Ping();
				}
				else
				{
					var connectResult = await _monitor.DataConnectorClient.ConnectAsync();
					// The link counts as connected only if the reply echoes the Connect command
					// and carries a connection acknowledgement, and no transport failure is
					// emulated.
					this.DataConnectorViewmodel.IsConnected = !EmulateTransportFailure(EffectiveConnectionMode) &&
						connectResult.RequestCommand ==
												 DataConnectorCommunicator.DataConnectorCommandsFromBCS.Connect &&
												 connectResult.DataType == DataConnectorResponseData.AcknowledgeConnection;
					if (this.DataConnectorViewmodel.IsConnected)
						return;
					// When a plain reconnect fails, the data connector service is started or
					// checked with the current connection mode, credentials and HTTP settings; if
					// that also fails, the transport fallback is tried.
					this.DataConnectorViewmodel.IsConnected =
						!EmulateTransportFailure(EffectiveConnectionMode) &&
						await DataConnectorManager.EnsureDataConnectorServiceIsRunning(
						_applicationSettings.ConnectionMode,
						App.GetDataConnectorExePath(_applicationSettings.ConnectionMode),
						true, _appSettingsManager.AppClubNumber, _appSettingsManager.AppPassword, _applicationSettings.DataConnectorHttpPort, _applicationSettings.DataConnectorLanBindingEnabled);

					if (!this.DataConnectorViewmodel.IsConnected)
						await TryTransportFallbackAsync();
				}
			}

			if (!Servers.Any())
			{
				// _noServersFound marks that an empty list was already seen; in both cases the
				// finally block restarts the timer, so the check repeats until a server appears.
				if (_noServersFound)
					return;
				_noServersFound = true;
				StartConnectionTimer(nameof(CheckServerConnection));
				return;
			}

			_noServersFound = false;
			foreach (var server in Servers)
			{
				// Each server's current pause state is saved in WasPaused before all are paused,
				// and the finally block puts it back.
				server.WasPaused = server.IsPaused;
				server.IsPaused = true;
			}

			await Task.Delay(1);
			if (_initializeBridgemate3Server && WifiConnectionsViewmodel != null)
			{
				try
				{
					await WifiConnectionsViewmodel.CheckConnectedWifiNetworkAsync();
					var bm3Server = GetServer(BridgemateServerType.Bridgemate3);
					if (bm3Server != null)
					{
						await bm3Server.GetRegistrationDataAsync();
						await bm3Server.GetEndpoint();
						if (ServerRegistrationViewmodel != null)
							await ServerRegistrationViewmodel.GetRegistrationDataAsync();
					}
					// The updated flag is reset before the post-update work starts, so this work
					// runs only once even if it fails.
					if (_applicationSettings.Bm3ServerHasBeenUpdated)
					{
						ResetBridgemate3ServerUpdatedFlag();
						try
						{
							DoShowMainUIText(SafeResourceLoader.Instance.GetString("Bm3Update_Status_Processing"), InfoLevel.Busy, false);
							if (Bridgemate3Server?.WifiManagementViewmodel != null)
							{
								Bridgemate3Server.WifiManagementViewmodel.AccesspointName =
									_applicationSettings.LastAccessPoint;
								Bridgemate3Server.WifiManagementViewmodel.Password =
									_applicationSettings.LastAccessPointPassword;
								//reconfigure the connection data
								var wifiConfigSuccess = await Bridgemate3Server.WifiManagementViewmodel.SetWifiNetworkConfig();
								if (!wifiConfigSuccess)
									AddToLog($"Could not reapply the Wifi configuration ('{_applicationSettings.LastAccessPoint}') after the update reboot.",
										B3I_Source.BCS, LogCategory.File, LogLevel.Warning);
								//and power on
								await Bridgemate3Server.WifiManagementViewmodel.PowerOn();
							}

							//wait till it is connected, polling for the ip address
							var connected = false;
							// Polls for an IP address up to ten times with two seconds between
							// tries, so the wait takes roughly twenty seconds plus the time of the
							// calls.
							for (var counter = 0; counter < 10; counter++)
							{
								if (Bridgemate3Server?.WifiManagementViewmodel != null)
								{
									await Bridgemate3Server.WifiManagementViewmodel.GetCurrentWifiNetworkConfig();
									if (!Bridgemate3Server.WifiManagementViewmodel.IpAddress.IsNullOrWhiteSpace())
									{
										connected = true;
										break;
									}
								}

								await Task.Delay(2000);
							}

							if (!connected)
							{
								DoShowMainUIText(SafeResourceLoader.Instance.GetString("Bm3Update_Text_NoWifiForMore"), InfoLevel.Busy, true);
							}
							else
							{
								// The registration is restored only once the server has an IP
								// address again.
								await ReapplyBridgemate3RegistrationAsync();
								// With an event loaded, the follow-up update check is skipped and
								// the user is told for seven seconds to close the event.
								if (HasEventBeenLoaded)
								{
									var message = "An event is loaded, so the Bridgemate 3 server was not checked for further updates. Close the event and press Check to continue.";
									AddToLog(message, B3I_Source.BCS, LogCategory.File, LogLevel.Warning);
									await ShowNotification(
										SafeResourceLoader.Instance.GetString("Bm3Update_Text_EventLoaded"),
										InfoLevel.Action, 7000);
								}
								else
								{
									//check bridgemate 3 server for further updates
									await ((ObservableBridgemate3Server)Bridgemate3Server).UpdateServer(false, true, true);
								}
							}
						}
						catch (Exception ex)
						{
							//don't stop the connection checks, but notify the user.
							var message = "Check for extra updates failed. Please check manually.";
							// The exception is logged and shown but not rethrown, so the rest of
							// the pass still runs.
							AddToLog(message, B3I_Source.BCS, LogCategory.File, LogLevel.Error, ex);
							DoShowMainUIText(SafeResourceLoader.Instance.GetString("Bm3Update_Text_CheckMoreFailed"), InfoLevel.Busy, true);
						}
						finally
						{
							// Clears the busy text whether the post-update work succeeded or
							// failed.
							ResetMainUIText();
						}
					}
				}
				finally
				{
					// Cleared in a finally block so the Bridgemate 3 reinitialisation is attempted
					// at most once, even when it throws.
					_initializeBridgemate3Server = false;
				}
			}

			foreach (var server in Servers)
				server.IsPaused = false;

			await Task.Delay(1);
			var activeServerTypes = ActiveServerTypes();
			var batteryLevels = new List<BatteryLevelResult>();

			AddToLog("Heartbeats.", B3I_Source.BCS, LogCategory.File, LogLevel.Event);
			foreach (var server in Servers)
				server.IsPaused = false;
			var connections = await _monitor.CheckServerConnectionsAsync(GetServerTypes());

			// Battery levels are only fetched when the counter is 0, which happens on one pass out
			// of five because the counter wraps after 4.
			if (_connectionCounter == 0)
			{
				AddToLog("Get battery levels.", B3I_Source.BCS, LogCategory.File, LogLevel.Event);
				batteryLevels = await _monitor.GetBatteryLevelsAsync(GetServerTypes());
			}

			foreach (var connection in connections)
			{
				// Single throws when zero or several servers share the type; the outer catch then
				// logs the error and skips the remaining connections.
				var server = Servers.Single(s => s.ServerType == connection.ServerType);
				if (server==null)
					continue;
				if (!connection.IsConnected)
				{
					AddToLog($"{connection.ServerType}'s heart did not beat.", B3I_Source.BCS, LogCategory.File,
						LogLevel.Warning);
					server.HasError = true;
				}

				if (connection.IsConnected)
				{
					server.HasError = false;
					// On passes without a battery query the list is empty, so no level is found
					// and the shown battery level stays as it was.
					var batteryLevel = batteryLevels.SingleOrDefault(level => level.ServerType == connection.ServerType);
					if (batteryLevel != null)
						server.BatteryLevel = batteryLevel.Level.ToString();
				}
			}
		}
		catch (Exception exception)
		{
			AddToLog("Error in CheckServerConnection: " + exception.Message, B3I_Source.BCS, LogCategory.File,
				LogLevel.Error, exception);
		}
		finally
		{
			// Each server's saved paused state is restored and access is released only when this
			// pass took the lock.
			if (lockObtained)
			{
				foreach (var server in Servers)
					server.IsPaused = server.WasPaused;
				ReleaseServerAccess(nameof(CheckServerConnection));
			}

			ProcessLogQueue();

			UpdateCommandStatuses();
			StartConnectionTimer(nameof(CheckServerConnection));
			// The counter cycles 0, 1, 2, 3, 4, 0 and is advanced on every pass that reaches the
			// try block, including its early returns.
			_connectionCounter++;
			if (_connectionCounter > 4)
				_connectionCounter = 0;
		}
	}

	/// <summary>
	/// Re-establishes the Bridgemate 3 server's registration after an update reboot, using the
	/// registration data stored in the settings.
	/// </summary>
	private async Task ReapplyBridgemate3RegistrationAsync()
	{
		var communicator = _monitor.GetCommunicator<Bridgemate3Communicator>(BridgemateServerType.Bridgemate3);
		if (communicator == null)
			return;
		// An update reboot may leave the registration intact, which this status check detects
		// before anything is re-sent.
		var (state, _, _, _) = await communicator.GetServerRegistrationStatus();
		if (state.HasFlag(DeviceRegistrationResult.ServerRegistered))
		{
			//the update did not clear the registration after all
			AddToLog("The server registration survived the update reboot.", B3I_Source.BCS, LogCategory.File, LogLevel.Event);
			return;
		}
		var clubId = _applicationSettings.LastRegisteredClubId;
		var registrationCode = _applicationSettings.LastRegistrationCode;
		// Both the club id and the registration code from the settings are required; if either is
		// blank the registration is left as it is and only a warning is logged.
		if (clubId.IsNullOrWhiteSpace() || registrationCode.IsNullOrWhiteSpace())
		{
			AddToLog("The server lost its registration during the update reboot, and no stored registration data is available to restore it. " +
					 "Please register the server manually before updating further.", B3I_Source.BCS, LogCategory.File, LogLevel.Warning);
			return;
		}
		DoShowMainUIText(SafeResourceLoader.Instance.GetString("Bm3Update_Status_RestoringRegistration"), InfoLevel.Busy, false);
		AddToLog($"The server lost its registration during the update reboot; reapplying it for club '{clubId}'.", B3I_Source.BCS, LogCategory.File, LogLevel.Warning);
		var (_, resultCode, resultMessage) = await communicator.RegisterServer(clubId, registrationCode);
		// After a successful registration, both the registration viewmodel and the server object
		// reload their registration data so the UI shows the restored state.
		if (resultCode == ResultCode.OK)
		{
			AddToLog($"The server registration was restored: '{resultMessage}'.", B3I_Source.BCS, LogCategory.File, LogLevel.Info);
			if (ServerRegistrationViewmodel != null)
				await ServerRegistrationViewmodel.GetRegistrationDataAsync();
			if (Bridgemate3Server != null)
				await Bridgemate3Server.GetRegistrationDataAsync();
		}
		else
			AddToLog($"The server registration could not be restored ('{resultCode}': '{resultMessage}'). " +
					 $"The check for further updates will most likely be rejected.", B3I_Source.BCS, LogCategory.File, LogLevel.Error);
	}
	private void CloseExportHandrecords(IUndoableCommand command, object parameter = null)
	{
		ExportHandrecordsVisible = false;
	}

	private void CloseImportHandrecords(IUndoableCommand command, object parameter = null)
	{
		ImportHandrecordsVisible = false;
	}

	public AsyncCommand DeleteHandrecordsCommand { get; set; }
	private async Task DeleteHandrecords()
	{
		// Deleting requires exclusive server access; without it the failure text is shown, and
		// because the return comes before the try, access is not released.
		var isAccessObtained = await GetServerAccessAsync(caller: nameof(DeleteHandrecords));
		if (!isAccessObtained)
		{
			DoShowMainUIText(SafeResourceLoader.Instance.GetString("Handrecords_Text_DeleteFailed"), InfoLevel.Busy, true);
			return;
		}

		try
		{
			// When no writer exists nothing is deleted, but the deleted message and monitor
			// refresh still follow.
			_writer?.DeleteHandrecords();
			DoShowMainUIText(SafeResourceLoader.Instance.GetString("Handrecords_Text_Deleted"), InfoLevel.Busy, true, 1000);
			await RefreshMonitors();
		}
		catch (Exception exception)
		{
			DoShowMainUIText(SafeResourceLoader.Instance.GetString("Handrecords_Text_DeleteFailed"), InfoLevel.Busy, true);
			CompositeErrorLogger.Error(exception);
		}
		finally
		{
			// Access is released whether the deletion succeeded or threw.
			ReleaseServerAccess(nameof(DeleteHandrecords));
		}
	}

	private bool CanDeleteHandrecords()
	{
		// The disabled reason is cleared when an event is loaded and otherwise explains that
		// deleting needs an event.
		if (DeleteHandrecordsCommand != null)
			DeleteHandrecordsCommand.DisabledReason = HasEventBeenLoaded ? "" : SafeResourceLoader.Instance.GetString("Handrecords_Reason_DeleteNeedsEvent");
		return HasEventBeenLoaded;
	}

	private bool _isMockServerActive;
	public bool IsMockServerActive
	{
		get
		{
			return _isMockServerActive;
		}
		set
		{
			// Change notification is raised only when the value actually changes.
			if (value == _isMockServerActive)
				return;
			_isMockServerActive = value;
			OnPropertyChanged(nameof(IsMockServerActive));
		}
	}
	public AsyncCommand AddMockServerCommand { get; set; }
	private bool MockServerActivationRequested { get; set; }
	/// <summary>
	/// Only sets a request flag; the mock server itself is added by the next CheckServerConnection
	/// pass, and a second request is ignored while a mock server exists.
	/// </summary>
	private async Task SetMockServerActivationRequest()
	{
		if (!CanAddMockServer())
			return;
		MockServerActivationRequested = true;
		await Task.Delay(1);
	}
	private void AddMockServer()
	{
		var serverInfo = new ServerInfo()
		{
			ServerType = BridgemateServerType.Mock,
		};

		// The mock server gets no-op callbacks that return completed tasks.
		var server =
			new ObservableMockServer(this,
				serverInfo,
				MockServerCommunicator.Instance,
				ApplicationSettingsManager.Instance,
				t => Task.CompletedTask,
				() => Task.CompletedTask,
				CommandErrorLogger,
				() => Notifier)
			{ UriSource = "../Images/Servers/Phone.ico" };
		// The mock communicator is registered with the monitor as well as added as an observable
		// server.
		_monitor.AddCommunicator(MockServerCommunicator.Instance);
		AddServer(server);
		IsMockServerActive = true;
		UpdateServerProperties();
		OnPropertyChanged(nameof(IsServerConnected));

		AddToLog("Mockserver started.", B3I_Source.BCS, LogCategory.File, LogLevel.Info);
		AddToLog("Mockserver started. Select a scoring file to have it emulate an eventqueue.", B3I_Source.BCS, LogCategory.File, LogLevel.Trace);

		FilterOnMock = true;

		// The request flag is cleared last, after the server has been added.
		MockServerActivationRequested = false;
	}

	private bool CanAddMockServer()
	{
		// True when no server of type Mock is present, which includes an empty server list.
		return Servers.All(s => !(s.ServerType == BridgemateServerType.Mock));
	}
	public UndoableCommand RemoveMockServerCommand { get; set; }
}
