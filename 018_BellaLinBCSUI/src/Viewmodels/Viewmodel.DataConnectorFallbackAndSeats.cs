using BM3Infrastructure.Enums;
using BellaLin.Bridge;
using BellaLin.Bridgemate;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.BCS.Net;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.DataConnector;
using BellaLin.BCS.Net.WinUI;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Logging;
using BellaLin.Framework.Net5.IO;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using System.Threading.Tasks;
using WinRT;
using static System.DateTime;
using Windows.Storage.Pickers;
using System.Windows.Input;
using LogLevel = BellaLin.Framework.Net5.Interfaces.LogLevel;

namespace BellaLin.BCS.UI.Viewmodels
{
	public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
	{
		private async Task SetAllSessionsInfo(List<SessionModel> overview, string scoringFilePath, string dataConnectorFilePath)
		{
			var response = await _monitor.DataConnectorClient.SetAllSessionsInfo(new BCSManagementResponseDTO
			{
				EventGuid = CurrentDataConnectorEventGuid,
				ScoringFilePath = scoringFilePath,
				DataConnectorFilePath = dataConnectorFilePath,
				IsRunning = true,
				SessionInformation = overview.Select(ses => new SessionInfoDTO
				{
					EventGuid = ses.EventGuid,
					SessionGuid = ses.SessionGuid,
					SessionName = ses.Name,
					SessionDateTime = ses.EventDate,
					Sections = ses.Sections.Select(sec => new SectionInfoDTO
					{
						SectionName = sec.SectionName,
						SectionLetters = sec.SectionLetterId,
						ScoringGroupNumber = sec.ScoringGroupId,
						NumberOfTables = sec.Tables.Count
					}).ToArray(),
					HasBeenProcessed = true
				}).ToArray()
			});
		}

		private async Task SetAllSessionsInfo(IBwsReader reader)
		{
			var overview = reader.GetEventsOverview();
			// The scoring path comes from the reader. The data connector path comes from the
			// communicator's current database.
			await SetAllSessionsInfo(overview, reader.GetFullDbPath(), DataConnectorCommunicator.FullDatabasePath);
		}

		/// <summary>
		/// The scoring database lives in the local app data folder by default. This sets an
		/// alternative folder as its location.
		/// </summary>
		private void AdjustScoringFileLocation(string alternativeDataFolder)
		{
			// A null or whitespace folder changes nothing: the current database path and the
			// setting stay as they are.
			if (!alternativeDataFolder.IsNullOrWhiteSpace())
			{
				// The folder is created before the path is switched, so the database can be opened
				// there.
				FileExtensions.EnsureDirectory(alternativeDataFolder);

				var alternativeLocation = Path.Combine(alternativeDataFolder, BcsSqLiteDataContext.DatabaseFileName);
				_applicationSettings.AlternativeScoringFileLocation = alternativeLocation;
				// The setting and the live database path are both updated before the change
				// notifications are raised. Listeners therefore read the new location.
				BcsSqLiteDataContext.FullDbatabasePath = alternativeLocation;
				RaiseScoringDatabaseLocationChanged();
			}
		}

		/// <summary>
		/// The scoring database BCS is currently using.
		/// </summary>
		public string ScoringDatabaseLocation => BcsSqLiteDataContext.FullDbatabasePath;

		/// <summary>
		/// Whether BCS is using a scoring database other than the one in the local app data folder.
		/// </summary>
		public bool UsesAlternativeScoringDatabase => !string.Equals(
			BcsSqLiteDataContext.FullDbatabasePath,
			Path.Combine(BcsSqLiteDataContext.LocalAppDataPath, BcsSqLiteDataContext.DatabaseFileName),
			StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Whether an indication of the alternative scoring database should be shown. That is the
		/// case while the data connector is in use and the database is an alternative one.
		/// </summary>
		public bool ShowAlternativeScoringDatabaseNotice =>
			UseDataConnector && UsesAlternativeScoringDatabase;

		private void RaiseScoringDatabaseLocationChanged()
		{
			// All three properties derive from the database path, so all must be raised together.
			OnPropertyChanged(nameof(ScoringDatabaseLocation));
			OnPropertyChanged(nameof(UsesAlternativeScoringDatabase));
			OnPropertyChanged(nameof(ShowAlternativeScoringDatabaseNotice));
		}

		private async void DiscoverAppServer(object sender, object e)
		{
			// Servers are only initialized when an event is loaded and the app started with the
			// reset option.
			await DiscoverAppServer(HasEventBeenLoaded && App.StartupOptions.Reset);

		}

		private async Task DiscoverAppServer(bool initialize)
		{
			// The timer is stopped first, so a discovery that is in progress cannot be overlapped
			// by another tick.
			_appDiscoveryTimer.Stop();
			if (!CanAppServerBeUsed)
			{
				return;
			}

			if (HasAppServer)
			{
				return;
			}

			var connectionTest = await _connectionManager.CheckForCloudDevice();
			// The combined flag value means both App and Connected must be set. App alone does not
			// start the server.
			if (connectionTest.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.App | BCSDeviceConnectionManager.ConnectionProbingResult.Connected))
			{
				await StartCloudServer("DiscoverAppServer");

				if (initialize)
				{
					await InitializeServersAsync([BridgemateServerType.Cloud]);
				}
			}
			else
			{
				// Retries every 15 seconds until an app device answers as connected. When the
				// server cannot be used, or already exists, the timer is not restarted.
				_appDiscoveryTimer.Interval = TimeSpan.FromSeconds(15);
				_appDiscoveryTimer.Start();
			}
		}

		private void OnProgressChanged(object sender, string e)
		{
			if (e.IsNullOrEmpty())
			{
				ResetMainUIText();
				return;
			}
			DoShowMainUIText(e, InfoLevel.Success, true, 5000);
		}
		private void _eventQueueLog_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// The transport in use now. The persisted choice, or the alternate while a fallback from
		/// a failed transport is active. A fallback never writes back to the persisted choice.
		/// </summary>
		private DataConnectorConnectionMode EffectiveConnectionMode =>
			DataConnectorTransportFallback.Resolve(_applicationSettings.ConnectionMode);

		/// <summary>
		/// Asks the desktop Management shell to open Options on the named tab.
		/// </summary>
		public event EventHandler<string> OpenOptionsRequested;

		/// <summary>
		/// Falls back to the alternate transport after the persisted one could not be reached.
		/// Non-destructive: the persisted setting is left untouched and the fallback lasts until
		/// the app restarts. Returns whether the fallback could be set up.
		/// </summary>
		private async Task<bool> TryTransportFallbackAsync()
		{
			var persisted = _applicationSettings.ConnectionMode;
			// Only one fallback per run: once a fallback mode is active, later failures return
			// false without trying to connect. Modes that are not eligible are never tried.
			if (DataConnectorTransportFallback.ActiveMode != null ||
				!DataConnectorTransportFallback.IsEligible(persisted))
			{
				return false;
			}

			try
			{
				var alternate = DataConnectorTransportFallback.Alternate(persisted);
				var client = BcsDataConnectorClientProvider.GetClient(
					alternate, _appSettingsManager.AppClubNumber, _appSettingsManager.AppPassword);
				var response = await client.ConnectAsync();
				// Only an AcknowledgeConnection reply counts as reachable. Any other reply leaves
				// the current client and settings unchanged.
				if (response.DataType != DataConnectorResponseData.AcknowledgeConnection)
				{
					return false;
				}

				AddToLog($"Transport {persisted} cannot reach the data connector; falling back to {alternate} until restart.",
					B3I_Source.Unknown, LogCategory.DataConnector, LogLevel.Warning);
				// The fallback is recorded only after the alternate client answered, so a failed
				// attempt leaves no state behind.
				DataConnectorTransportFallback.Activate(persisted);
				_monitor.DataConnectorClient = client;
				DataConnectorViewmodel.IsConnected = true;
				// The dialog runs without being awaited, so the caller gets the result before the
				// user answers.
				TaskUtilities.FireAndForgetSafeAsync(ShowTransportFallbackDialogAsync(), this, CommandErrorLogger);
				return true;
			}
			catch (Exception ex)
			{
				CompositeErrorLogger.Error(ex);
				return false;
			}
		}

		/// <summary>
		/// Tells the user the desktop transport fell back to the alternate one, with a shortcut
		/// to Options.
		/// </summary>
		private async Task ShowTransportFallbackDialogAsync()
		{
			// At most one fallback dialog per viewmodel. While no user can be notified, the
			// pending flag stays set so the dialog can be shown later.
			if (_transportFallbackDialogShown || !DataConnectorTransportFallback.NotificationPending)
			{
				return;
			}
			// Headless startups and modes without a user to notify keep the notification queued.
			if (Notifier == null || Notifier is NullNotifier)
			{
				return;
			}

			// Both flags are changed before awaiting the dialog. A second call during the dialog
			// therefore returns early instead of opening another one.
			DataConnectorTransportFallback.NotificationPending = false;
			_transportFallbackDialogShown = true;
			var configured = TransportDescription(DataConnectorTransportFallback.PersistedModeAtFallback.Value);
			var active = TransportDescription(DataConnectorTransportFallback.ActiveMode.Value);
			try
			{
				var response = await Notifier.Ask(
					string.Format(SafeResourceLoader.Instance.GetString("DataConnector_Text_Fallback"), configured, active),
					SafeResourceLoader.Instance.GetString("DataConnector_Title_Fallback"));
				if (response == ContentDialogResult.Primary)
				{
					OpenOptionsRequested?.Invoke(this, "DataConnector");
				}
			}
			catch (Exception ex)
			{
				CompositeErrorLogger.Error(ex);
				// On failure both flags are restored, so a later call tries the notification
				// again.
				_transportFallbackDialogShown = false;
				DataConnectorTransportFallback.NotificationPending = true;
			}
		}

		/// <summary>
		/// Every mode other than named pipes is described as HTTP.
		/// </summary>
		private static string TransportDescription(DataConnectorConnectionMode mode) =>
			mode == DataConnectorConnectionMode.NamedPipes
				? SafeResourceLoader.Instance.GetString("DataConnectorOptions_Radio_NamedPipes")
				: "HTTP";

		/// <summary>
		/// Shows a warning when a movement update could not be stored for the reported sections.
		/// </summary>
		private async Task ShowMovementUpdateFailedDialogAsync()
		{
			// The section letters are read before the pending flag is cleared. On failure the flag
			// is set again so the warning can be repeated.
			var sectionLetters = MovementUpdateFailure.SectionLetters;
			MovementUpdateFailure.NotificationPending = false;
			try
			{
				await Notifier.Notify(
					string.Format(SafeResourceLoader.Instance.GetString("Monitoring_Text_MovementUpdateFailed"), sectionLetters),
					SafeResourceLoader.Instance.GetString("Monitoring_Title_MovementUpdateFailed"), InfoLevel.Warning, true);
			}
			catch (Exception ex)
			{
				CompositeErrorLogger.Error(ex);
				MovementUpdateFailure.NotificationPending = true;
			}
		}

		/// <summary>
		/// Offers to set up the Bridgemate App registration; accepting opens Options on the
		/// Bridgemate App tab.
		/// </summary>
		private async Task OfferAppRegistrationAsync()
		{
			try
			{
				var response = await Notifier.Ask(
					SafeResourceLoader.Instance.GetString("BridgemateApp_Text_OfferRegistration"),
					"Bridgemate App");
				if (response == ContentDialogResult.Primary)
				{
					OpenOptionsRequested?.Invoke(this, "BridgemateApp");
				}
			}
			catch (Exception ex)
			{
				CompositeErrorLogger.Error(ex);
			}
		}

		/// <summary>
		/// Hook for exercising the degraded transport path without taking an adapter down. No
		/// effect in a production run.
		/// </summary>
		private static bool EmulateTransportFailure(DataConnectorConnectionMode mode) => false;

		private async Task InitializeDataConnectorClient(DataConnectorConnectionMode connectionType)
		{
			await EnsureDataConnectorConfiguration(_applicationSettings.ConnectionMode);
			_monitor.ChangeDataExchangeConfiguration(connectionType, _appSettingsManager.AppClubNumber, _appSettingsManager.AppPassword);
			SelectEventCommand.RaiseCanExecuteChanged();
			DataConnectorViewmodel.IsMonitoring = IsMonitoring;
		}

		private async Task RestoreSeats(bool reset = false)
		{
			if (CachedEventData == null)
			{
				LogSeatingStep($"RestoreSeats skipped: no cached event data.");
				return;
			}
			var steps = MeasureSteps("RestoreSeats");
			// The seats are rebuilt from the cached event data before the log is applied.
			// Registrations are therefore laid over a fresh seating, not over the previous state.
			Seats.Clear();
			steps.Step("Clear");
			var seats = BuildSeatRecords(CachedEventData, 1, SectionsWithPlayersPerRound());
			steps.Step("BuildSeatRecords", $"{seats.Count} seat rows");
			Seats.AddRange(seats);
			steps.Step("AddRange (with CollectionChanged handlers)");
			// When no data connector event is current, the log of the loaded event is used.
			var eventGuid = CurrentDataConnectorEventGuid ?? EventGuid;
			// On reset, or with no event guid, the log is treated as empty. The seats then show
			// only the built seat records.
			var playerLog = (reset || eventGuid.IsNullOrEmpty()) ? new List<LoggedEventQueueItem>()
				: await BellaLin.Bridgemate3.DapperGeneralSupport.ExternalRegistrationSupport.GetPlayerLog(eventGuid);
			steps.Step("GetPlayerLog", $"{playerLog.Count} player items");
			var registrations = ShowLoggedRegistrations(playerLog);
			steps.Step("ShowLoggedRegistrations");
			LogSeatingStep($"{nameof(RestoreSeats)}: {seats.Count} seats rebuilt, {registrations.Count} registrations from the log shown.");
		}

		/// <summary>
		/// Shows the registrations kept in the registration log on the seats.
		/// Returns the registrations that are shown afterwards, including the ones that already
		/// were on their seat.
		/// </summary>
		private List<PlayerRegistrationRecord> ShowLoggedRegistrations(IEnumerable<LoggedEventQueueItem> playerLog)
		{
			// If several seats share a slot key, only the first of them receives logged
			// registrations.
			var seatBySlot = Seats.GroupBy(SeatKey).ToDictionary(group => group.Key, group => group.First());

			// App-sourced items are always App, whatever their type. Pad items without a real
			// player number count as OnPad. Other items depend on whether the seat was empty
			// before this entry was applied.
			PlayerRegistrationStatus RegistrationStatusFor(SetPlayerDataBaseEventQueueItem item, bool seatIsEmpty) =>
				item switch
				{
					SetPlayerDataBaseEventQueueItem { Source: B3I_Source.App } => PlayerRegistrationStatus.App,
					SetPlayerDataEventQueueItem padItem => padItem.PlayerNumber.IsNullOrWhiteSpace() || padItem.HasGeneratedKey ? PlayerRegistrationStatus.OnPad : PlayerRegistrationStatus.Registered,
					_ => item.HasGeneratedKey ? PlayerRegistrationStatus.OnPad : (seatIsEmpty ? PlayerRegistrationStatus.WebRegistration : PlayerRegistrationStatus.DidNotComeToTable)
				};

			// Keep the last logged entry per slot.
			var latestBySlot = new Dictionary<(string, int, int, B3I_Direction), (SetPlayerDataBaseEventQueueItem Item, DateTime TimeStamp, bool IsRemoval)>();
			foreach (var loggedItem in playerLog)
			{
				if (loggedItem.Item is SetPlayerDataBaseEventQueueItem registration)
				{
					// A round number of zero or below is filed under round 1, so it meets the seat
					// built for round 1. A later entry for the same slot overwrites an earlier
					// one, so the order of the log decides which entry is shown.
					latestBySlot[(registration.SectionLetters, registration.TableNumber, Math.Max(1, registration.RoundNumber), registration.Position)] =
						(registration, loggedItem.TimeStamp, loggedItem.IsRemoval);
				}
			}

			var shown = new List<PlayerRegistrationRecord>();
			foreach (var ((sectionLetters, tableNumber, roundNumber, position), (registration, timeStamp, isRemoval)) in latestBySlot)
			{
				// Log entries for slots that have no seat in the current movement are dropped.
				// They are not in the returned list.
				if (!seatBySlot.TryGetValue((sectionLetters, tableNumber, roundNumber, position), out var seat))
				{
					continue;
				}
				// Generated keys become blank here, so they never land in a seat's player number.
				var playerNumber = registration.PlayerNumber.BlankIfGenerated();
				// A seat counts as empty only when it has no player number and no first or last
				// name.
				var seatIsEmpty = seat.PlayerNumber.IsNullOrWhiteSpace() && (seat.FirstName + seat.LastName).IsNullOrWhiteSpace();
				if (isRemoval)
				{
					// A removal is shown only on an empty seat. A seat that still holds a player
					// keeps that player.
					if (seatIsEmpty)
					{
						ShowRemoval(seat, timeStamp);
					}
				}
				else if (playerNumber.IsNullOrWhiteSpace() || seatIsEmpty || seat.PlayerNumber == playerNumber)
				{
					seat.Status = RegistrationStatusFor(registration, seatIsEmpty);
					seat.DateTime = timeStamp;
					seat.Source = registration.Source;
					if (seatIsEmpty)
					{
						// The number is written only into an empty seat. An occupied seat keeps
						// its number even when the logged entry has no number.
						seat.PlayerNumber = playerNumber;
					}
					shown.Add(new PlayerRegistrationRecord(0, seat.FirstName, seat.LastName, seat.SectionLetters,
						seat.TableNumber, seat.Position, seat.RoundNumber, seat.PlayerNumber, seat.Status, timeStamp, registration.Source));
				}
				// A different player is already seated for this round and this is not a removal:
				// keep the seat.
			}
			// This runs after every slot has been processed, so it sees the complete set of shown
			// registrations.
			ShowLaterRoundRegistrationsInRoundOne(shown);
			return shown;
		}

		/// <summary>
		/// The pair number (the player number in an individual movement) seated at
		/// <paramref name="position"/> in <paramref name="movement"/>; null when that number is
		/// not above zero.
		/// </summary>
		private static int? SeatedPairNumber(MovementModel movement, B3I_Direction position)
		{
			// Individual movements map each direction to its own player number. Pair movements map
			// North and South to the NS pair and the other two directions to the EW pair.
			var pairNumber = movement.IsIndividual()
				? position switch
				{
					B3I_Direction.North => movement.North,
					B3I_Direction.South => movement.South,
					B3I_Direction.East => movement.East,
					_ => movement.West
				}
				: (position is B3I_Direction.North or B3I_Direction.South)
					? movement.PairNorthSouth
					: movement.PairEastWest;
			// Pair or player numbers of zero or below mean nobody is seated there and give null.
			return pairNumber is > 0 ? pairNumber : null;
		}
	}
}
