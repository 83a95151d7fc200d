using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Net.Pagers;
using BellaLin.BCS.UI.Pickers;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI.Viewmodels
{
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        #region Nested types
        /// <summary>
        /// Event data carrying a pager.
        /// </summary>
        public class PagerEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the pager handed to listeners; a null pager is stored as given, since the
            /// constructor does no check.
            /// </summary>
            public PagerEventArgs(Pager pager)
            {
                // The pager is assigned once, here, and is not replaced later because the setter
                // is private.
                Pager = pager;
            }

            /// <summary>
            /// The setter is private, so the pager can only be set in the constructor and listeners
            /// cannot swap it.
            /// </summary>
            public Pager Pager { get; private set; }
        }
        #endregion Nested types

        #region Methods

        #region IStoreBoardResultInDatabase
        /// <summary>
        /// Pulls fresh full-session data from the reader.
        /// </summary>
        /// <returns>The full sessions as <see cref="ModelBasedEventData"/>.</returns>
        private ModelBasedEventData GetFreshModelData()
            => _reader.GetFullSessions(includeResults: true);
        /// <summary>
        /// Returns the handrecord reader.
        /// </summary>
        private IGetHandrecord GetHandrecordService()
            => HandRecordReader;
        /// <summary>
        /// Rebuilds the section filter list on the board-results overview.
        /// </summary>
        private void RefreshResultSectionFilters()
            => BoardResultsOverview.RebuildSectionFilters();
        /// <summary>
        /// Returns the database sessions.
        /// </summary>
        private IEnumerable<ObservableSession> GetExternalDatabaseSessions()
            => DatabaseSessions;
        /// <summary>
        /// Tells whether the Bridgemate server is used in offline mode.
        /// </summary>
        private bool IsBridgemateNetworkOffline()
            => Bridgemate3Server?.UseBridgematesInOfflineMode ?? false;

        /// <summary>
        /// Whether offline mode is used for the Bridgemates
        /// (<see cref="UseOfflineModeForBridgemates"/>).
        /// </summary>
        private bool AllowIgnorantOfflineReplace()
            => UseOfflineModeForBridgemates;

        /// <summary>
        /// Whether pagers are used according to the application settings.
        /// </summary>
        private bool AreEventPagersRegistered()
            => _applicationSettings.UsePagers;
        #endregion IStoreBoardResultInDatabase

        #region ITableManagement
        /// <summary>
        /// Builds a display string ("&lt;PlayerNumber&gt; &lt;FirstName&gt; &lt;LastName&gt;") for a seat.
        /// </summary>
        internal static string PlayerRecordDisplay(ObservableSeat seat)
            => $"{seat.PlayerNumber} {seat.FirstName} {seat.LastName}".Trim();

        /// <summary>
        /// True when both seats identify the same player — same player number, same first name,
        /// same last name.
        /// </summary>
        internal static bool SameIdentifiedPlayer(ObservableSeat shownSeat, ObservableSeat freshSeat)
            => string.Equals(shownSeat.PlayerNumber ?? string.Empty, freshSeat.PlayerNumber ?? string.Empty, StringComparison.Ordinal)
            && string.Equals(shownSeat.FirstName   ?? string.Empty, freshSeat.FirstName   ?? string.Empty, StringComparison.Ordinal)
            && string.Equals(shownSeat.LastName    ?? string.Empty, freshSeat.LastName    ?? string.Empty, StringComparison.Ordinal);
        /// <summary>
        /// Builds the (section → table / round / position / pair) coordinates of all seats.
        /// </summary>
        private Dictionary<string, HashSet<(int Table, int Round, B3I_Direction Position, int? PairNumber)>> GetRegisteredSeatCoordinates()
            => Seats.GroupBy(seat => seat.SectionLetters)
            .ToDictionary(
                section => section.Key,
                section => section.Select(seat => (seat.TableNumber, seat.RoundNumber, seat.Position, seat.PairNumber)).ToHashSet());
        /// <summary>
        /// True when both seats have the same first and last name.
        /// </summary>
        internal static bool IsSamePlayer(ObservableSeat one, ObservableSeat other)
            => string.Equals(one.FirstName ?? string.Empty, other.FirstName ?? string.Empty, StringComparison.Ordinal)
            && string.Equals(one.LastName  ?? string.Empty, other.LastName  ?? string.Empty, StringComparison.Ordinal);

        /// <summary>
        /// True for the North or South position.
        /// </summary>
        internal static bool AreNorthSouthSeats(B3I_Direction position)
            => position == B3I_Direction.North || position == B3I_Direction.South;

        /// <summary>
        /// True for the North or East position.
        /// </summary>
        internal static bool AreNorthEastSeats(B3I_Direction position)
            => position == B3I_Direction.North || position == B3I_Direction.East;
        /// <summary>
        /// True only when <paramref name="result"/> exists, has a level set and has not been
        /// logically deleted.
        /// </summary>
        internal static bool IsRecordedResult(BoardResultModel result)
            => result is not null && result.Level != default && !result.IsDeleted;
        #endregion ITableManagement

        /// <summary>
        /// This reports the UseExternalPlayerData setting at the time of the call, so a change to
        /// that setting shows on the next call.
        /// </summary>
        private bool UseSeparatelyLoadedDatabase()
        {
            // No value is cached here, so repeated calls follow the setting as it changes.
            return UseExternalPlayerData;
        }

        /// <summary>
        /// Builds the full path to the external player database file from the configured
        /// folder and the fixed file name.
        /// </summary>
        private string GetEventDatabaseFilePath()
        {
            // Path.Combine throws when the folder or the file name is null. When the file name is
            // rooted, the configured folder is dropped and the file name alone becomes the path.
            return Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName);
        }

        /// <summary>
        /// Builds a <see cref="SelectableEventViewmodel"/> for one event group.
        /// </summary>
        private SelectableEventViewmodel CreateSelectableEventViewmodel(IGrouping<string, SessionModel> grp)
        {
            // The grouping key becomes the event name and the group itself supplies its sessions.
            // The sessions are passed as the grouping, not copied into a list here.
            return new SelectableEventViewmodel(grp.Key, grp, () => GetWriter() as IEventManagement, DebugLogger, ErrorLogger, PerformanceLogger);
        }

        /// <summary>
        /// This has the same result as UseSeparatelyLoadedDatabase, because both read
        /// UseExternalPlayerData.
        /// </summary>
        private bool useSeparatelyLoadedDatabase()
        {
            // No value is cached here either, so repeated calls follow the setting as it changes.
            return UseExternalPlayerData;
        }

        /// <summary>
        /// Builds the full path to the external player database file from the configured
        /// folder and the fixed file name.
        /// </summary>
        private string getEventDatabaseFilePath()
        {
            // This builds the same path as GetEventDatabaseFilePath, from the same folder and file
            // name, so both methods must change together or they will point at different files.
            return Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName);
        }

        /// <summary>
        /// Builds a <see cref="SelectableEventViewmodel"/> for one event group.
        /// </summary>
        private SelectableEventViewmodel createSelectableEventViewmodel(IGrouping<string, SessionModel> grp)
        {
            // This builds the same viewmodel as CreateSelectableEventViewmodel and
            // BuildExternalDatabaseEvent, with the same writer and loggers. Changes to one should
            // be repeated in the others.
            return new SelectableEventViewmodel(grp.Key, grp, () => GetWriter() as IEventManagement, DebugLogger, ErrorLogger, PerformanceLogger);
        }
        #region ISettings
        /// <summary>
        /// Returns "USB" when no port is given, otherwise the port itself.
        /// </summary>
        internal static string ResolveMissingPort(string port)
        {
            // Null, empty and whitespace-only ports all map to "USB". Any other port, including
            // one with surrounding spaces, is returned unchanged and is not trimmed.
            return string.IsNullOrWhiteSpace(port) ? "USB" : port;
        }

        /// <summary>
        /// Builds the Bridgemate .bm2 file picker used by firmware maintenance, or
        /// <see langword="null"/> when no picker was injected.
        /// </summary>
        private Func<Task<string>> BuildBm2FilePicker()
            => PickFile == null ? null : () => PickFile(new PickFileOptions { Title = SafeResourceLoader.Instance.GetString("Firmware_Picker_Bm2"), SettingsIdentifier = "BCS.Bm2Firmware", FileTypeFilter = new[] { ".bm2" } });
        /// <summary>
        /// Reinitializes the servers of a single server type.
        /// </summary>
        /// <param name="serverType">The single <see cref="BridgemateServerType"/> to reinitialise.</param>
        /// <returns>A task that completes once the matching servers have been reinitialized.</returns>
        private Task InitializeServerAsync(BridgemateServerType serverType)
            => InitializeServersAsync(new[] { serverType });
        /// <summary>
        /// Returns the UI notifier so services can display messages/errors to the user.
        /// </summary>
        private INotify GetSettingsNotifier()
            => Notifier;

        /// <summary>
        /// Reinitializes the servers of a single server type.
        /// </summary>
        private Task InitializeSettingsServersAsync(BridgemateServerType serverType)
            => InitializeServersAsync(new[] { serverType });

        /// <summary>
        /// Reinitializes the servers of a single server type.
        /// </summary>
        private Task InitializeSettingsServerAsync(BridgemateServerType serverType)
            => InitializeServersAsync([serverType]);
        #endregion ISettings
        #region DeviceConfiguration
        /// <summary>
        /// Returns the notifier that shows validation errors and messages for key settings screens.
        /// </summary>
        private INotify GetKeySettingsNotifier()
            => Notifier;

        /// <summary>
        /// Returns the notifier that shows validation errors and messages for events.
        /// </summary>
        private INotify GetEventValidationNotifier()
            => Notifier;
        #endregion DeviceConfiguration
        /// <summary>
        /// Builds a <see cref="SelectableEventViewmodel"/> for one event group.
        /// </summary>
        private SelectableEventViewmodel BuildExternalDatabaseEvent(IGrouping<string, SessionModel> grp)
            => new SelectableEventViewmodel(grp.Key, grp, () => GetWriter() as IEventManagement, DebugLogger, ErrorLogger, PerformanceLogger);

        #endregion Methods
    }
}
