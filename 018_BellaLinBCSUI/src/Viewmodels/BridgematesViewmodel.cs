/*
 * Backs the bridgemate list screen: it wraps each bridgemate model in a BridgemateViewmodel and
 * keeps three views of them. These are a flat list that can be re-sorted by several keys, a tree
 * of session and section nodes, and a pane of units with an active TD call. Status and TD-call
 * updates arrive keyed by section letters and table number, are applied to the matching viewmodel,
 * and then the TD-call pane is reconciled. Every sort builds a new collection, stores it in
 * _bridgemates and raises the Bridgemates change, while CurrentOrderState records key and
 * direction so ResetToPreviousOrderState can repeat it. Switching units offline or online goes
 * through the table manager one bridgemate at a time and then refreshes the two commands'
 * can-execute state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// Holds the bridgemate list state for the view; the constructor throws when tableManager,
    /// getSessions, canSetToOffline or canUseOfflineMode is null.
    /// </summary>
    public class BridgematesViewmodel : NotifyingObjectWithLogging
    {
        /// <summary>
        /// Subset of the bridgemates with an active TD call, kept in step by
        /// RefreshTdCallBridgemates; the instance never changes, only its contents, so a view bound
        /// to it stays attached.
        /// </summary>
        public ObservableCollection<BridgemateViewmodel> TdCallBridgemates { get; } = new();
        /// <summary>
        /// Raised with the affected viewmodel whenever a subscribed viewmodel reports a TD-call
        /// status change, before the pane is reconciled.
        /// </summary>
        public event EventHandler<BridgemateViewmodel>? TdCallChanged;

        /// <summary>
        /// Callbacks are stored rather than their values, so each check reads the current setting
        /// at the moment it runs.
        /// </summary>
        private readonly Func<bool> _canSetToOffline;
        private readonly Func<bool> _canUseOfflineMode;
        private readonly Func<bool> _usePagers;
        private readonly ITableManagement _tableManager;
        private readonly Func<IEnumerable<ObservableSession>> _getSessions;
        private OrderState _currentOrderState;
        private RangeObservableCollection<BridgemateViewmodel> _bridgemates;
        private bool _tdCallsExpanded = true;

        public BridgematesViewmodel(BridgemateListModel bridgemates, SectionModelMapping sectionMapping,
            Func<IEnumerable<ObservableSession>> getSessions, Func<bool> canSetToOffline, Func<bool> canUseOfflineMode,
            Func<bool> usePagers, ITableManagement tableManager, ILoggingService debugLogger,
            ILoggingService errorLogger, ILoggingService performanceLogger)
            : base(debugLogger, errorLogger, performanceLogger)
        {
            _tableManager = tableManager ?? throw new ArgumentNullException(nameof(tableManager));
            _getSessions = getSessions ?? throw new ArgumentNullException(nameof(getSessions));
            _canSetToOffline = canSetToOffline ?? throw new ArgumentNullException(nameof(canSetToOffline));
            _canUseOfflineMode = canUseOfflineMode ?? throw new ArgumentException(nameof(canUseOfflineMode));
            _usePagers = usePagers;
            // Records ascending table order as the starting sort; going through the property
            // raises the change.
            CurrentOrderState = OrderState.Table;

            // Both commands act on SelectedBridgemates, use CanSetToOffLine and
            // CanResetConnectionMode as their can-execute checks, and take their texts from the
            // resource loader.
            SetToOfflineCommand = CommandManager.CreateAsyncCommand(SetToOffline, CanSetToOffLine,
                AsyncCommandErrorHandler, true, "",
                SafeResourceLoader.Instance.GetString("Bridgemates_Command_SetOffline"),
                SafeResourceLoader.Instance.GetString("Bridgemates_Confirm_SetOffline"), null);
            ResetConnectionModeCommand = CommandManager.CreateAsyncCommand(ResetConnectionMode, CanResetConnectionMode,
                AsyncCommandErrorHandler, true, "",
                SafeResourceLoader.Instance.GetString("Bridgemates_Command_ResetOffline"),
                SafeResourceLoader.Instance.GetString("Bridgemates_Confirm_ResetOffline"), null);

            // Each model becomes a viewmodel tied to the session its section letter id maps to;
            // that SessionGuid later decides which session node it lands in.
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(bridgemates.GetOrdered()
                .Select(bm => new BridgemateViewmodel(sectionMapping.GetSessionGuid(bm.SectionLetterId), bm,
                    tableManager, _usePagers, _canUseOfflineMode, debugLogger, errorLogger, performanceLogger)));

            foreach (var bm in Bridgemates)
            {
                // A handler is attached to each viewmodel built above; forwarding the sender tells
                // TdCallChanged listeners which bridgemate changed, and the pane is then
                // reconciled to match.
                bm.TdCallStatusChanged += (sender, status) =>
                {
                    TdCallChanged?.Invoke(this, (BridgemateViewmodel)sender!);
                    RefreshTdCallBridgemates();
                };
            }

            // The tree and the pane both read _bridgemates, so they are built only after it has
            // been filled.
            BuildTree();
            RefreshTdCallBridgemates();
        }

        public bool HasTdCalls => TdCallBridgemates.Any();

        public bool TdCallsExpanded
        {
            get => _tdCallsExpanded;
            set
            {
                if (_tdCallsExpanded == value)
                    return;
                _tdCallsExpanded = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reconciles the pane in place instead of clearing it, so entries that stay active are
        /// neither removed nor re-added. Example: the pane holds A and B, and only B and C now have
        /// calls; A is removed, B stays, C is appended, giving B, C. New entries follow the order
        /// of _bridgemates.
        /// </summary>
        private void RefreshTdCallBridgemates()
        {
            // Determine which bridgemates should be in the TD Call pane
            var currentTdCalls = _bridgemates.Where(bm => bm.HasTDCall()).ToList();

            // Remove entries that are no longer active (in reverse order to preserve indices)
            for (int i = TdCallBridgemates.Count - 1; i >= 0; i--)
            {
                if (!currentTdCalls.Contains(TdCallBridgemates[i]))
                {
                    TdCallBridgemates.RemoveAt(i);
                }
            }

            // Add new TD calls
            foreach (var bm in currentTdCalls.Where(bm => !TdCallBridgemates.Contains(bm)))
            {
                TdCallBridgemates.Add(bm);
            }

            // HasTdCalls is computed, so its change must be raised by hand after every reconcile.
            OnPropertyChanged(nameof(HasTdCalls));
        }

        private ObservableCollection<BridgemateSessionNode> _sessionNodes = new();

        /// <summary>
        /// Replaced as a whole by BuildTree; the setter raises the change so the view binds to the
        /// new collection.
        /// </summary>
        public ObservableCollection<BridgemateSessionNode> SessionNodes
        {
            get => _sessionNodes;
            private set
            {
                _sessionNodes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Empties the collections in place and raises HasTdCalls because the pane is now empty.
        /// </summary>
        public void Clear()
        {
            Bridgemates.Clear();
            TdCallBridgemates.Clear();
            SessionNodes.Clear();
            OnPropertyChanged(nameof(HasTdCalls));
        }

        /// <summary>
        /// Builds one node per scoring-program session that has at least one bridgemate, in the
        /// order the sessions are returned, then adds nodes for session guids used by bridgemates
        /// but absent from that list; those use the guid as name and count as not finished.
        /// </summary>
        private void BuildTree()
        {
            var sessions = _getSessions().ToList();
            var handledGuids = new HashSet<string>();
            var nodes = new List<BridgemateSessionNode>();

            foreach (var scoringSession in sessions)
            {
                var node = BuildSessionNode(scoringSession.Guid, scoringSession.Name, scoringSession.IsFinished);
                if (node == null)
                    continue;
                nodes.Add(node);
                // Only sessions that produced a node are marked handled; a listed session without
                // bridgemates gets no node, and it cannot reappear in the second pass because no
                // bridgemate carries its guid.
                handledGuids.Add(scoringSession.Guid);
            }

            // Include any bridgemate sessions not found in the scoring program directory
            var bridgemateGuidsNotInDirectory = _bridgemates
                .Select(bm => bm.SessionGuid)
                .Distinct()
                .Where(guid => !handledGuids.Contains(guid));

            foreach (var sessionGuid in bridgemateGuidsNotInDirectory)
            {
                var node = BuildSessionNode(sessionGuid, sessionGuid, false);
                if (node != null)
                    nodes.Add(node);
            }

            SessionNodes = new ObservableCollection<BridgemateSessionNode>(nodes);
        }

        /// <summary>
        /// Returns null when no bridgemate belongs to the session, so empty sessions never appear
        /// in the tree. Sections are sorted by the number SectionModelMapping derives from their
        /// letters rather than alphabetically, and tables within a section by table number.
        /// </summary>
        private BridgemateSessionNode? BuildSessionNode(string sessionGuid, string name, bool isFinished)
        {
            var sessionBridgemates = _bridgemates.Where(bm => bm.SessionGuid == sessionGuid).ToList();

            if (!sessionBridgemates.Any())
                return null;

            var sectionNodes = sessionBridgemates
                .GroupBy(bm => bm.SectionLetters)
                .OrderBy(group => SectionModelMapping.ConvertToSectionNumber(group.Key))
                .Select(group => new BridgemateSectionNode(
                    group.Key,
                    group.OrderBy(bm => bm.TableNumber),
                    _canUseOfflineMode))
                .ToList();

            return new BridgemateSessionNode(name, isFinished, sectionNodes);
        }

        /// <summary>
        /// Flag value of the active sort: one key bit, plus Descending for the reverse variant.
        /// </summary>
        public OrderState CurrentOrderState
        {
            get => _currentOrderState;
            set
            {
                if (_currentOrderState == value)
                    return;
                _currentOrderState = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every sort method writes the field directly with a new collection and raises this
        /// property itself, so the view rebinds to the new instance.
        /// </summary>
        public RangeObservableCollection<BridgemateViewmodel> Bridgemates
        {
            get => _bridgemates;
            set
            {
                _bridgemates = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Evaluated on each read; RaiseConnectionModeCommandsCanExecuteChanged raises its change
        /// so bindings pick up a new setting.
        /// </summary>
        public bool CanUseOfflineMode => _canUseOfflineMode();

        /// <summary>
        /// Matches by section letters and table number, taking the first hit; an unknown pair is
        /// only logged as a warning. Any source other than the app server or AdminForUser,
        /// UserInterface included, maps to Unknown, and a null isConnected is passed through as is.
        /// </summary>
        public void UpdateBridgemateStatus(string sectionLetters, int tableNumber, B3I_Source source,
            bool? isConnected)
        {
            var bm = Bridgemates.FirstOrDefault(bm => bm.SectionLetters == sectionLetters && bm.TableNumber == tableNumber);
            if (bm == null)
            {
                ErrorLogger.Warn($"Update for Bridgemate {sectionLetters}{tableNumber} failed: no such Bridgemate.");
                return;
            }
            bm.ServerType = source switch
            {
                B3I_Source.BridgemateAppServer => BridgemateServerType.BridgemateAppServer,
                B3I_Source.AdminForUser => BridgemateServerType.AdminForUser,
                _ => BridgemateServerType.Unknown
            };
            bm.IsConnected = isConnected;
        }

        public void UpdateBridgemateTDCallStatus(string sectionLetters, int tableNumber, B3I_Source source, TDCallStatus tDCallStatus)
        {
            var bm = Bridgemates.FirstOrDefault(bm => bm.SectionLetters == sectionLetters && bm.TableNumber == tableNumber);
            if (bm == null)
            {
                ErrorLogger.Warn($"Update for Bridgemate {sectionLetters}{tableNumber} failed: no such Bridgemate.");
                return;
            }

            // The server type is only taken from updates that set a call; a status of None leaves
            // the last known server type in place.
            if (tDCallStatus != TDCallStatus.None)
            {
                bm.ServerType = source switch
                {
                    B3I_Source.BridgemateAppServer => BridgemateServerType.BridgemateAppServer,
                    B3I_Source.AdminForUser => BridgemateServerType.AdminForUser,
                    _ => BridgemateServerType.Unknown
                };
            }

            // only changes made in the user interface raise the TD call changed event
            bm.BlockRaiseTdCallChanged = source is not B3I_Source.UserInterface;

            // The block flag is held only across this assignment and cleared straight after, so it
            // affects no later change; the pane is then reconciled directly, so it is updated
            // whether or not the viewmodel raised its event.
            bm.TdCallStatus = tDCallStatus;

            bm.BlockRaiseTdCallChanged = false;

            RefreshTdCallBridgemates();
        }

        /// <summary>
        /// Pager use is read through a callback, so nothing signals when it changes; re-raising
        /// ShowTdCallStatusToggle on every viewmodel makes bindings read it again.
        /// </summary>
        public void UpdatePagerUse()
        {
            foreach (var bm in Bridgemates)
            {
                bm.RaisePropertyChanged(nameof(BridgemateViewmodel.ShowTdCallStatusToggle));
            }
        }

        public void UnselectAllBridgemates()
        {
            foreach (var bm in Bridgemates)
                bm.IsSelected = false;
        }

        public void SelectAllBridgemates()
        {
            foreach (var bm in Bridgemates)
                bm.IsSelected = true;
        }

        /// <summary>
        /// Sorts by TdCallStatusOrder only; OrderBy is stable, so units with the same status keep
        /// their relative order. CurrentOrderState is left unchanged, so ResetToPreviousOrderState
        /// returns to the key recorded before.
        /// </summary>
        public void OrderByTdCall()
        {
            var ordered = _bridgemates.OrderBy(bm => TdCallStatusOrder(bm.TdCallStatus));
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Unserved calls rank first (0) and no call ranks 4; any status not listed gets 5 and
        /// sorts last.
        /// </summary>
        private static int TdCallStatusOrder(TDCallStatus status) => status switch
        {
            TDCallStatus.TdCallMasterUnserved  => 0,
            TDCallStatus.TdCallMasterReceived  => 1,
            TDCallStatus.TdCallDownloadPending => 2,
            TDCallStatus.TdCallDownloadSent    => 3,
            TDCallStatus.None                  => 4,
            _                                  => 5
        };

        /// <summary>
        /// One key bit is combined with Descending for the reverse direction; for example
        /// Connection | Descending is 0x5, and NotSet is zero.
        /// </summary>
        [Flags]
        public enum OrderState
        {
            NotSet = 0,
            Descending = 0x1,
            Table = 0x2,
            Connection = 0x4,
            Source = 0x8,
            ConnectionMode = 0x10
        }

        /// <summary>
        /// Re-applies the recorded sort; NotSet and any combination without a matching case fall
        /// back to ascending table order.
        /// </summary>
        public void ResetToPreviousOrderState()
        {
            switch (CurrentOrderState)
            {
                case OrderState.Table:
                    OrderByTableLabel();
                    break;
                case OrderState.Table | OrderState.Descending:
                    OrderByTableLabelDescending();
                    break;
                case OrderState.Connection:
                    OrderByConnectionStatus();
                    break;
                case OrderState.Connection | OrderState.Descending:
                    OrderByConnectionStatusDescending();
                    break;
                case OrderState.Source:
                    OrderByServerType();
                    break;
                case OrderState.Source | OrderState.Descending:
                    OrderByServerTypeDescending();
                    break;
                case OrderState.ConnectionMode:
                    OrderByConnectionMode();
                    break;
                case OrderState.ConnectionMode | OrderState.Descending:
                    OrderByConnectionModeDescending();
                    break;
                default:
                    OrderByTableLabel();
                    break;
            }
        }

        /// <summary>
        /// Ready units come first, then Error, then all others; the sorts are stable, so each group
        /// keeps its current order.
        /// </summary>
        public void OrderByConnectionStatus()
        {
            CurrentOrderState = OrderState.Connection;

            var ordered = _bridgemates.OrderByDescending(bm => bm.Status == LEDStatus.Ready)
                .ThenByDescending(bm => bm.Status == LEDStatus.Error);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Not an exact reverse: Off units come first, then Error, then the rest, which include
        /// Ready.
        /// </summary>
        public void OrderByConnectionStatusDescending()
        {
            CurrentOrderState = OrderState.Connection | OrderState.Descending;

            var ordered = _bridgemates.OrderByDescending(bm => bm.Status == LEDStatus.Off)
                .ThenByDescending(bm => bm.Status == LEDStatus.Error);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Section letters compare as strings with the default comparer and tables as numbers, so
        /// B2 comes before B10 and both before C1.
        /// </summary>
        public void OrderByTableLabel()
        {
            CurrentOrderState = OrderState.Table;

            var ordered = _bridgemates.OrderBy(bm => bm.SectionLetters).ThenBy(bm => bm.TableNumber);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Both keys are reversed, so C1 comes before B10, which comes before B2.
        /// </summary>
        public void OrderByTableLabelDescending()
        {
            CurrentOrderState = OrderState.Descending | OrderState.Table;

            var ordered = _bridgemates.OrderByDescending(bm => bm.SectionLetters)
                .ThenByDescending(bm => bm.TableNumber);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Units with an Unknown server type go last because false sorts before true; known types
        /// sort by enum value, then by table label.
        /// </summary>
        public void OrderByServerType()
        {
            CurrentOrderState = OrderState.Source;

            var ordered = _bridgemates.OrderBy(bm => bm.ServerType == BridgemateServerType.Unknown)
                .ThenBy(bm => bm.ServerType)
                .ThenBy(bm => bm.SectionLetters).ThenBy(bm => bm.TableNumber);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Only the server-type order flips; Unknown still goes last and the table label stays
        /// ascending.
        /// </summary>
        public void OrderByServerTypeDescending()
        {
            CurrentOrderState = OrderState.Source | OrderState.Descending;

            var ordered = _bridgemates.OrderBy(bm => bm.ServerType == BridgemateServerType.Unknown)
                .ThenByDescending(bm => bm.ServerType)
                .ThenBy(bm => bm.SectionLetters).ThenBy(bm => bm.TableNumber);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Offline units come first because true sorts first when descending, then by table label.
        /// </summary>
        public void OrderByConnectionMode()
        {
            CurrentOrderState = OrderState.ConnectionMode;

            var ordered = _bridgemates.OrderByDescending(bm => bm.IsInOfflineMode)
                .ThenBy(bm => bm.SectionLetters).ThenBy(bm => bm.TableNumber);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        /// <summary>
        /// Online units come first; the table label stays ascending in both directions.
        /// </summary>
        public void OrderByConnectionModeDescending()
        {
            CurrentOrderState = OrderState.ConnectionMode | OrderState.Descending;

            var ordered = _bridgemates.OrderBy(bm => bm.IsInOfflineMode)
                .ThenBy(bm => bm.SectionLetters).ThenBy(bm => bm.TableNumber);
            _bridgemates = new RangeObservableCollection<BridgemateViewmodel>(ordered);
            OnPropertyChanged(nameof(Bridgemates));
        }

        // #ConnectionMode
        public AsyncCommand SetToOfflineCommand { get; set; }

        /// <summary>
        /// The selection is evaluated when the command runs, not when it was created.
        /// </summary>
        private Task SetToOffline() => SetBridgematesOfflineAsync(SelectedBridgemates);

        /// <summary>
        /// Skips units already offline and awaits each table-manager call in turn; the local
        /// ConnectionMode changes only after its call completes. If a call throws, earlier units
        /// stay offline, later ones are untouched and the command state is not raised.
        /// </summary>
        public async Task SetBridgematesOfflineAsync(IEnumerable<BridgemateViewmodel> bridgemates)
        {
            foreach (var bm in bridgemates.Where(br => !br.IsInOfflineMode))
            {
                await _tableManager.SetBridgemateToOffline(section: bm.SectionLetters, tableNumber: bm.TableNumber);
                bm.ConnectionMode = BridgemateModel.ConnectionMode.Offline;
            }
            RaiseConnectionModeCommandsCanExecuteChanged();
        }

        /// <summary>
        /// Mirror of SetBridgematesOfflineAsync for offline units, setting each back to Online
        /// after its call completes.
        /// </summary>
        public async Task ResetBridgematesConnectionModeAsync(IEnumerable<BridgemateViewmodel> bridgemates)
        {
            foreach (var bm in bridgemates.Where(br => br.IsInOfflineMode))
            {
                await _tableManager.ResetBridgemateConnectionMode(section: bm.SectionLetters,
                    tableNumber: bm.TableNumber);
                bm.ConnectionMode = BridgemateModel.ConnectionMode.Online;
            }
            RaiseConnectionModeCommandsCanExecuteChanged();
        }

        /// <summary>
        /// The input is listed once so it is enumerated a single time. If every unit is offline
        /// they are all reset; otherwise the online ones are set offline. An empty input counts as
        /// all offline, so it only raises the command state.
        /// </summary>
        public Task ToggleOfflineModeAsync(IEnumerable<BridgemateViewmodel> bridgemates)
        {
            var bridgematesList = bridgemates.ToList();
            return bridgematesList.All(bm => bm.IsInOfflineMode)
                ? ResetBridgematesConnectionModeAsync(bridgematesList)
                : SetBridgematesOfflineAsync(bridgematesList);
        }

        /// <summary>
        /// Needs the host to allow it and at least one selected unit still online.
        /// </summary>
        public bool CanSetToOffLine() => _canSetToOffline() && SelectedBridgemates.Any(bm => !bm.IsInOfflineMode);

        /// <summary>
        /// Needed after a connection-mode change because both commands' checks depend on
        /// IsInOfflineMode of the selection.
        /// </summary>
        public void RaiseConnectionModeCommandsCanExecuteChanged()
        {
            SetToOfflineCommand.RaiseCanExecuteChanged();
            ResetConnectionModeCommand.RaiseCanExecuteChanged();
            OnPropertyChanged(nameof(CanUseOfflineMode));
        }

        public AsyncCommand ResetConnectionModeCommand { get; set; }

        private Task ResetConnectionMode() => ResetBridgematesConnectionModeAsync(SelectedBridgemates);

        /// <summary>
        /// Unlike CanSetToOffLine, it does not consult the canSetToOffline callback.
        /// </summary>
        public bool CanResetConnectionMode() => SelectedBridgemates.Any(bm => bm.IsInOfflineMode);


        /// <summary>
        /// Filtered again on every enumeration, so it always reflects current IsSelected values.
        /// </summary>
        private IEnumerable<BridgemateViewmodel> SelectedBridgemates => Bridgemates.Where(br => br.IsSelected);

        private IEnumerable<BridgemateViewmodel> BridgematesWithTdCalls => Bridgemates.Where(br => br.TdCallStatus != TDCallStatus.None);


        /// <summary>
        /// Every property change also re-evaluates all commands through CommandManager, before the
        /// base class raises the change.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null,
            bool skipHasChanges = false)
        {
            CommandManager.RaiseCanExecuteChanged();
            base.OnPropertyChanged(propertyName, skipHasChanges);
        }
    }
}
