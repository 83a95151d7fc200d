/*
 * Wraps one connected scoring server as a bindable view model. State such as registration, pause,
 * error and sync status is stored on an IServerCommunication instance, and the setters here raise
 * the change notifications the UI needs. The private constructor builds async commands for server
 * operations such as reboot, resets, firmware update checks, settings profiles and player data.
 * Commands created through CommandManager are re-evaluated on every property change that is not
 * flagged to skip. A set of mutually exclusive Show* flags chooses the visible panel, and turning
 * on a results or hand-record panel fetches the full event once and builds observable sessions and
 * a score reader from it. Derived classes supply the server type, the capability flags and the
 * server-specific profile and update operations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.UI;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.BCS.UI.Logging;
using BellaLin.BCS.UI.Settings;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml.Controls;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// Abstract base for server view models that also implements IBridgemateServer, so code holding
    /// that interface reaches the communicator through the wrappers below.
    /// </summary>
    public abstract class ObservableServer : 
        BellaLin.Framework.WinUI.Viewmodels.NotifyingObject,
        BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer
    {
        /// <summary>
        /// This field and _communicator receive the same constructor argument. Registration and MTP
        /// properties go through this one; all other server calls go through _communicator.
        /// </summary>
        private readonly IBridgemateServer _bridgemateServer;
        /// <summary>
        /// Given to every ObservableSession built in RefreshServerContentAsync as its Notifier. It
        /// is created from the parent view model.
        /// </summary>
        private readonly DelegatedNotifier _delegatedNotifier;
        /// <summary>
        /// Invoked by Initialize with this server's ServerType. Whatever it does belongs to the
        /// code that supplied the delegate.
        /// </summary>
        private readonly Func<BridgemateServerType, Task> _reinitialize;
        private readonly Func<Task> _databaseRefreshAction;
        private string batteryLevel;
        private string channelDescription;
        private string regionDesscription;
        private readonly IServerCommunication _communicator;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Also exposed through Parent. Its PropertyChanged and ServersChanged events are
        /// subscribed once, in the private constructor, on the parent passed there.
        /// </summary>
        private Viewmodel _parent;

        /// <summary>
        /// Counts consecutive communication errors. Each assignment of true to HasError increments
        /// it, an assignment of false clears it, and HasTooManyCommunicationErrors compares it with
        /// CommunicationErrorThreshold.
        /// </summary>
        private int _numberOfCommunicationErrors;

        /// <summary>
        /// Localized type names, loaded per instance at construction and available to derived
        /// classes.
        /// </summary>
        protected readonly string Bm2Description = SafeResourceLoader.Instance.GetString("Servers_Text_Bm2Server");
        protected readonly string Bm3Description = SafeResourceLoader.Instance.GetString("Servers_Text_Bm3Server");
        protected readonly string AppDescription = "Bridgemate App";

        /// <summary>
        /// Static and mutable, so changing it affects every server instance at once.
        /// HasTooManyCommunicationErrors turns true only when the counter exceeds this value: with
        /// 10, that happens on the 11th consecutive error.
        /// </summary>
        public static int CommunicationErrorThreshold = 10;

        /// <summary>
        /// Chains to the private constructor first, so all commands, collections and null checks
        /// are in place before the server-info values below are copied in.
        /// </summary>
        protected ObservableServer(
            Viewmodel parent, 
            BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo info, 
            BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication communicator, 
            ApplicationSettingsManager applicationSettingsManager,
            Func<BridgemateServerType, Task> reinitialize,
            Func<Task> refreshAction,
            IErrorHandler errorHandler,
            Func<INotify> getNotifier
            ) : this(parent, communicator, applicationSettingsManager, reinitialize, refreshAction, errorHandler, getNotifier)
        {
            // A missing hardware version leaves the property null instead of throwing.
            this.HardwareVersion = info.HardwareVersion?.ToString();
            this.Build = info.Build;
            this.CommunicationVersion = info.CommandVersion.ToString();
            // Goes through UpdateChannelAndRegion so the description strings shown in the UI are
            // set together with the raw channel and region.
            this.UpdateChannelAndRegion(info.Region, info.Channel);
            this.SerialNumber = info.SerialNumber;
            // Without firmware properties, the empty list created by the private constructor stays
            // in place.
            if (info.FirmwareProperties != null)
            {
                // Entries with the keys Serial and Build are left out. Every other key gets a
                // trailing colon for display, so a key K with value V becomes the pair "K:" / V.
                this.FirmwareProperties = info.FirmwareProperties
                    .Where(kvp => kvp.Key != "Serial" && kvp.Key != "Build")
                    .Select(d => ItemDataClass.Create(d.Key + ":", d.Value)).ToList();
            }
        }



        /// <summary>
        /// The constructor replaces this initializer value with a RelayLogger on the parent. The
        /// named logger is therefore only the value before the constructor body runs.
        /// </summary>
        protected readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        protected readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        /// <summary>
        /// Writes to both relay loggers at once. The catch blocks of the player and server-content
        /// operations report through it.
        /// </summary>
        protected readonly BellaLin.Framework.Net5.Logging.CompositeLogger CompositeErrorLogger;
        /// <summary>
        /// Created once per instance and never replaced, so after CancelUpdate its token stays
        /// cancelled for the life of this object.
        /// </summary>
        private readonly CancellationTokenSource _disconnectionTokenSource;

        /// <summary>
        /// Validates the dependencies, wires the loggers, then creates every command through
        /// CommandManager. Each command receives _errorHandler, so that field must be assigned
        /// before the first command is built. Commands with hasConfirmationDialog show a
        /// confirmation text that ends with the Common_ClickAgainToProceed resource.
        /// </summary>
        ObservableServer(
            Viewmodel parent,
            BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication communicator, 
            ApplicationSettingsManager applicationsettings, 
            Func<BridgemateServerType, Task> reinitialize,
            Func<Task> databaseRefreshAction,
            IErrorHandler errorhandler,
            Func<INotify> getNotifier
            )
        {
            // The Notifier getter calls this delegate on every access instead of caching what it
            // returns.
            _getNotifier = getNotifier;
            _delegatedNotifier = new DelegatedNotifier(parent);
            _bridgemateServer = communicator ?? throw new ArgumentNullException(nameof(communicator));

            // This subscription makes the reset, reboot and update commands follow the parent's
            // IsMonitoring flag.
            _parent = parent ?? throw new ArgumentNullException(nameof(parent)); 
            _parent.PropertyChanged += OnParentPropertyChanged;
            this.ApplicationSettings = applicationsettings ?? throw new ArgumentNullException(nameof(applicationsettings));
            _communicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
            _errorHandler = errorhandler ?? throw new ArgumentNullException(nameof(errorhandler));
            _reinitialize = reinitialize ?? throw new ArgumentNullException(nameof(reinitialize));
            _databaseRefreshAction = databaseRefreshAction ?? throw new ArgumentNullException(nameof(_databaseRefreshAction));
            // DisconnectionToken is copied from this source once, and CancelUpdate cancels it.
            _disconnectionTokenSource = new CancellationTokenSource();
            this.DisconnectionToken = _disconnectionTokenSource.Token;

            // These assignments replace the field initializer values. CompositeErrorLogger is
            // built from the replaced loggers, so it has to come after them.
            this.DebugLogger = new RelayLogger(parent, LogCategory.Debug);
            this.ErrorLogger = new RelayLogger(parent, LogCategory.Debug);
            this.CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

            // Starts with the Empty instance, so bindings and ShowBridgematePlayControl have a
            // non-null object before a derived class assigns a real one.
            this.BridgematePlayViewmodel = BridgematePlayViewmodel.Empty;

            // Export is enabled only while players are selected. The selection handler below
            // refreshes it indirectly: it raises property changes, and OnPropertyChanged
            // re-evaluates all commands.
            this.ExportSelectedPlayersCommand = this.CommandManager.CreateAsyncCommand(
                execute: ExportSelectedPlayers,
                canExecute: CanExportSelectedPlayers,
                errorHandler: _errorHandler);

            // Checking for an update and updating share the same availability rules through
            // CanUpdate, and both carry the same disabled reason.
            this.CheckForServerUpdateCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.CheckForServerUpdate,
                canExecute: CanCheckForServerUpdate,
                errorHandler: _errorHandler,
                hasConfirmationDialog: false,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_CheckUpdate"));

            this.UpdateServerCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.UpdateServer,
                canExecute: this.CanUpdate,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_Update"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_Update") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            // The only generic command. Its bool argument reaches RebootAsync as enableMTP, and
            // CanReboot ignores it.
            this.RebootServerCommand = this.CommandManager.CreateAsyncCommand<bool>(
                execute: this.RebootAsync,
                canExecute: this.CanReboot,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_Reboot"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_Reboot") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            // ResetAndReboot, SoftReset and FullyCleanup all use CanSoftReset, so they become
            // available and unavailable together with the parent's monitoring state.
            this.ResetAndRebootCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.ResetAndRebootAsync,
                canExecute: this.CanSoftReset,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Ribbon_Button_WipeData"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_EraseAll") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            this.SoftResetServerCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.SoftResetAsync,
                canExecute: this.CanSoftReset,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_SoftReset"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_EraseAll") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            this.FullyCleanupServerCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.FullyCleanupAsync,
                canExecute: this.CanSoftReset,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Ribbon_Button_FullCleanup"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_FullCleanup") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            this.GetRegistrationDataCommand = CommandManager.CreateAsyncCommand(
                execute: this.GetRegistrationDataAsync,
                canExecute: this.CanGetRegistrationData,
                errorHandler: _errorHandler);

            // Initializing needs a loaded event, and CanInitialize also records the reason shown
            // while the command is disabled.
            this.InitializeCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.Initialize,
                canExecute: this.CanInitialize,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_Initialize"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_Initialize") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed")
            );
            this.RefreshServerOptionsCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.RefreshServerOptionsAsync, 
                canExecute: this.CanShowBridgemateOptions,
                errorHandler: _errorHandler
                );
            // Saving is possible only while application settings are in use; see
            // CanSaveBridgemateOptions.
            this.SaveBridgemateOptionsCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.SaveBridgemateOptions,
                canExecute: this.CanSaveBridgemateOptions,
                errorHandler: _errorHandler
                );
            // TypeDescription is abstract, so its derived override is called here before the
            // derived constructor body has run. The formatted button and confirmation texts are
            // fixed at construction.
            this.PushSettingsToServerCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.PushSettingsToServer,
                canExecute: this.CanPushSettingsToServer,
                errorHandler: _errorHandler, 
                hasConfirmationDialog:true,
                buttontext: string.Format(SafeResourceLoader.Instance.GetString("Servers_Command_PushSettings"), TypeDescription),
                confirmation: string.Format(SafeResourceLoader.Instance.GetString("Servers_Confirm_PushSettings"), TypeDescription));

            // CanDeleteProfile keeps this command disabled for the default profile.
            this.DeleteProfileCommand = CommandManager.CreateAsyncCommand(
                execute: DeleteProfile,
                canExecute: CanDeleteProfile,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_DeleteProfile"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_DeleteProfile")
                );

            CopyProfileCommand = CommandManager.CreateAsyncCommand(
                execute: CopyProfile,
                canExecute: CanCopyProfile,
                errorHandler: _errorHandler);

            this.ExportProfileCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.ExportProfile,
                canExecute: this.CanExportProfile,
                errorHandler: _errorHandler);

            this.ImportProfileCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.ImportProfile,
                canExecute: this.CanImportProfile,
                errorHandler: _errorHandler); 

            // Created as an undoable command, unlike the others. Its action receives the command
            // and the new name as its parameter.
            this.RenameProfileCommand = this.CommandManager.CreateUndoableCommand(
                parameterizedAction: RenameProfile,
                canExecute: CanRenameProfile);

            // Always executable. It clears the cached-content guard and fetches again through
            // ForeceResetServerContent.
            RefreshServerContentCommand = CommandManager.CreateAsyncCommand(
                execute: ForeceResetServerContent,
                canExecute: () => { return true; },
                errorHandler: _errorHandler);

            ResetNetworkCommand = CommandManager.CreateAsyncCommand(
                execute: ResetNetwork,
                canExecute: CanResetNetwork,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true, 
                buttontext: SafeResourceLoader.Instance.GetString("Ribbon_Button_ResetNetwork"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_ResetNetwork")
                );

            // Always executable. ShowPlayerData itself checks whether server access can be
            // obtained.
            ShowPlayerDataCommand = CommandManager.CreateAsyncCommand(
                execute: ShowPlayerData,
                canExecute: CanShowPlayerData,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_ShowPlayers"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_ShowPlayers") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed")
                );

            // Deleting and uploading players are blocked while the parent is monitoring.
            DeleteAllPlayersCommand = CommandManager.CreateAsyncCommand(
                execute: this.DeleteAllPlayers,
                canExecute: this.CanDeletePlayers,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_ErasePlayers"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_ErasePlayers") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            this.DeleteSelectedPlayersCommand = this.CommandManager.CreateAsyncCommand(
                execute: this.DeleteSelectedPlayers,
                canExecute: this.CanDeleteSelectedPlayers,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_DeleteSelectedPlayers"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_DeleteSelectedPlayers") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            this.UploadPlayersCommand = CommandManager.CreateAsyncCommand(
                execute: this.UploadPlayers,
                canExecute: this.CanUploadPlayers,
                errorHandler: _errorHandler,
                hasConfirmationDialog: true,
                buttontext: SafeResourceLoader.Instance.GetString("Servers_Command_ImportPlayers"),
                confirmation: SafeResourceLoader.Instance.GetString("Servers_Confirm_ImportPlayers") + Environment.NewLine +
                              SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            this.UpdatePlayersInOtherServersCommand = CommandManager.CreateAsyncCommand(
                execute: this.UpdatePlayersToOtherServers,
                canExecute: this.CanUpdatePlayersInOtherServers,
                errorHandler: _errorHandler);

            // Typed as object. SelectedPlayersAsModels and DeleteSelectedPlayers cast every entry
            // to ObservablePlayer, so only players may be added.
            this.SelectedPlayers = new ObservableCollection<object>();
            // Each change copies the selection into the players' IsSelected flags, refreshes the
            // selection count properties and re-evaluates the delete-selected command.
            this.SelectedPlayers.CollectionChanged += (_, e) =>
            {
                MirrorPlayerSelection(e);
                OnPropertyChanged(nameof(ArePlayersSelected));
                OnPropertyChanged(nameof(NumberOfSelectedPlayers));
                this.DeleteSelectedPlayersCommand.RaiseCanExecuteChanged();
            };

            // New servers start paused. With no error flagged and an unsynchronized status,
            // ConnectionStatus then shows Off.
            this.IsPaused = true;
            this.FirmwareProperties = new List<ItemDataClass<string, string>>();
            _settingProfiles = new RangeObservableCollection<SettingsProfileViewmodel>();
            _sessions = new RangeObservableCollection<ObservableSession>();
            // Records the local wall-clock time of day when this view model was created.
            this.TimeCreated = TimeOnly.FromDateTime(DateTime.Now);
            _players = new RangeObservableCollection<ObservablePlayer>();
            _participations = new List<ParticipationModel>();
            this.ImportedPlayers = new List<PlayerModel>();
            // Any change to the parent's server list re-evaluates whether updated players can be
            // sent to other servers, and refreshes ActiveServers.
            Parent.ServersChanged += (_, _) => RaiseServerConfigurationChanged();
        }

        /// <summary>
        /// Refreshes everything that depends on the set of active servers or on this server's sync
        /// status: the upload-to-other-servers command, CanUpdateInOtherServers and ActiveServers.
        /// </summary>
        private void RaiseServerConfigurationChanged()
        {
            this.UpdatePlayersInOtherServersCommand.RaiseCanExecuteChanged();
            this.OnPropertyChanged(nameof(CanUpdateInOtherServers));
            this.OnPropertyChanged(nameof(ActiveServers));
        }

        /// <summary>
        /// Only IsMonitoring is handled. It refreshes the reset, reboot and update commands, whose
        /// can-execute checks read that flag directly or through CanUpdate.
        /// </summary>
        private void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Parent.IsMonitoring):
                    this.ResetAndRebootCommand.RaiseCanExecuteChanged();
                    this.RebootServerCommand.RaiseCanExecuteChanged();
                    this.SoftResetServerCommand.RaiseCanExecuteChanged();
                    this.FullyCleanupServerCommand.RaiseCanExecuteChanged();
                    this.UpdateServerCommand.RaiseCanExecuteChanged();
                    this.CheckForServerUpdateCommand.RaiseCanExecuteChanged();
                    break;
            }
        }

        public BellaLin.BCS.UI.Settings.ApplicationSettingsManager ApplicationSettings { get; }

        /// <summary>
        /// Read from the communicator on every access. No change notification is raised for it
        /// here.
        /// </summary>
        public int NumberOfPendingUpdates => _communicator.NumberOfPendingUpdates;


        /// <summary>
        /// Hidden in the base. Derived classes can override it to show the pending-update count.
        /// </summary>
        public virtual bool ShowNumberOfPendingUpdates => false;



        /// <summary>
        /// Separated notifier, because INotify of 'parent' will bubble up until it is actually set
        /// </summary>
        private readonly Func<INotify> _getNotifier;

        /// <summary>
        /// The setter discards assignments, so the notifier always comes from the delegate given to
        /// the constructor.
        /// </summary>
        public override BellaLin.Framework.WinUI.Interfaces.INotify Notifier
        {
            get => _getNotifier();
            set { }
        }

        /// <summary>
        /// Ranks server types: Bridgemate3Server 1, Bridgemate2Server 2, BridgemateApp 3,
        /// ScoringProgram 8, and any other type 10.
        /// </summary>
        public int SortOrder => ServerType switch
        {
            BridgemateServerType.Bridgemate3Server => 1,
            BridgemateServerType.Bridgemate2Server => 2,
            BridgemateServerType.BridgemateApp => 3,
            BridgemateServerType.ScoringProgram => 8,
            _ => 10
        };

        /// <summary>
        /// Capability flags that each derived server type answers. Several of them are passed
        /// straight into every ObservableSession built in RefreshServerContentAsync.
        /// </summary>
        public abstract bool SupportsMTP { get; }
        public abstract BridgemateServerType ServerType { get; }
        public abstract string TypeDescription { get; }
        public abstract bool SupportsDeviceFirmwareUpdate { get; }
        public abstract bool SupportsSettingsImportExport { get; }
        public abstract bool SupportsDownloadOfData { get; }
        public abstract bool SupportsDeletionOfTables { get; }

        public abstract bool SupportsLoggingOffOfTables { get; }

        public abstract bool SupportsResets { get; }

        public abstract bool SupportsClosingOfRounds { get; }
        public abstract bool SupportsPairNames { get; }
        public abstract bool SupportsDoubleDummy { get; }

        public abstract bool SupportsEndpoints { get; }

        public abstract bool IsEnabled { get; set; }

        /// <summary>
        /// Decides which side NotDeletedSettingProfiles shows and whether saving options is
        /// allowed.
        /// </summary>
        public abstract bool UseApplicationSettings { get; set; }


        private TimeOnly _timeCreated;
        public TimeOnly TimeCreated
        {
            get => _timeCreated;
            set
            {
                if (_timeCreated == value) return;
                _timeCreated = value;
                OnPropertyChanged(nameof(TimeCreated));
            }
        }

        /// <summary>
        /// Backed by ApplicationSettings rather than a field, so the value lives in the settings
        /// manager. A change is forwarded to the parent and to its Bridgemates view model so their
        /// bindings and connection-mode commands refresh.
        /// </summary>
        public bool UseBridgematesInOfflineMode
        {
            get => ApplicationSettings.UseOfflineMode;
            set
            {
                if (value == ApplicationSettings.UseOfflineMode) return;
                ApplicationSettings.UseOfflineMode = value;
                OnPropertyChanged(nameof(UseBridgematesInOfflineMode));
                Parent.RaisePropertyChanged(nameof(Viewmodel.UseOfflineModeForBridgemates));
                Parent.BridgematesViewmodel?.RaiseConnectionModeCommandsCanExecuteChanged();
            }
        }

        
        protected IErrorHandler ErrorHandler => _errorHandler;

        private RangeObservableCollection<ObservableSession> _sessions;

        /// <summary>
        /// The setter stores the value as given, including null, and notifies for ScoringGroups as
        /// well, since that list is computed from the sessions.
        /// </summary>
        public RangeObservableCollection<ObservableSession> Sessions
        {
            get => _sessions;
            set
            {
                _sessions = value;
                OnPropertyChanged(nameof(Sessions));
                OnPropertyChanged(nameof(ScoringGroups));

                // The overview is updated only if it already exists; otherwise its lazy getter
                // reads _sessions on first access. A null value gives the overview empty
                // collections.
                if (_boardResultsOverview is not null)
                {
                    _boardResultsOverview.Sessions =
                        value ?? new RangeObservableCollection<ObservableSession>();
                    _boardResultsOverview.ScoringGroups = value is null
                        ? new RangeObservableCollection<ObservableScoringGroup>()
                        : ScoringGroups;

                    // Section filters are rebuilt after both collections are replaced, so they
                    // reflect the new sessions.
                    _boardResultsOverview.RebuildSectionFilters();
                }
            }
        }

        /// <summary>
        /// Flattens the scoring groups of all sessions into a new collection on every read, so a
        /// caller holding an earlier result does not see later session changes.
        /// </summary>
        public RangeObservableCollection<ObservableScoringGroup> ScoringGroups =>
            Sessions.SelectMany(e => e.ScoringGroups).ToRangeObservableCollection();

        private BoardResultsOverviewViewmodel _boardResultsOverview;

        /// <summary>
        /// Created lazily on first read and seeded from the current sessions when there are any.
        /// Later Sessions assignments keep it in step.
        /// </summary>
        public BoardResultsOverviewViewmodel BoardResultsOverview
        {
            get
            {
                if (_boardResultsOverview is null)
                {
                    _boardResultsOverview = new BoardResultsOverviewViewmodel(true, true);
                    if (_sessions is not null)
                    {
                        _boardResultsOverview.Sessions = _sessions;
                        _boardResultsOverview.ScoringGroups = ScoringGroups;
                        _boardResultsOverview.RebuildSectionFilters();
                    }
                }

                return _boardResultsOverview;
            }
        }

        /// <summary>
        /// The registration and MTP wrappers store their values on the communicator seen as
        /// IBridgemateServer. They add only the equality check and the change notification.
        /// </summary>
        public bool IsRegistered
        {
            get => _bridgemateServer.IsRegistered;
            set
            {
                if (_bridgemateServer.IsRegistered == value) return;
                _bridgemateServer.IsRegistered = value;
                OnPropertyChanged(nameof(IsRegistered));
            }
        }

        public string Registree
        {
            get => _bridgemateServer.Registree;
            set
            {
                if (_bridgemateServer.Registree == value) return;
                _bridgemateServer.Registree = value;
                OnPropertyChanged(nameof(Registree));
            }
        }

        public bool EnableMTP
        {
            get => _bridgemateServer.EnableMTP;
            set
            {
                if (value == _bridgemateServer.EnableMTP) return;
                _bridgemateServer.EnableMTP = value;
                OnPropertyChanged(nameof(EnableMTP));
            }
        }

        public bool PermanentMtpState
        {
            get => _bridgemateServer.PermanentMtpState;
            set
            {
                if (value == _bridgemateServer.PermanentMtpState) return;
                _bridgemateServer.PermanentMtpState = value;
                OnPropertyChanged(nameof(PermanentMtpState));
            }
        }

        private bool _simulateServerUpdate;

        public bool SimulateServerUpdate
        {
            get => _simulateServerUpdate;
            set
            {
                if (value == _simulateServerUpdate) return;
                _simulateServerUpdate = value;
                OnPropertyChanged(nameof(SimulateServerUpdate));
            }
        }

        /// <summary>
        /// The three SoftResetDrop* flags are combined into SoftResetMask.
        /// </summary>
        private bool _softResetDropPlayers;
        public bool SoftResetDropPlayers
        {
            get => _softResetDropPlayers;
            set
            {
                if (value == _softResetDropPlayers) return;
                _softResetDropPlayers = value;
                OnPropertyChanged(nameof(SoftResetDropPlayers));
            }
        }

        private bool _softResetDropBarItems;
        private bool _originalSoftResetDropBarOrders;

        /// <summary>
        /// Turning bar-item dropping on forces bar-order dropping on and remembers the previous
        /// order choice; turning it off restores that choice. For example, with orders false,
        /// setting items true makes orders true, and setting items false again returns orders to
        /// false.
        /// </summary>
        public bool SoftResetDropBarItems
        {
            get => _softResetDropBarItems;
            set
            {
                if (value == _softResetDropBarItems) return;
                _softResetDropBarItems = value;
                OnPropertyChanged(nameof(SoftResetDropBarItems));
                if (value)
                {
                    _originalSoftResetDropBarOrders = SoftResetDropBarOrders;
                    SoftResetDropBarOrders = true;
                }
                else
                {
                    SoftResetDropBarOrders = _originalSoftResetDropBarOrders;
                }
                // CanEditSoftResetDropBarOrders is the inverse of this flag, so it is raised on
                // every change.
                OnPropertyChanged(nameof(CanEditSoftResetDropBarOrders));
            }
        }

        private bool _softResetDropBarOrders;
        public bool SoftResetDropBarOrders
        {
            get => _softResetDropBarOrders;
            set
            {
                if (value == _softResetDropBarOrders) return;
                _softResetDropBarOrders = value;
                OnPropertyChanged(nameof(SoftResetDropBarOrders));
            }
        }

        /// <summary>
        /// The bar-orders choice can be edited only while bar items are not being dropped, because
        /// that option forces it on.
        /// </summary>
        public bool CanEditSoftResetDropBarOrders => !_softResetDropBarItems;

        /// <summary>
        /// Packs the three drop flags into bits: players 1, bar items 2, bar orders 4. With players
        /// and bar items on, bar orders is forced on too, giving 1|2|4 = 7; players alone gives 1.
        /// </summary>
        public byte SoftResetMask
        {
            get
            {
                byte retval = 0;
                retval |= SoftResetDropPlayers ? (byte)1 : (byte)0;
                retval |= SoftResetDropBarItems ? (byte)2 : (byte)0; 
                retval |= SoftResetDropBarOrders ? (byte)4 : (byte)0;

                return retval;  
            }
        }

        /// <summary>
        /// The setter only stores the value and notifies. The event subscriptions made in the
        /// private constructor stay on the parent given there.
        /// </summary>
        public Viewmodel Parent
        {
            get => _parent;
            set
            {
                _parent = value;
                OnPropertyChanged(nameof(Parent));
            }
        }

        public WifiManagementViewmodel WifiManagementViewmodel { get; set; }
        public BarOrdersManagementViewmodel BarOrdersManagementViewmodel { get; set; }

        protected IServerCommunication ServerCommunicator => _communicator;

        /// <summary>
        /// A change of sync status also changes IsInitialized and ConnectionStatus, which are
        /// computed from it, and may change whether players can be sent to other servers.
        /// </summary>
        public ServerSyncStatus SyncStatus
        {
            get => _communicator.SyncStatus;
            set
            {
                if (_communicator.SyncStatus == value) return;
                _communicator.SyncStatus = value;
                OnPropertyChanged(nameof(SyncStatus));
                OnPropertyChanged(nameof(IsInitialized));
                OnPropertyChanged(nameof(ConnectionStatus));
                RaiseServerConfigurationChanged();
            }
        }

        /// <summary>
        /// True only for ServerSyncStatus.Synchronized. Unknown and every other status count as not
        /// initialized.
        /// </summary>
        public bool IsInitialized => _communicator.SyncStatus == ServerSyncStatus.Synchronized;

        /// <summary>
        /// Stored on the communicator. ConnectionStatus is computed from it, so both are notified.
        /// </summary>
        public bool IsPaused
        {
            get => _communicator.IsPaused;
            set
            {
                if (value == _communicator.IsPaused) return;
                _communicator.IsPaused = value;
                OnPropertyChanged(nameof(IsPaused));
                OnPropertyChanged(nameof(this.ConnectionStatus));
            }
        }

        /// <summary>
        /// The error counter is updated before the equality check. Setting true repeatedly
        /// therefore counts every call, though only the first one raises notifications, and setting
        /// false always clears the counter. For example, eleven true assignments in a row with the
        /// threshold at 10 make HasTooManyCommunicationErrors true.
        /// </summary>
        public bool HasError
        {
            get => _communicator.HasError;
            set
            {
                if (value)
                {
                    IncrementNumberOfCommunicationErrors();
                }
                else
                {
                    ResetNumberOfCommunicationErrors();
                }

                if (value == _communicator.HasError) return;
                _communicator.HasError = value;
                OnPropertyChanged(nameof(HasError));
                OnPropertyChanged(nameof(ConnectionStatus));
            }
        }



        /// <summary>
        /// Cleared when the device firmware update panel is hidden, after its value has been passed
        /// to the update view model's Reset.
        /// </summary>
        private bool _isFirmwareUpdateInProgress;
        public bool IsFirmwareUpdateInProgress
        {
            get => _isFirmwareUpdateInProgress;
            set
            {
                if (value == _isFirmwareUpdateInProgress) return;
                _isFirmwareUpdateInProgress = value;
                OnPropertyChanged(nameof(IsFirmwareUpdateInProgress));
            }
        }

        /// <summary>
        /// These read the communicator on every access and raise no notifications of their own.
        /// </summary>
        public bool HasUpdatableFirmware => _communicator.HasUpdatableFirmware;
        public bool HasUpdatableChannel => _communicator.HasUpdatableChannel; 
        public bool HasUpdatableRegion => _communicator.HasUpdatableRegion; 
        public bool HasReadOnlyChannel => _communicator.HasReadOnlyChannel; 

        /// <summary>
        /// An error shows Error whatever else holds. Otherwise a paused server shows Ready if
        /// synchronized and Off if not, and an unpaused server shows Busy. For example, HasError
        /// false, IsPaused true and status Unknown give Off.
        /// </summary>
        public LEDStatus ConnectionStatus => this.HasError
            ? LEDStatus.Error
            : this.IsPaused
                ? this.IsInitialized
                    ? LEDStatus.Ready
                    : LEDStatus.Off
                : LEDStatus.Busy;
               
        public bool WasPaused { get; set; }

        public bool IsBridgemate2Server => ServerType == BridgemateServerType.Bridgemate2Server;
        public bool IsBridgemate3Server => ServerType == BridgemateServerType.Bridgemate3Server;

        public string UriSource { get; set; }

        public virtual string PortDescription { get; set; }

        public string HardwareVersion { get; }
        public string Build { get; }
        public string SerialNumber { get; }

        public string CommunicationVersion { get; }

        public string BatteryLevel
        {
            get => batteryLevel;
            set
            {
                if (batteryLevel == value) return;
                batteryLevel = value;
                OnPropertyChanged(nameof(BatteryLevel));
            }
        }


        /// <summary>
        /// The base never shows this panel: the getter is fixed at false and the setter only raises
        /// a notification. Other Show* setters that assign false therefore cause just that
        /// notification. Derived classes can override the property.
        /// </summary>
        public virtual bool ShowWifimanagement
        {
            get => false;
            set => OnPropertyChanged(nameof(ShowWifimanagement));
        }

        public virtual bool ShowBarOrdersControl
        {
            get => false;
            set => OnPropertyChanged(nameof(ShowBarOrdersControl));
        }

        private bool _showPlayerExportControl;

        /// <summary>
        /// The Show* properties form one set of mutually exclusive panels: turning one on turns the
        /// others off. Turning a flag off cascades nothing, which keeps these setters from calling
        /// each other endlessly.
        /// </summary>
        public bool ShowPlayerExportControl
        {
            get => _showPlayerExportControl;
            set
            {
                if (value == _showPlayerExportControl) return;
                _showPlayerExportControl = value;
                OnPropertyChanged(nameof(ShowPlayerExportControl));
                // ShowServerContent is raised here because it is computed from four of the flags
                // cleared above.
                if (_showPlayerExportControl)
                {
                    this.ShowAppSettingsControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowWifiControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowBridgematePlayControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showBridgematePlayControl;



        /// <summary>
        /// Turning the play panel on first asks BridgematePlayViewmodel for online events, then
        /// clears the other panels.
        /// </summary>
        public bool ShowBridgematePlayControl
        {
            get => _showBridgematePlayControl;
            set
            {
                if (value == _showBridgematePlayControl) return;
                _showBridgematePlayControl = value;
                OnPropertyChanged(nameof(ShowBridgematePlayControl));
                if (_showBridgematePlayControl)
                {
                    this.BridgematePlayViewmodel.GetOnlineEvents();
                    this.ShowPlayerExportControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowWifiControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowChannelControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    this.OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showChannelControl;

        /// <summary>
        /// Same exclusion pattern as the other panels; turning the channel panel off leaves the
        /// other flags as they are.
        /// </summary>
        public bool ShowChannelControl
        {
            get => _showChannelControl;
            set
            {
                if (value == _showChannelControl) return;
                _showChannelControl = value;
                OnPropertyChanged(nameof(ShowChannelControl));
                if (_showChannelControl)
                {
                    this.ShowPlayerExportControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowWifiControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowBridgematePlayControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showAppSettingsControl;
        public bool ShowAppSettingsControl
        {
            get => _showAppSettingsControl;
            set
            {
                if (value == _showAppSettingsControl) return;
                _showAppSettingsControl = value;
                OnPropertyChanged(nameof(ShowAppSettingsControl));
                if (_showAppSettingsControl)
                {
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowWifiControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowBridgematePlayControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showRegistrationControl;

        /// <summary>
        /// Unlike most panel flags, this one has no equality guard, so every assignment raises
        /// notifications. The same holds for ShowWifiControl and DoShowPlayerData, and all three
        /// are virtual.
        /// </summary>
        public virtual bool ShowRegistrationControl
        {
            get => _showRegistrationControl;
            set
            {
                _showRegistrationControl = value;
                OnPropertyChanged(nameof(ShowRegistrationControl));
                if (_showRegistrationControl)
                {
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowWifiControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowBridgematePlayControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showWifiControl;

        public virtual bool ShowWifiControl
        {
            get => _showWifiControl;
            set
            {
                _showWifiControl = value;
                OnPropertyChanged(nameof(ShowWifiControl));
                if (_showWifiControl)
                {
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowBridgematePlayControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showPlayerData;

        /// <summary>
        /// Turned on after the player list is fetched and after a player export finishes. Its
        /// backing field is _showPlayerData.
        /// </summary>
        public virtual bool DoShowPlayerData
        {
            get => _showPlayerData;
            set
            {
                _showPlayerData = value;
                OnPropertyChanged(nameof(DoShowPlayerData));
                if (_showPlayerData)
                {
                    this.ShowPlayerExportControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowChannelControl = false;
                    this.ShowWifiControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowHandrecords = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowBridgematePlayControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        /// <summary>
        /// True while any of the four event-content panels is showing; the other panels do not
        /// count.
        /// </summary>
        public bool ShowServerContent => ShowResultsPerBoard || ShowResultsPerTable || ShowHandrecords || ShowResultsPerParticipant;

        private bool _serverContentWasRefreshed;
        /// <summary>
        /// Guard for RefreshServerContentAsync: while it is true, a new request returns at once.
        /// ResetServerContent clears it to force a fresh fetch.
        /// </summary>
        public bool ServerContentWasRefreshed
        {
            get => _serverContentWasRefreshed;
            set
            {
                if (_serverContentWasRefreshed == value) return;
                _serverContentWasRefreshed = value;
                OnPropertyChanged(nameof(ServerContentWasRefreshed));
            }
        }

        private bool _showResultsPerTable;
        public bool ShowResultsPerTable
        {
            get => _showResultsPerTable;
            set
            {
                if (value == _showResultsPerTable) return;
                _showResultsPerTable = value;
                OnPropertyChanged(nameof(ShowResultsPerTable));
                if (_showResultsPerTable)
                {
                    // The fetch is started without awaiting, so the other panels switch off
                    // immediately while data loads. Exceptions are caught and logged inside
                    // RefreshServerContentAsync.
                    this.RefreshServerContentAsync();
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowWifiControl = false;
                    this.ShowHandrecords = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showResultsPerParticipant;
        public bool ShowResultsPerParticipant
        {
            get => _showResultsPerParticipant;
            set
            {
                if (value == _showResultsPerParticipant) return;
                _showResultsPerParticipant = value;
                OnPropertyChanged(nameof(ShowResultsPerParticipant));
                if (_showResultsPerParticipant)
                {
                    this.RefreshServerContentAsync();
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowWifiControl = false;
                    this.ShowHandrecords = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerTable = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showResultsPerBoard;
        public bool ShowResultsPerBoard
        {
            get => _showResultsPerBoard;
            set
            {
                if (value == _showResultsPerBoard) return;
                _showResultsPerBoard = value;
                OnPropertyChanged(nameof(ShowResultsPerBoard));
                if (_showResultsPerBoard)
                {
                    this.RefreshServerContentAsync();
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowWifiControl = false;
                    this.ShowHandrecords = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        private bool _showHandrecords;
        public bool ShowHandrecords
        {
            get => _showHandrecords;
            set
            {
                if (value == _showHandrecords) return;
                _showHandrecords = value;
                OnPropertyChanged(nameof(ShowHandrecords));
                if (_showHandrecords)
                {
                    this.RefreshServerContentAsync();
                    this.ShowPlayerExportControl = false;
                    this.ShowChannelControl = false;
                    this.ShowRegistrationControl = false;
                    this.ShowAppSettingsControl = false;
                    this.ShowWifiControl = false;
                    this.ShowResultsPerTable = false;
                    this.ShowResultsPerBoard = false;
                    this.ShowResultsPerParticipant = false;
                    this.ShowDeviceFirmwareUpdateControl = false;
                    this.ShowWifimanagement = false;
                    this.ShowBarOrdersControl = false;
                    this.DoShowPlayerData = false;
                    OnPropertyChanged(nameof(ShowServerContent));
                }
            }
        }

        public Bridgemate2UpdateViewmodel Bridgemate2UpdateViewmodel { get; set; }


        private bool _showDeviceFirmwareUpdateControl;

        /// <summary>
        /// Reads false on server types without device firmware update support, whatever value was
        /// last stored.
        /// </summary>
        public bool ShowDeviceFirmwareUpdateControl
        {
            get => SupportsDeviceFirmwareUpdate && _showDeviceFirmwareUpdateControl;
            set
            {
                if (value == _showDeviceFirmwareUpdateControl) return;
                _showDeviceFirmwareUpdateControl = value;
                OnPropertyChanged(nameof(ShowDeviceFirmwareUpdateControl));
                // When shown, only the configuration and event-content panels are cleared. When
                // hidden, the Bridgemate2 update view model, if any, is reset with the progress
                // flag before that flag is cleared.
                if (value)
                {
                    ShowChannelControl = false;
                    ShowRegistrationControl = false;
                    ShowAppSettingsControl = false;
                    ShowWifiControl = false;
                    ShowResultsPerTable = false;
                    ShowResultsPerBoard = false;
                    ShowHandrecords = false;
                }
                else
                {
                    this.Bridgemate2UpdateViewmodel?.Reset(this.IsFirmwareUpdateInProgress);
                    IsFirmwareUpdateInProgress = false;
                }
            }
        }

        private Endpoint _endpoint;

        /// <summary>
        /// Setting a different endpoint stores it locally, sends it to the server in the background
        /// and refreshes the three IsConfiguredFor flags.
        /// </summary>
        protected Endpoint Endpoint
        {
            get => _endpoint;
            set
            {
                // Assigning the same endpoint sends nothing and raises nothing.
                if (_endpoint == value) return;
                _endpoint = value;
                // The endpoint is sent to the server without blocking the calling thread.
                _ = SetEndpointOnServerAsync(value);
                OnPropertyChanged(nameof(Endpoint));
                NotifyEndpointChanged();
            }
        }

        /// <summary>
        /// The setter discards this task, so exceptions are caught here and passed to the error
        /// handler. The local Endpoint keeps the new value either way.
        /// </summary>
        private async Task SetEndpointOnServerAsync(Endpoint endpoint)
        {
            try
            {
                await _communicator.SetEndpoint(endpoint);
            }
            catch (Exception ex)
            {
                _errorHandler.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Radio-style flags: assigning true selects the endpoint and assigning false does nothing,
        /// so switching is done by setting another flag to true.
        /// </summary>
        public bool IsConfiguredForProductionEndpoint
        {
            get => Endpoint == Endpoint.Production;
            set
            {
                if (value)
                {
                    Endpoint = Endpoint.Production;
                }
            }
        }

        public bool IsConfiguredForDevelopEndpoint
        {
            get => Endpoint == Endpoint.Develop;
            set
            {
                if (value)
                {
                    Endpoint = Endpoint.Develop;
                }
            }
        }

        public bool IsConfiguredForTestEndpoint
        {
            get => Endpoint == Endpoint.Test;
            set
            {
                if (value)
                {
                    Endpoint = Endpoint.Test;
                }
            }
        }

        /// <summary>
        /// Raised together because one change of Endpoint can flip two of these flags at once.
        /// </summary>
        protected void NotifyEndpointChanged()
        {
            OnPropertyChanged(nameof(IsConfiguredForDevelopEndpoint));
            OnPropertyChanged(nameof(IsConfiguredForTestEndpoint));
            OnPropertyChanged(nameof(IsConfiguredForProductionEndpoint));
        }

        
        /// <summary>
        /// Channel and Region raise no notifications themselves; their description strings do.
        /// UpdateChannelAndRegion sets all four together.
        /// </summary>
        public int Channel { get; set; }

        public string ChannelDescription
        {
            get => channelDescription;
            set
            {
                if (channelDescription == value) return;
                channelDescription = value;
                OnPropertyChanged(nameof(ChannelDescription));
            }
        }


        public Regions Region { get; set; }

        public string RegionDescription
        {
            get => regionDesscription;
            set
            {
                if (regionDesscription == value) return;
                regionDesscription = value;
                OnPropertyChanged(nameof(RegionDescription));
            }
        }

        /// <summary>
        /// Filled from the server info in the public constructor, with the Serial and Build keys
        /// removed; the private constructor's empty list stays when the info has none.
        /// </summary>
        public List<ItemDataClass<string, string>> FirmwareProperties { get; set; }



        /// <summary>
        /// Always holds the token of _disconnectionTokenSource, which CancelUpdate cancels.
        /// </summary>
        protected CancellationToken? DisconnectionToken { get; }

        public BridgematePlayViewmodel BridgematePlayViewmodel { get; protected set; }

        /// <summary>
        /// Switches between the current and the previous selection. For Bridgemate2Server and
        /// Bridgemate3Server it returns to the previously selected profile. If there is none, or it
        /// is external while application settings are not used for that server type, it takes the
        /// first visible profile instead. Other server types keep their selection and only update
        /// the remembered previous profile.
        /// </summary>
        protected void UpdateSelectedProfile()
        {
            // Captured before the assignment, because the SelectedProfile setter changes
            // _selectedProfile.
            var previousProfile = _selectedProfile;
            if (ServerType == BridgemateServerType.Bridgemate2Server)
            {
                SelectedProfile = _previouslySelectedProfile is null
                    || (_previouslySelectedProfile.IsExternal && !ApplicationSettings.UseApplicationSettingsForBridgemate2)
                        ? NotDeletedSettingProfiles.FirstOrDefault()
                        : _previouslySelectedProfile;
            }
            else if(ServerType == BridgemateServerType.Bridgemate3Server)
            {
                SelectedProfile = _previouslySelectedProfile is null
                    || (_previouslySelectedProfile.IsExternal && !ApplicationSettings.UseApplicationSettingsForBridgemate3)
                        ? NotDeletedSettingProfiles.FirstOrDefault()
                        : _previouslySelectedProfile;

            }
            // Remembers the profile that was selected on entry, so the next call can switch back
            // to it.
            _previouslySelectedProfile = previousProfile;
        }

        private RangeObservableCollection<SettingsProfileViewmodel> _settingProfiles;

        /// <summary>
        /// Null is replaced by an empty collection, so the profile methods below can enumerate it
        /// without checking for null.
        /// </summary>
        public RangeObservableCollection<SettingsProfileViewmodel> SettingProfiles
        {
            get => _settingProfiles;
            set
            {
                _settingProfiles = value ?? new RangeObservableCollection<SettingsProfileViewmodel>();
                OnPropertyChanged(nameof(SettingProfiles));
                OnPropertyChanged(nameof(NotDeletedSettingProfiles));
            }
        }

        /// <summary>
        /// Shows only non-deleted profiles from the side chosen by UseApplicationSettings:
        /// non-external profiles with application settings, external ones otherwise. The default
        /// profile comes first and the rest follow by name. A new list is built on each read.
        /// </summary>
        public List<SettingsProfileViewmodel> NotDeletedSettingProfiles => SettingProfiles?.Where(s => !s.IsDeleted && s.IsExternal != UseApplicationSettings)
            .OrderByDescending(p => p.IsDefault)
            .ThenBy(p => p.Name)
            .ToList() ?? new List<SettingsProfileViewmodel>();

        private SettingsProfileViewmodel _previouslySelectedProfile;

        private SettingsProfileViewmodel _selectedProfile;

        /// <summary>
        /// When switching between two different profiles whose settings have the same shape, the
        /// setting objects already bound to the view are handed to the new profile with its values
        /// copied in, and the old profile gets clones. Switching to or from null, or to a profile
        /// with a different shape, only replaces the reference.
        /// </summary>
        public SettingsProfileViewmodel SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                var oldProfile = _selectedProfile;

                // Moving between profiles?
                if (oldProfile is not null && !ReferenceEquals(oldProfile, value))
                {
                    var oldSettings = oldProfile.Settings;
                    // An old profile with no settings, or an empty list, has no structure to carry
                    // over, so only the reference changes.
                    if (oldSettings is not null && oldSettings.Count > 0)
                    {
                        var newSettings = value?.Settings;
                        if (newSettings is not null && SettingsStructureMatches(oldSettings, newSettings))
                        {
                            // Carry the observable structure across,
                            // so the grid keeps the connections it built for oldSettings.
                            bool oldChanged = oldProfile.HasChanges;
                            bool newChanged = value.HasChanges;

                            // The clones are taken now, while oldSettings still holds the old
                            // profile's values. After CopyOptionValues they would hold the new
                            // profile's values.
                            var structureClones = oldSettings.Select(section => section.Clone()).ToList();
                            // Writes the new profile's option values and selections into the
                            // objects already in use. This relies on SettingsStructureMatches
                            // having returned true.
                            CopyOptionValues(newSettings, oldSettings);

                            oldProfile.Settings = structureClones; // replaces the list, so the grid rebuilds
                            value.Settings = oldSettings;          // keeps rebinding to the same list

                            oldProfile.HasChanges = oldChanged;    // restoring option values marks both profiles dirty
                            value.HasChanges = newChanged;
                        }
                    }
                }

                _selectedProfile = value;
                OnPropertyChanged(nameof(SelectedProfile));
            }
        }

        /// <summary>
        /// Compares shape only, never values: the same number of settings, and for each setting the
        /// same number of option groups and of options per group, checked recursively through the
        /// dependent groups. For example, two lists of three settings whose groups hold 2 and 5
        /// options match even if every value differs. Null on either side returns false.
        /// </summary>
        private static bool SettingsStructureMatches(IReadOnlyList<SettingViewmodel> a, IReadOnlyList<SettingViewmodel> b)
        {
            if (a is null || b is null || a.Count != b.Count) return false;

            bool GroupsMatch(IReadOnlyList<GroupedOptions> x, IReadOnlyList<GroupedOptions> y)
            {
                if (x.Count != y.Count) return false;
                for (int i = 0; i < x.Count; i++)
                {
                    if (x[i].Options.Count != y[i].Options.Count) return false;
                    if (!GroupsMatch(x[i].DependentOptions, y[i].DependentOptions)) return false;
                }
                return true;
            }

            for (int i = 0; i < a.Count; i++)
            {
                if (!GroupsMatch(a[i].OptionGroups, b[i].OptionGroups)) return false;
            }
            return true;
        }
        
        /// <summary>
        /// Copies by position. It walks the target's counts and indexes the source with the same
        /// positions, so the source must have at least the same shape.
        /// </summary>
        private static void CopyOptionValues(IReadOnlyList<SettingViewmodel> from, IReadOnlyList<SettingViewmodel> to)
        {
            void CopyGroups(IReadOnlyList<GroupedOptions> sourceGroups, IReadOnlyList<GroupedOptions> targetGroups)
            {
                for (int i = 0; i < targetGroups.Count; i++)
                {
                    var source = sourceGroups[i];
                    var target = targetGroups[i];

                    for (int j = 0; j < target.Options.Count; j++)
                        target.Options[j].SettingValue = source.Options[j].SettingValue;

                    // The selection is mapped by index: a source selection at index 2 selects
                    // target option 2. No selection, or one not found in the options, gives -1 and
                    // clears the target's selection.
                    int selectedIndex = source.SelectedOption is null ? -1 : source.Options.IndexOf(source.SelectedOption);
                    target.SelectedOption = selectedIndex >= 0 ? target.Options[selectedIndex] : null;

                    CopyGroups(source.DependentOptions, target.DependentOptions);
                }
            }

            for (int i = 0; i < to.Count; i++)
                CopyGroups(from[i].OptionGroups, to[i].OptionGroups);
        }

        public AsyncCommand ResetNetworkCommand { get; private set; }

        /// <summary>
        /// The base does nothing. Because CanResetNetwork returns false, the command stays disabled
        /// unless a derived class overrides both.
        /// </summary>
        public virtual async Task ResetNetwork()
        {
            
            await Task.CompletedTask;
        }

        protected virtual bool CanResetNetwork()
        {
            return false;
        }

        public AsyncCommand GetRegistrationDataCommand { get; set; }

        protected abstract bool CanGetRegistrationData();

        /// <summary>
        /// Only the RegistrationSucceeded flag of the result decides; other flags may be set as
        /// well. When the server is not registered, Registree holds a localized not-registered text
        /// instead of the returned name.
        /// </summary>
        public async Task GetRegistrationDataAsync()
        {
            var (result, status, registree, _) = await _communicator.GetServerRegistrationStatus();

            IsRegistered = result.HasFlag(DeviceRegistrationResult.RegistrationSucceeded);
            Registree = IsRegistered ? registree : SafeResourceLoader.Instance.GetString("ServerRegistration_Text_NotRegistered");

        }
        public AsyncCommand RefreshServerOptionsCommand { get; set; }
        /// <summary>
        /// The base only re-evaluates whether InitializeCommand can run.
        /// </summary>
        public virtual async Task RefreshServerOptionsAsync()
        {
            this.InitializeCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Selects the default among the visible profiles. Without one it falls back to the first
        /// profile of the whole list, which may be one hidden from NotDeletedSettingProfiles, or to
        /// null when the list is empty.
        /// </summary>
        protected void UpdateProfileBindings()
        {
            this.OnPropertyChanged(nameof(NotDeletedSettingProfiles));
            this.SelectedProfile = this.NotDeletedSettingProfiles.FirstOrDefault(SelectedProfile => SelectedProfile.IsDefault) ??
                                   this.SettingProfiles.FirstOrDefault();
            // The message depends only on UseApplicationSettings.
            this.RefreshSettingsResult = (UseApplicationSettings ? "The application settings" : "The database settings") + " have been refreshed.";
        }

        private string _refreshSettingsResult;

        public string RefreshSettingsResult
        {
            get => _refreshSettingsResult;
            set
            {
                if (value == _refreshSettingsResult) return;
                _refreshSettingsResult = value;
                OnPropertyChanged(nameof(RefreshSettingsResult));
            }
        }

        protected virtual bool CanShowBridgemateOptions()
        {
            return true;
        }

        /// <summary>
        /// Replaces the profile list with the given view models and subscribes to each one's
        /// default, deletion and rename events.
        /// </summary>
        protected void InitializeApplicationBasedBridgemateSettingProfiles(List<SettingsProfileViewmodel> viewmodels)
        {
            SettingProfiles.Clear();
            SettingProfiles.AddRange(viewmodels);
            foreach (SettingsProfileViewmodel profile in SettingProfiles)
            {
                SetEventsForProfile(profile);
            }

            // If none is default yet, make the first one default to avoid the confusion
            if (viewmodels.Count > 0 && !viewmodels.Any(vm => vm.IsDefault))
            {
                var first = viewmodels.First();
                // BlockChangeNotifications is on only for this one assignment and is switched off
                // right after.
                first.BlockChangeNotifications = true;
                first.IsDefault = true;
                first.BlockChangeNotifications = false;
            }
        }

        /// <summary>
        /// Every profile added to SettingProfiles needs this call for default changes and renames
        /// to reach this server. OnProfileDeleted does nothing in the base.
        /// </summary>
        protected void SetEventsForProfile(SettingsProfileViewmodel profile)
        {
            profile.DefaultChanged += OnDefaultProfileChanged;
            profile.DeletedChanged += OnProfileDeleted;
            profile.NameChanged += OnProfileRenamed;
        }

        protected abstract void OnDefaultProfileChanged(object sender, EventArgs e);

        /// <summary>
        /// Returns baseName trimmed if no other live profile uses it, compared case-insensitively.
        /// Otherwise it returns the first free "name (n)", starting at 2: with "Club" and "club
        /// (2)" taken, "Club" gives "Club (3)". Deleted profiles and exclude, the profile being
        /// renamed, do not block a name.
        /// </summary>
        public string GetUniqueProfileName(string baseName, SettingsProfileViewmodel exclude = null)
        {
            // Null or blank input falls back to a localized default name for imported profiles.
            if (baseName.IsNullOrWhiteSpace()) baseName = SafeResourceLoader.Instance.GetString("Servers_Text_ImportedProfileName");
            baseName = baseName.Trim();

            // Build the comparison set from the observable, excluding the item being renamed
            var existingNames = SettingProfiles
                .Where(p => !p.IsDeleted && !ReferenceEquals(p, exclude))
                .Select(p => p.Name)
                .ToHashSet(StringComparer.OrdinalIgnoreCase);

            if (!existingNames.Contains(baseName))
                return baseName;

            int suffix = 2;
            while (true)
            {
                string candidate = $"{baseName} ({suffix})";
                if (!existingNames.Contains(candidate))
                    return candidate;
                suffix++;
            }
        }

        /// <summary>
        /// Pairs with RestoreOrRefreshExternalProfilesAsync: external profiles edited before the
        /// list is rebuilt can be put back instead of fresh copies.
        /// </summary>
        protected List<SettingsProfileViewmodel> CaptureEditedExternalProfiles()
        {
            return this.SettingProfiles
                .Where(p => p.IsExternal && p.HasChanges)
                .ToList();
        }

        /// <summary>
        /// Clears the change flag on every external profile, so a following
        /// CaptureEditedExternalProfiles finds none of them.
        /// </summary>
        public void DiscardExternalProfileTweaks()
        {
            foreach (var p in this.SettingProfiles.Where(p => p.IsExternal))
                p.HasChanges = false;
        }

        /// <summary>
        /// Adds nothing when no event is loaded. If edited profiles were captured, they are
        /// re-added unchanged and no fetch happens; otherwise fresh external profiles are fetched
        /// and added read-only.
        /// </summary>
        protected async Task RestoreOrRefreshExternalProfilesAsync(
            List<SettingsProfileViewmodel> editedExternalProfiles,
            Func<Task<List<SettingsProfileViewmodel>>> fetchFreshExternalProfiles)
        {
            // Important to bypass profiles creation when there is still no event loaded
            if(!this.Parent.HasEventBeenLoaded)
                return;

            if (editedExternalProfiles.Count > 0)
            {
                this.SettingProfiles.AddRange(editedExternalProfiles);
                return;
            }

            var fresh = await fetchFreshExternalProfiles();
            // Freshly fetched external profiles cannot be edited.
            foreach (var p in fresh) p.CanBeEdited = false;
            this.SettingProfiles.AddRange(fresh);
        }
        /// <summary>
        /// As an async void event handler, it runs synchronously inside the event raise up to the
        /// delay and resumes afterwards. The copy is added to the list and saved through the
        /// registry-based Bridgemate2 settings manager. It is then selected and, after the delay,
        /// put into name-editing mode.
        /// </summary>
        protected async void OnCopyAdded(object? sender, SettingsProfileViewmodel.ProfileCopiedEventArgs e)
        {
            SettingsProfileViewmodel copy = e.Copy;
            this.SettingProfiles.Add(copy);
            var manager = RegistryBridgemate2SettingsManager.Instance;
            var creator = new Bridgemate2SettingsViewmodelCreator(SafeResourceLoader.Instance);
            (string name, bool isDefault, BellaLin.Bridgemate3.Infrastructure.Interfaces.Bridgemate2Settings settings) = creator.CreateBridgemate2Settings(copy);
            // The copy is stored through the Bridgemate2 settings manager whatever this server's
            // type.
            manager.SaveSettings((name, isDefault, settings));
            OnPropertyChanged(nameof(NotDeletedSettingProfiles));
            this.SelectedProfile = copy;
            await Task.Delay(10); // Let visual tree update
            e.Copy.NameEditingInProgress = true;
        }

        protected void OnProfileDeleted(object? sender, EventArgs e)
        {
            
        }

        public AsyncCommand SaveBridgemateOptionsCommand { get; set; }
        /// <summary>
        /// The base stores nothing itself: it reports success, notes that the profile was not
        /// pushed, and clears HasChanges on the selected profile. Derived classes can override it.
        /// </summary>
        protected virtual async Task SaveBridgemateOptions()
        {
            try
            {
                await Task.CompletedTask;
                SaveSettingsResult = "Settings saved." + Environment.NewLine +
                                     "Mind: the profile was not pushed to the server.";
                if (this.SelectedProfile is not null)
                    this.SelectedProfile.HasChanges = false;
            }
            catch (Exception ex)
            {
                SaveSettingsResult = "Saving the settings failed with message: '" + ex.Message + "'";
            }
        }

        /// <summary>
        /// Saving is allowed only while application settings, not the database settings, are in
        /// use.
        /// </summary>
        protected bool CanSaveBridgemateOptions()
        {
            return UseApplicationSettings;
        }
     
        private string _saveSettingsResult;

        public string SaveSettingsResult
        {
            get => _saveSettingsResult;
            set
            {
                if (_saveSettingsResult == value) return;
                _saveSettingsResult = value;
                OnPropertyChanged(nameof(SaveSettingsResult));
            }
        }

        /// <summary>
        /// Renames raised by a profile's own NameChanged event go to RenameProfile(string, string),
        /// and its returned text becomes SaveSettingsResult. The base version returns a fixed text.
        /// </summary>
        private void OnProfileRenamed(object sender, SettingsProfileViewmodel.ProfileNameChangedEventArgs args)
        {
            this.SaveSettingsResult = RenameProfile(args.OldName, args.NewName);
        }

        protected virtual string RenameProfile(string oldProfileName, string newProfileName)
        {
            return "Not implemented";
        }

        public AsyncCommand PushSettingsToServerCommand { get; set; }

        protected abstract Task PushSettingsToServer();

        private bool CanPushSettingsToServer()
        {
            // Pushing requires a selected profile.
            return SelectedProfile != null;
        }

        private string _pushSettingsResult;
        public string PushSettingsResult
        {
            get => _pushSettingsResult;
            set
            {
                if (value == _pushSettingsResult) return;
                _pushSettingsResult = value;
                OnPropertyChanged(nameof(PushSettingsResult));
            }
        }

        public AsyncCommand DeleteProfileCommand { get; set; }

        /// <summary>
        /// Marks the selected profile deleted, lets the derived class remove deleted profiles, then
        /// chooses a new selection through UpdateSelectedProfile.
        /// </summary>
        private async Task DeleteProfile()
        {
            await Task.CompletedTask;
            if (SelectedProfile is null) return;

            SelectedProfile.IsDeleted = true;
            RemoveDeletedProfiles();
            // The visible list is refreshed before UpdateSelectedProfile reads it for a fallback
            // selection.
            OnPropertyChanged(nameof(NotDeletedSettingProfiles));
            UpdateSelectedProfile();
        }

        private bool CanDeleteProfile()
        {
            return SelectedProfile is not null && !SelectedProfile.IsDefault;
        }

        private string _deleteProfileResult;

        public string DeleteSettingsResult
        {
            get => _deleteProfileResult;
            set
            {
                if (value == _deleteProfileResult) return;
                _deleteProfileResult = value;
                OnPropertyChanged(nameof(DeleteSettingsResult));
            }
        }

        protected abstract void RemoveDeletedProfiles();

        public UndoableCommand RenameProfileCommand { get; set; }

        /// <summary>
        /// Changes only the name on the selected view model and reports the pending rename. The
        /// message tells the user that saving performs the real rename.
        /// </summary>
        private void RenameProfile(IUndoableCommand command, object newName = null)
        {
            if (!CanRenameProfile(newName)) return;
            if (SelectedProfile is null) return;

            string oldName = SelectedProfile.Name;
            SelectedProfile.Name = newName.ToString();
            this.RenameSettingsResult = $"The profile '{oldName}' will be renamed to '{SelectedProfile.Name}'" + 
                                        Environment.NewLine + "Press 'Save' to rename for real.";
        }

        private bool CanRenameProfile(object? parameter = null)
        {
            return true;
        }

        private string _renameSettingsResult;
        public string RenameSettingsResult
        {
            get => _renameSettingsResult;
            set
            {
                if (value == _renameSettingsResult) return;
                _renameSettingsResult = value;
                OnPropertyChanged(nameof(RenameSettingsResult));
            }
        }

        public AsyncCommand CopyProfileCommand { get; set; }

        private bool CanCopyProfile()
        {
            return SelectedProfile is not null;
        }

        protected abstract Task CopyProfile();

        private string _copySettingsResult;
        public string CopySettingsResult
        {
            get => _copySettingsResult;
            set
            {
                if (value == _copySettingsResult) return;
                _copySettingsResult = value;
                OnPropertyChanged(nameof(CopySettingsResult));
            }
        }

        public AsyncCommand ExportProfileCommand { get; set; }

        private bool CanExportProfile()
        {
            return SelectedProfile is not null;
        }
        protected abstract Task ExportProfile();

        public AsyncCommand ImportProfileCommand { get; set; }

        private bool CanImportProfile()
        {
            return SelectedProfile is not null;
        }

        protected abstract Task ImportProfile();


        private string _importResult;
        public string ImportResult
        {
            get => _importResult;
            set
            {
                if (value == _importResult) return;
                _importResult = value;
                OnPropertyChanged(nameof(ImportResult));
            }
        }

        /// <summary>
        /// Exceptions from polling go to the error handler and an empty list is returned, so a
        /// polling caller sees no new items instead of an exception.
        /// </summary>
        public async Task<List<EventQueueItem>> GetNewServerDataAsync()
        {
            try
            {
                return await _communicator.PollNewEventDataAsync();
            }
            catch (Exception ex)
            {
                _errorHandler.HandleError(this, ex);
                return new List<EventQueueItem>();
            }
        }


        public AsyncCommand ResetAndRebootCommand { get; set; }

        public AsyncCommand SoftResetServerCommand { get; set; }
        public AsyncCommand FullyCleanupServerCommand { get; set; }

        public AsyncCommand<bool> RebootServerCommand { get; set; }



        /// <summary>
        /// The bool parameter is ignored; rebooting is allowed only while the parent is not
        /// monitoring.
        /// </summary>
        private bool CanReboot(bool parameter)
        {
            return !Parent.IsMonitoring;
        }

        /// <summary>
        /// Soft reset first, then a reboot without MTP, then a log entry. Each step is awaited, so
        /// an exception in the reset skips the reboot and the log entry.
        /// </summary>
        public virtual async Task ResetAndRebootAsync()
        {
            await SoftResetAsync();
            await RebootAsync(false);
            Parent.AddToLog($"Reset and reboot (wiping server data) {ServerType}.");
        }

        /// <summary>
        /// Pausing and setting the status to Unknown before the call make IsInitialized false and
        /// ConnectionStatus Off, unless an error is flagged, while the server restarts. A later
        /// CheckSynchronizationAsync sets the status again.
        /// </summary>
        public virtual async Task RebootAsync(bool enableMTP)
        {
            this.IsPaused = true;
            this.SyncStatus = ServerSyncStatus.Unknown;
            await _communicator.RebootServerAsync(enableMTP, PermanentMtpState);
        }

        /// <summary>
        /// After the server-side reset, ResetServerContent clears the cached event data and reloads
        /// the content panel that is showing, if any.
        /// </summary>
        public virtual async Task SoftResetAsync()
        {
            this.IsPaused = true;
            this.SyncStatus = ServerSyncStatus.Unknown;
            await _communicator.SoftResetAsync(0b00);
            ResetServerContent();
        }

        /// <summary>
        /// The base has nothing to clean up and completes immediately.
        /// </summary>
        public virtual Task FullyCleanupAsync()
        {
            return Task.CompletedTask;
        }

        private bool CanSoftReset()
        {
            return !Parent.IsMonitoring;
        }





        /// <summary>
        /// The returned status goes through the SyncStatus setter, which updates IsInitialized,
        /// ConnectionStatus and the other-servers command.
        /// </summary>
        public async Task CheckSynchronizationAsync(SessionListModel withEvents)
        {
            this.SyncStatus = await _communicator.CheckInitialization(withEvents);
        }

        

        public AsyncCommand InitializeCommand { get; set; }
        /// <summary>
        /// Runs the supplied reinitialize delegate for this server type, then reloads any content
        /// panel that is showing.
        /// </summary>
        public virtual async Task Initialize()
        {
            await _reinitialize(ServerType);
            ResetServerContent();
        }
  
        /// <summary>
        /// Also records the disabled reason: empty with an event loaded, a localized hint
        /// otherwise. The null check covers calls made before InitializeCommand is assigned.
        /// </summary>
        protected virtual bool CanInitialize()
        {
            if (InitializeCommand is not null)
            {
                InitializeCommand.DisabledReason = this.Parent.HasEventBeenLoaded ? "" : SafeResourceLoader.Instance.GetString("Servers_Reason_InitializeNeedsEvent");
            }
            return this.Parent.HasEventBeenLoaded;
        }

        public AsyncCommand CheckForServerUpdateCommand { get; set; }

        private bool CanCheckForServerUpdate()
        {
            return CanUpdate();
        }


        protected abstract Task CheckForServerUpdate();

        public AsyncCommand UpdateServerCommand { get; set; }

        protected abstract Task UpdateServer();

        /// <summary>
        /// Allowed only with a Wi-Fi access point connected, no monitoring and no event loaded. A
        /// missing WifiConnectionsViewmodel counts as not connected. Each call also refreshes the
        /// disabled reason on both update commands.
        /// </summary>
        public bool CanUpdate()
        {
            bool retval = !this.Parent.WifiConnectionsViewmodel?.ConnectedAccesspointName.IsNullOrWhiteSpace() ?? false;
            retval &= !this.Parent.IsMonitoring;
            retval &= !this.Parent.HasEventBeenLoaded;
            UpdateUnavailabilityReason();
            return retval;
        }

        /// <summary>
        /// Reports the first failing condition in the order Wi-Fi, monitoring, loaded event. For
        /// example, with no Wi-Fi and monitoring on, only the Wi-Fi reason is shown. The reason is
        /// empty when updating is possible.
        /// </summary>
        private void UpdateUnavailabilityReason()
        {
            string reason = this.Parent.WifiConnectionsViewmodel?.ConnectedAccesspointName.IsNullOrWhiteSpace() ?? true
                ? SafeResourceLoader.Instance.GetString("Servers_Reason_UpdateNeedsWifi")
                : this.Parent.IsMonitoring
                    ? SafeResourceLoader.Instance.GetString("Servers_Reason_UpdateNeedsNoMonitoring")
                    : this.Parent.HasEventBeenLoaded
                        ? SafeResourceLoader.Instance.GetString("Servers_Reason_UpdateNeedsNoEvent")
                        : "";

            if (this.CheckForServerUpdateCommand is not null)
            {
                this.CheckForServerUpdateCommand.DisabledReason = reason;
            }

            if (this.UpdateServerCommand is not null)
            {
                this.UpdateServerCommand.DisabledReason = reason;
            }
        }

        /// <summary>
        /// Refreshes every command created through CommandManager, plus those of the Bridgemate2
        /// update view model when it exists.
        /// </summary>
        public void RaiseCommandsCanExecuteChanged()
        {
            CommandManager.RaiseCanExecuteChanged();
            this.Bridgemate2UpdateViewmodel?.RaiseCommandsCanExecuteChanged();
        }

        private bool _hasServerUpdate;

        /// <summary>
        /// Setting false always calls ResetBridgemate3ServerUpdatedFlag on the parent, before and
        /// regardless of the equality check.
        /// </summary>
        public bool HasServerUpdate
        {
            get => _hasServerUpdate;
            set
            {
                if (!value)
                {
                    Parent.ResetBridgemate3ServerUpdatedFlag();
                }
                if (value == _hasServerUpdate) return;
                
                _hasServerUpdate = value;
                OnPropertyChanged(nameof(HasServerUpdate));
            }
        }



        public AsyncCommand RefreshServerContentCommand { get; set; }
        /// <summary>
        /// If a content panel is showing, ResetServerContent toggles it and that setter starts the
        /// fetch, so the awaited call here finds the guard set and returns at once. With no panel
        /// showing, the awaited call does the fetch.
        /// </summary>
        private async Task ForeceResetServerContent()
        {
            ResetServerContent();
            await RefreshServerContentAsync();
        }

        /// <summary>
        /// The guard is set before the first await, so overlapping calls return immediately. It is
        /// cleared again only when the server reports failure; after an exception it stays set and
        /// the error is only logged, so another fetch needs ResetServerContent first. The main UI
        /// text is reset in every case.
        /// </summary>
        private async Task RefreshServerContentAsync()
        {
            try
            {
                if (this.ServerContentWasRefreshed) return;

                this.ServerContentWasRefreshed = true;
                this.Parent.DoShowMainUIText(SafeResourceLoader.Instance.GetString("Servers_Status_Retrieving"),
                    InfoLevel.HelpfulTip);
                var (result, sessions, rankingGroups) = await _communicator.GetFullEventAsync();
                if (result != ResultCode.OperationSucceeded)
                {
                    this.ServerContentWasRefreshed = false;
                    return;
                }
                var data = new ModelBasedEventData
                {
                    Sessions = sessions,
                    ScoringGroups = rankingGroups
                };

                // The score reader is built from the same fetch and shared with every session.
                // AddBoardResultsToServerContentView updates it later.
                _scoreReader = new(data.GetBoardResults().ToList(), rankingGroups.ToList()); 
                // Each session gets ForeceResetServerContent as its refresh callback, this server
                // type's capability flags and the delegated notifier.
                this.Sessions = data.Sessions.Select(e => new ObservableSession(
                    e, 
                    this.ServerType.ToSource(),
                    new ScoringGroupListModel(rankingGroups), 
                    this.Parent,
                    this.ForeceResetServerContent,
                    this.SupportsPairNames,
                    this.DebugLogger, 
                    this.ErrorLogger,
                    this.DebugLogger,
                    this._scoreReader,
                    this._communicator,
                    this.SupportsDownloadOfData,
                    this.SupportsDeletionOfTables,
                    this.SupportsLoggingOffOfTables,
                    this.SupportsResets,
                    this.SupportsClosingOfRounds,
                    false
                    ) {Notifier = _delegatedNotifier}).ToRangeObservableCollection();

            }
            catch (Exception exc)
            {
                this.CompositeErrorLogger.Error(exc);
            }
            finally
            {
                this.Parent.ResetMainUIText(); 
            }

        }

        private BellaLin.Bridgemate3.Infrastructure.MemoryScoreReader _scoreReader;

        private PlayerExportViewmodel _playerExportViewmodel;
        public PlayerExportViewmodel PlayerExportViewmodel
        {
            get => _playerExportViewmodel;
            set
            {
                _playerExportViewmodel = value; 
                OnPropertyChanged(nameof(PlayerExportViewmodel));
            }
        }

        public AsyncCommand ExportSelectedPlayersCommand { get; set; }

        /// <summary>
        /// Builds a new export view model over a snapshot of the selected players, with the folder
        /// and mode read and written through ApplicationSettings, and shows the export panel.
        /// </summary>
        private async Task ExportSelectedPlayers()
        {
            try
            {
                await Task.CompletedTask;
                var model = new PlayerExportViewmodel(
                   () => this.ApplicationSettings.PlayerExportFolder,
                   (value) => this.ApplicationSettings.PlayerExportFolder = value,
                    Parent.PickFolder, 
                    Parent.PickSaveFile, 
                    () => this.ApplicationSettings.PlayerExportMode,
                    (value) => this.ApplicationSettings.PlayerExportMode = value,
                    this.SelectedPlayersAsModels.ToList(),
                    this.Notifier, 
                    this.DebugLogger,
                    this.ErrorLogger
                );
                model.PlayerExportFinished += Viewmodel_PlayerExportFinished;

                if (this.PlayerExportViewmodel is not null)
                {
                    // The finish handler is moved from the old view model to the new one, so only
                    // the current export reports back.
                    this.PlayerExportViewmodel.PlayerExportFinished -= Viewmodel_PlayerExportFinished;
                }
                this.PlayerExportViewmodel = model;
                this.ShowPlayerExportControl = true; 
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
            }
        }

        /// <summary>
        /// When an export finishes, the player list panel is shown again.
        /// </summary>
        private void Viewmodel_PlayerExportFinished(object sender, EventArgs e)
        {
            this.DoShowPlayerData = true; 
        }

        private bool CanExportSelectedPlayers()
        {
            return SelectedPlayers.Any();
        }

        /// <summary>
        /// Lists the parent's active server types other than Bridgemate3Server, each prefixed with
        /// a space. With none left, it yields a single entry holding the localized None text.
        /// </summary>
        public IEnumerable<string> ActiveServers =>
            ((Parent.ActiveServerTypes().Where(ast => ast != BridgemateServerType.Bridgemate3Server))
                .Select(ast => " " + BellaLin.Bridgemate3.Infrastructure.EnumDescriptors.ServerTypeDescriptor.Instance.GetDescription(ast)))
            .DefaultIfEmpty(" " + SafeResourceLoader.Instance.GetString("Common_None"));

        public List<PlayerModel> UpdatedPlayers => _updatedPlayers.Values.ToList();

        /// <summary>
        /// Keyed by PlayerNumberId, so updating the same player twice keeps only the latest model.
        /// It is cleared once the players reach the other servers or all players are deleted.
        /// </summary>
        private readonly Dictionary<string, PlayerModel> _updatedPlayers = new();

        private RangeObservableCollection<ObservablePlayer> _players;

        public RangeObservableCollection<ObservablePlayer> PlayerData
        {
            get => _players;
            set
            {
                _players = value;
                OnPropertyChanged(nameof(PlayerData));
                OnPropertyChanged(nameof(NumberOfPlayers));
            }
        }

        public ObservableCollection<object> SelectedPlayers { get; } 
        public IEnumerable<PlayerModel> SelectedPlayersAsModels =>
            SelectedPlayers.Cast<ObservablePlayer>().Select(op => op.Model);

        public bool ArePlayersSelected => SelectedPlayers.Any();
        public int NumberOfSelectedPlayers => SelectedPlayers?.Count ?? 0;

        /// <summary>
        /// Clear raises a Reset change, which the selection handler answers by recomputing every
        /// player's IsSelected flag before the new items are added.
        /// </summary>
        public void SelectAllPlayers()
        {
            SelectedPlayers.Clear();
            SelectedPlayers.AddRange(this.PlayerData ?? new RangeObservableCollection<ObservablePlayer>());
        }

        public void ClearPlayerSelection()
        {
            SelectedPlayers.Clear();   
        }

        /// <summary>
        /// A Reset carries no old items, so the flags are recomputed from the whole player list.
        /// Other actions flip only the removed and added players, and entries that are not
        /// ObservablePlayer are ignored.
        /// </summary>
        private void MirrorPlayerSelection(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var p in PlayerData ?? new RangeObservableCollection<ObservablePlayer>())
                    p.IsSelected = SelectedPlayers.Contains(p);
                return;
            }

            foreach (var p in e.OldItems?.OfType<ObservablePlayer>() ?? [])
                p.IsSelected = false;

            foreach (var p in e.NewItems?.OfType<ObservablePlayer>() ?? [])
                p.IsSelected = true;
        }

        private void ClearUpdatedPlayers()
        {
            _updatedPlayers.Clear();
            OnPropertyChanged(nameof(UpdatedPlayers));
        }

        public ObservablePlayer SelectedPlayer { get; set; }

        public int NumberOfPlayers => this.PlayerData.Count;

        private List<ParticipationModel> _participations;

        public List<ParticipationModel> Participations
        {
            get => _participations;
            set
            {
                _participations = value;
                OnPropertyChanged(nameof(Participations));
            }
        }

        public AsyncCommand ShowPlayerDataCommand { get; set; }

        /// <summary>
        /// Server access is taken first and released in the finally block. When access is refused,
        /// the method returns before the try, so nothing is released.
        /// </summary>
        protected virtual async Task ShowPlayerData()
        {
            bool haveAccess = await Parent.GetServerAccessAsync(caller: nameof(ShowPlayerData)); 
            if (!haveAccess)
            {
                await Parent.DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Servers_Status_NoAccess"), InfoLevel.HelpfulTip);
                Parent.ResetMainUIText(2000); 
                return;
            }
            try
            {
                int numberOfPLayers = await _communicator.GetTotalNumberOfPlayersAsync();
                // Above 10500 players the user is asked to confirm, and the Secondary answer
                // cancels; that return still runs the finally block and releases access.
                if (numberOfPLayers > 10500)
                {
                    var choice = await this.Notifier.Ask(string.Format(SafeResourceLoader.Instance.GetString("Servers_Text_LargeImport"), numberOfPLayers),
                        SafeResourceLoader.Instance.GetString("Servers_Title_LargeImport"));
                    if (choice == ContentDialogResult.Secondary)
                    {
                        return; 
                    }
                }


                int pageSize = 1000;
                await Parent.DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Servers_Status_RetrievingFromServer"), InfoLevel.HelpfulTip);
                List<PlayerModel> playerData = new List<PlayerModel>();
                // Pages of 1000 are requested, with the page count computed as count / 1000 + 1.
                // For example, 2500 players give pages 0, 1 and 2, and 0 players still give one
                // page.
                int numberOfPages = (numberOfPLayers / pageSize) + 1;
                for (int pageNumber = 0; pageNumber < numberOfPages; pageNumber++)
                {
                    var sw = Stopwatch.StartNew();
                    await Parent.DoShowMainUITextAsync(string.Format(SafeResourceLoader.Instance.GetString("Servers_Status_RetrievingPage"), 
                        pageNumber + 1, numberOfPages, pageNumber * pageSize + 1, 
                        (pageNumber + 1) * pageSize, numberOfPLayers),
                        InfoLevel.HelpfulTip);
                    var data = await _communicator.GetPlayersAsync(pageNumber, pageSize);
                    sw.Stop();
                    playerData.AddRange(data);
                }
                // The combined pages are sorted by last name and wrapped as observable players,
                // replacing the previous list.
                this.PlayerData = new RangeObservableCollection<ObservablePlayer>(playerData
                    .OrderBy(data => data.LastName)
                    .Select(data => new ObservablePlayer(data)));
                this.DoShowPlayerData = true;

            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                await Parent.DoShowMainUITextAsync(exception.Message, InfoLevel.HelpfulTip);
            }
            finally
            {
                Parent.ResetMainUIText();
                Parent.ReleaseServerAccess(nameof(ShowPlayerData));
            }
        }

        private bool CanShowPlayerData()
        {
            return true;
        }

        public AsyncCommand ShowParticipationsCommand { get; set; }

        protected virtual async Task ShowParticipations()
        {
            this.Participations = await _communicator.GetParticipationsAsync("A");
        }

        public AsyncCommand DeleteAllPlayersCommand { get; set; }

        /// <summary>
        /// After the server-side deletion, the local updated-player list and the single selection
        /// are cleared, and the list is reloaded from the server through ShowPlayerData.
        /// </summary>
        private async Task DeleteAllPlayers()
        {
            try
            {
                await _communicator.DeleteAllPlayersAsync();
                ClearUpdatedPlayers();
                SelectedPlayer = null;
                await ShowPlayerData();
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                await Parent.DoShowMainUITextAsync(exception.Message, InfoLevel.HelpfulTip);
            }
        }

        private bool CanDeletePlayers()
        {
            return !Parent.IsMonitoring;
        }


        public AsyncCommand DeleteSelectedPlayersCommand { get; set; }

        /// <summary>
        /// Works on a snapshot of the selection. Each player is deleted separately and removed
        /// locally only when the server reports success, so failed ones stay listed without a
        /// message.
        /// </summary>
        private async Task DeleteSelectedPlayers()
        {
            try
            {
                var players = SelectedPlayers.Cast<ObservablePlayer>().ToList();
                if (players.Any())
                {
                    foreach (var player in players)
                    {
                        (_, ResultCode result, _) = await _communicator.DeletePlayerAsync(player.Model.PlayerNumberId);
                        switch (result)
                        {
                            case ResultCode.OperationSucceeded
                                :
                                this._updatedPlayers.SafeRemove(player.Model.PlayerNumberId);
                                this.PlayerData.Remove(player);
                                break;
                            default:
                                break;
                        }
                    }

                    // Raised once after the loop instead of once per deleted player.
                    OnPropertyChanged(nameof(UpdatedPlayers));
                    OnPropertyChanged(nameof(NumberOfPlayers));
                }
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                await Parent.DoShowMainUITextAsync(exception.Message, InfoLevel.HelpfulTip);
            }
        }

        private bool CanDeleteSelectedPlayers()
        {
            return ArePlayersSelected && !Parent.IsMonitoring;
        }


        private List<PlayerModel> ImportedPlayers { get; set; }

        public AsyncCommand UploadPlayersCommand { get; set; }

        /// <summary>
        /// The chosen file is processed by the parent. On success its players are uploaded in
        /// chunks of 600, so 1500 players go as 600, 600 and 300. IsUploading is cleared in every
        /// case.
        /// </summary>
        private async Task UploadPlayers()
        {
            try
            {
                await Parent.DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Servers_Status_SelectPlayerFile"), InfoLevel.HelpfulTip);
                string? filename = await Parent.SelectExternalPlayerDataFile();
                // Cancelling the file choice, or naming a file that does not exist, ends here with
                // the status text cleared.
                if (filename.IsNullOrEmpty() || !File.Exists(filename))
                {
                    Parent.ResetMainUIText();
                    return;
                }
                var (code, players) = await Parent.ProcessExternalPlayerDataFile(filename);
                if (code != ResultCode.OperationSucceeded)
                {
                    return;
                }

                this.ImportedPlayers = players; 
                if (!this.ImportedPlayers.Any())
                {
                    return;
                }

                Parent.TotalNumberOfExternalPlayers = this.ImportedPlayers.Count;
                Parent.NumberOfUploadedExternalPlayers = 0;
                Parent.IsUploading = true;
                foreach (var chunk in this.ImportedPlayers.Chunk(600))
                {
                    await Parent.DoShowMainUITextAsync(string.Format(SafeResourceLoader.Instance.GetString("Servers_Status_Uploaded"), 
                        Parent.NumberOfUploadedExternalPlayers,
                        Parent.TotalNumberOfExternalPlayers), 
                        InfoLevel.HelpfulTip);
                    (_, ResultCode result, string message) = await _communicator.UploadPlayersAsync(new PlayerListModel(chunk));
                    switch (result)
                    {
                        case ResultCode.OperationSucceeded:
                            break;
                        default:
                            await Parent.DoShowMainUITextAsync(message, InfoLevel.HelpfulTip);
                            break;
                    }

                    // A failed chunk shows the server message, but the loop goes on and the chunk
                    // still counts toward the uploaded total.
                    Parent.NumberOfUploadedExternalPlayers += chunk.Count();
                }
                Parent.DoShowMainUIText(string.Format(SafeResourceLoader.Instance.GetString("Servers_Status_UploadFinished"), 
                    Parent.NumberOfUploadedExternalPlayers), InfoLevel.HelpfulTip, true);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                await Parent.DoShowMainUITextAsync(exception.Message, InfoLevel.HelpfulTip);
            }
            finally
            {
                Parent.IsUploading = false;
            }
        }

        private bool CanUploadPlayers()
        {
            return !Parent.IsMonitoring;
        }



        public AsyncCommand UpdatePlayersInOtherServersCommand { get; set; }

        /// <summary>
        /// On success the updated-player list is emptied. On failure it is kept and the user is
        /// told, so a retry sends the same players.
        /// </summary>
        private async Task UpdatePlayersToOtherServers()
        {
            (ResultCode result, string message) = await Parent.UploadPlayerDataToOtherServers(this.UpdatedPlayers);
            if (result == ResultCode.OperationSucceeded)
            {
                ClearUpdatedPlayers();
            }
            else
            {
                await Notifier.Notify($"{message}" + Environment.NewLine +
                                      "The updated players have been kept, so you can try again.", 
                                      "Players not updated everywhere");
            }
        }

        /// <summary>
        /// Needs at least one locally updated player, at least one active server on the parent and
        /// a loaded event.
        /// </summary>
        private bool CanUpdatePlayersInOtherServers()
        {
            return UpdatedPlayers.Any() && Parent.ActiveServers().Count() > 0 && Parent.HasEventBeenLoaded;
        }

        public bool CanUpdateInOtherServers => CanUpdatePlayersInOtherServers();

        /// <summary>
        /// A null argument or no selected player returns OperationFailed without contacting the
        /// server. An exception is logged and shown, and yields UnexpectedError with its message.
        /// </summary>
        public async Task<(ResultCode, string Message)> UpdatePlayerAsync(PlayerModel playerModel)
        {
            if (playerModel == null)
            {
                return (ResultCode.OperationFailed, "No player was selected to update");
            }
            try
            {
                if (SelectedPlayer is null)
                {
                    return (ResultCode.OperationFailed, "No player was selected to update.");
                }

                var (_, result, message) = await _communicator.UploadPlayersAsync(new PlayerListModel(new[] { this.SelectedPlayer.Model }));
                switch (result)
                {
                    case ResultCode.OperationSucceeded:
                        // On success the player is recorded under its PlayerNumberId for later
                        // distribution to the other servers, which may enable
                        // UpdatePlayersInOtherServersCommand.
                        _updatedPlayers.AddOrEdit(playerModel.PlayerNumberId, playerModel);
                        OnPropertyChanged(nameof(UpdatedPlayers));
                        OnPropertyChanged(nameof(CanUpdateInOtherServers));
                        break;
                    default:
                        break;
                }
                return (result, message);

            }
            catch (Exception ex)
            {
                CompositeErrorLogger?.Error(ex);
                await Parent.DoShowMainUITextAsync(ex.Message, InfoLevel.HelpfulTip);
                return (ResultCode.UnexpectedError, ex.Message); 
            }
        }

        /// <summary>
        /// Unless skipHasChanges is set, every property change re-evaluates all commands created
        /// through CommandManager. That is how can-execute states follow setters that do not
        /// refresh a command themselves.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null, bool skipHasChanges= false)
        {
            // Raise event
            base.OnPropertyChanged(propertyName, skipHasChanges);
            // Exit method if changes to notify do not matter:
            if (skipHasChanges) return;

            this.CommandManager.RaiseCanExecuteChanged();
        }


        /// <summary>
        /// A failed read stores Endpoint.Unknown. Assigning through the property also sends the
        /// value back to the server in the background whenever it differs from the stored one.
        /// </summary>
        public async Task<Endpoint> GetEndpoint()
        {
            var (_, result, endpoint) = await _communicator.GetEndpoint();
            Endpoint = result == ResultCode.OperationSucceeded ? endpoint : Endpoint.Unknown;
            return Endpoint;
        }

        public void IncrementNumberOfCommunicationErrors()
        {
            _numberOfCommunicationErrors++;
        }

        public void ResetNumberOfCommunicationErrors()
        {
            _numberOfCommunicationErrors = 0;
        }


        /// <summary>
        /// Strictly greater than: with the threshold at 10, ten errors return false and eleven
        /// return true.
        /// </summary>
        public virtual bool HasTooManyCommunicationErrors()
        {
            return _numberOfCommunicationErrors > CommunicationErrorThreshold;
        }

        public virtual bool MustBeInitializedToMonitor => true;

        /// <summary>
        /// Cancels DisconnectionToken. The source is never recreated, so the cancellation lasts for
        /// the life of this instance.
        /// </summary>
        public void CancelUpdate()
        {
            _disconnectionTokenSource.Cancel();
        }

        /// <summary>
        /// The local channel and region change only when the server reports success. The server's
        /// message is returned either way.
        /// </summary>
        public async Task<(ResultCode, string?)> SetRegionChannelAsync(Regions region, int channel)
        {
            (_, ResultCode code, string? message) = await _communicator.SetRegionChannelAsync(region, channel);
            if (code == ResultCode.OperationSucceeded)
            {
                UpdateChannelAndRegion(region, channel);
            }
            return (code, message);
        }

        /// <summary>
        /// The channel description is the number as text, and the region description comes from
        /// RegionDescriptor.
        /// </summary>
        private void UpdateChannelAndRegion(Regions region, int channel)
        {
            this.Channel = channel;
            this.ChannelDescription = Channel.ToString();
            this.Region = region;
            this.RegionDescription = BellaLin.BCS.Net.Application.Com.EnumDescriptors.RegionDescriptor
                .Instance()
                .GetDescription(region);
        }

        /// <summary>
        /// On a connection error the previous channel and region are kept, but the info is still
        /// returned for the caller to inspect.
        /// </summary>
        public async Task<ServerInfo> RefreshServerInfoAsync()
        {
            var serverInfo = await _communicator.GetServerInfoAsync();
            if (!serverInfo.ConnectionError)
            {
                UpdateChannelAndRegion(serverInfo.Region, serverInfo.Channel);
            }
            return serverInfo;
        }

        /// <summary>
        /// Toggles the first content panel that is showing, checking hand records, board results,
        /// table results and participant results in that order. Turning it on again calls
        /// RefreshServerContentAsync, which now fetches because the guard was cleared. With no
        /// content panel showing, only the guard is cleared.
        /// </summary>
        public void ResetServerContent()
        {
            this.ServerContentWasRefreshed = false;
            if (ShowHandrecords)
            {
                ShowHandrecords = false;
                ShowHandrecords = true;
            }
            else if (ShowResultsPerBoard)
            {
                ShowResultsPerBoard = false;
                ShowResultsPerBoard = true;
            }
            else if (ShowResultsPerTable)
            {
                ShowResultsPerTable = false;
                ShowResultsPerTable = true;
            }
            else if (ShowResultsPerParticipant)
            {
                ShowResultsPerParticipant = false;
                ShowResultsPerParticipant = true;
            }
        }

        /// <summary>
        /// Only Bridgemate2Server and Bridgemate3Server take part. For each board, the result is
        /// fetched and then passed to the score reader and to every session and scoring group
        /// containing its section letter.
        /// </summary>
        public virtual async Task AddBoardResultsToServerContentView(IEnumerable<(string SectionLetters,int ScoringState, int Round,int BoardNumber)> boardData)
        {
            if (this.ServerType != BridgemateServerType.Bridgemate2Server && this.ServerType != BridgemateServerType.Bridgemate3Server)
            {
                return;
            }

            try
            {
                foreach (var data in boardData)
                {
                    List<TwinnedBoardResult> matching_boardresults =
                        await _communicator.GetBoardResultsAsync(data.SectionLetters, data.ScoringState, data.Round, data.BoardNumber);

                    // At most one match is expected. More than one makes SingleOrDefault throw,
                    // which the outer catch logs, and the remaining boards are skipped.
                    var TwinnedBoardResult = matching_boardresults.SingleOrDefault();

                    var boardResult = TwinnedBoardResult?.NorthSouthResult;

                    if (boardResult is null)
                    {
                        // A missing twinned result, or one without a north-south side, is logged
                        // and replaced by a placeholder built from the tuple's fields, so the
                        // views still receive an entry for that board.
                        CompositeErrorLogger.Warn($"No boardresult found in {ServerType} on table {data.SectionLetters}{data.ScoringState} " +
                                                  $"for board {data.BoardNumber} in round {data.Round}");
                        boardResult = new BellaLin.Bridgemate3.Infrastructure.Models.BoardResultModel(
                            DateTime.Now.Ticks,
                            0,
                            data.SectionLetters,
                            data.ScoringState,
                            data.Round,
                            data.BoardNumber,
                            B3I_ScoringSide.NorthSouth,
                            this.ServerType.ToSource());

                        TwinnedBoardResult = TwinnedBoardResult.Create(boardResult);
                    }


                    this._scoreReader?.UpdateResults(new[] {TwinnedBoardResult });


                    // Sessions and scoring groups are matched by section letter, so every one
                    // containing the board's section is updated.
                    foreach (var session in this.Sessions)
                    {
                        if (session.Sections.Any(s => s.Letter == boardResult.SectionLetterId))
                        {
                            session
                                .UpdateBoardResultsAndRankings(new[] { TwinnedBoardResult }, new ParticipantListModel(), null, null);
                        }
                    }

                    foreach (var scoringgroup in this.ScoringGroups)
                    {
                        if (scoringgroup.Sections.Any(s => s.Letter == boardResult.SectionLetterId))
                        {
                            scoringgroup.UpdateBoardResult(TwinnedBoardResult);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
            }
        }

        /// <summary>
        /// In every session, each section with the given letter selects the listed tables and
        /// deletes them, one section after another.
        /// </summary>
        public virtual async Task DeleteTablesAsync(string sectionLetters, IEnumerable<int> tableNumbers)
        {
            var matchingSections = this.Sessions.SelectMany(ses => ses.Sections, (ses, section) => new { ses, section })
                .Where(a => a.section.Letter == sectionLetters).Select(a => a.section);

            foreach (var section in matchingSections) 
            {
                section.SelectTables(tableNumbers);
                await section.DeleteTablesAsync();
            }
        }

        /// <summary>
        /// Tables are handled one at a time, and all are attempted even after a failure. Any
        /// failure makes the overall result OperationFailed; an empty sequence returns
        /// OperationSucceeded.
        /// </summary>
        public virtual async Task<ResultCode> SetBridgemateToOffline(IEnumerable<(string? sectionLetters, int tableNumber)> tables)
        {
            var resultCodes = new List<ResultCode>(); 
            foreach (var pair in tables)
            {
                resultCodes.Add(await _communicator.SetBridgemateToOffline(pair.sectionLetters, pair.tableNumber));
            }

            return resultCodes.Any(code => code != ResultCode.OperationSucceeded)
                ? ResultCode.OperationFailed
                : ResultCode.OperationSucceeded;
        }

        /// <summary>
        /// Same pattern as SetBridgemateToOffline: every table is attempted in order, and a single
        /// failure makes the result OperationFailed.
        /// </summary>
        public virtual async Task<ResultCode> ResetBridgemateConnectionMode(IEnumerable<(string? sectionLetters, int tableNumber)> tableLables)
        {
            var resultCodes = new List<ResultCode>();
            foreach (var pair in tableLables)
            {
                resultCodes.Add(await _communicator.ResetBridgemateConnectionMode(pair.sectionLetters, pair.tableNumber));
            }

            return resultCodes.Any(code => code != ResultCode.OperationSucceeded)
                ? ResultCode.OperationFailed
                : ResultCode.OperationSucceeded;
        }

        /// <summary>
        /// The base does not handle timers: these methods report OperationSkipped, an empty list or
        /// null. Derived classes can override them.
        /// </summary>
        public virtual async Task<ResultCode> ResetTimers(IEnumerable<string> sectionLetters, byte timerDuration, byte timerWarning, byte timerBreak)
        {
            await Task.CompletedTask;
            return ResultCode.OperationSkipped;
        }

        public virtual async Task<ResultCode> ResumeTimers(int currentRound, int remainingTime, bool isInBreak, IEnumerable<string> sectionLetters = null)
        {
            await Task.CompletedTask;
            return ResultCode.OperationSkipped;
        }

        public virtual async Task<ResultCode> PauseTimers(int currentRound, int remainingTime, bool isInBreak, IEnumerable<string> sectionLetters = null)
        {
            await Task.CompletedTask;
            return ResultCode.OperationSkipped;
        }

       
        public virtual async Task<TimerStateListModel> GetTimerStatuses(IEnumerable<string> sectionLetters = null)
        {
            await Task.CompletedTask;
            return new TimerStateListModel();
        }



        /// <summary>
        /// Null means the base has no timer settings to report for any section.
        /// </summary>
        public virtual async Task<(byte timerDuration, byte timerWarning, byte timerBreak)?> GetBridgeTimerSettings(string sectionLetter)
        {
            await Task.CompletedTask;
            return null;
        }

        public virtual async Task<ResultCode> AdjustTimers(int currentRound, int remainingTime, bool isInBreak, IEnumerable<string> sectionLetters = null)
        {
            await Task.CompletedTask;
            return ResultCode.OperationSkipped;
        }

        /// <summary>
        /// The base closes nothing and returns an empty list of result codes.
        /// </summary>
        public virtual async Task<List<ResultCode>> CloseUpToRound(IEnumerable<string> sectionLetters, int roundNumber)
        {
            await Task.CompletedTask;
            return new List<ResultCode>();
        }
    }

}
