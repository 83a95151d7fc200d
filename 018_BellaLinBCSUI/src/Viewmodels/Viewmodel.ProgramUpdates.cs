using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Models;
using BellaLin.Bridge;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.DataConnector;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Net.Pagers;
using BellaLin.BCS.Net.WinUI;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.BCS.AppInfo;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BM3Infrastructure.Enums;
using BellaLin.Framework.WinUI.Helpers;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// User interface viewmodel
    /// </summary>
    public partial class Viewmodel
    {
        #region Force new exe

        /// <summary>
        /// The server is removed from the UI list and its properties are notified before its
        /// communicator is removed. If the first step throws, the communicator stays registered and
        /// false is returned.
        /// </summary>
        private bool RemoveServer(ObservableServer server)
            {
            try
                {
                Servers.Remove(server);
                switch (server.ServerType)
                    {
                    case BridgemateServerType.Bridgemate2:
                        OnPropertyChanged(nameof(Bridgemate2Server), false);
                        OnPropertyChanged(nameof(HasBridgemate2Server), false);
                        break;
                    case BridgemateServerType.Bridgemate3:
                        // Only the Bridgemate 3 case clears a backing field. The Bridgemate II
                        // properties are only notified, so they have to derive their value from
                        // Servers.
                        _bridgemate3Server = null;
                        OnPropertyChanged(nameof(Bridgemate3Server), false);
                        OnPropertyChanged(nameof(HasBridgemate3Server), false);
                        break;
                    }

                // ServersChanged is raised only after the list and the properties are updated, so
                // handlers see the server already gone.
                ServersChanged?.Invoke(this, EventArgs.Empty);
                }
            catch (Exception ex)
                {
                AddToLog($"Could not remove server {server.ServerType}:{ex.Message}", server.ServerType.ToSource(), LogCategory.General, LogLevel.Exception, ex);
                return false;
                }

            try
                {
                // The communicator is removed in its own try block, so a failure here is logged
                // separately after the server has already left the list.
                _monitor.RemoveCommunicator(server.ServerType);
                AddToLog($"Server {server.ServerType} was removed", server.ServerType.ToSource(), LogCategory.General, LogLevel.Info);
                return true;
                }
            catch (Exception ex)
                {
                AddToLog($"Could not remove the communicator for server {server.ServerType}:{ex.Message}", server.ServerType.ToSource(), LogCategory.General, LogLevel.Exception, ex);
                return false;
                }
            }

        private async Task<(List<ObservableServer>, Pager? PagerDisconnected)> GetDisconnectedDevicesAsync(bool removeFromCache)
            {
            await Task.CompletedTask;
            List<ObservableServer> observableServers = new();
            Pager? pagerDisconnected = null;
            try
                {
                // When removeFromCache is false, this only probes. Communicators are checked with
                // HasCommunicator and are not removed.
                BCSDeviceConnectionManager.ConnectionProbingResult result = _connectionManager.CheckForDisconnectedDevice(removeFromCache);
                // Undetermined is compared exactly rather than with HasFlag, so it works even if
                // it is the zero value of the flags enum, where HasFlag would always be true.
                if (BCSDeviceConnectionManager.ConnectionProbingResult.Undetermined == result)
                    {
                    return new(observableServers, pagerDisconnected);
                    }

                if (!result.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Disconnected))
                    {
                    return new(observableServers, pagerDisconnected);
                    }
                if (result.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Pager))
                    {
                    // The returned pager is a marker object built from the text "Removed". It is
                    // not looked up from a registered pager.
                    pagerDisconnected = new Pager("Removed");
                    }

                if (result.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate2))
                    {
                    bool stopped = removeFromCache ? _monitor.RemoveCommunicator(BridgemateServerType.Bridgemate2)
                                                   : _monitor.HasCommunicator(BridgemateServerType.Bridgemate2);
                    // When removing from cache, false means no communicator was registered for
                    // this type. When probing, false means none exists. Either way the server is
                    // not returned.
                    if (!stopped)
                        {
                        AddToLog("A Bridgemate II server was removed but it was not registered with the application.", B3I_Source.Ui);
                        }
                    else
                        {
                        ObservableServer? server = GetServer(BridgemateServerType.Bridgemate2);
                        if (server == null)
                            {
                            AddToLog("A Bridgemate II server was removed but it was not registered with the application.", B3I_Source.Ui, logLevel: LogLevel.Error);
                            }
                        else
                            {
                            observableServers.Add(server);
                            }
                        }
                    }

                if (result.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate3))
                    {
                    bool stopped = removeFromCache ? _monitor.RemoveCommunicator(BridgemateServerType.Bridgemate3)
                                                   : _monitor.HasCommunicator(BridgemateServerType.Bridgemate3);
                    if (!stopped)
                        {
                        AddToLog("A Bridgemate 3 server was removed but it was not registered with the application.", B3I_Source.Ui);
                        }
                    else
                        {
                        ObservableServer? server = GetServer(BridgemateServerType.Bridgemate3);
                        if (server == null)
                            {
                            AddToLog("A Bridgemate 3 server was removed but it was not registered with the application.", B3I_Source.Ui, logLevel: LogLevel.Error);
                            }
                        else
                            {
                            observableServers.Add(server);
                            }
                        }
                    }

                return new(observableServers, pagerDisconnected);
                }
            catch (Exception ex)
                {
                AddToLog("Error while a device was disconnected: " + ex.Message, B3I_Source.Ui, logLevel: LogLevel.Exception);
                // Any failure while handling a disconnect stops monitoring and the connection
                // timer, and returns an empty result, so callers see no disconnected devices.
                StopMonitoringCommand.DoExecute(null);
                StopConnectionTimer("GetDisconnectedDevicesAsync");
                return new(new List<ObservableServer>(), null);
                }
            }

        #endregion

        #region Update related

        /// <summary>
        /// Raised when the UI should install the downloaded update and close the application.
        /// </summary>
        public event EventHandler? InstallUpdateRequested;

        /// <summary>
        /// Command for the update action button (download or restart)
        /// </summary>
        public AsyncCommand? UpdateActionCommand
            {
            get;
            private set;
            }

        /// <summary>
        /// Initializes background updates using IUpdateChecker
        /// </summary>
        public async Task InitializeBackgroundUpdateAsync(IUpdateChecker updateChecker)
            {
            // The events are subscribed before the first check, so no progress or completion event
            // from that check is missed. Calling this method twice would subscribe the handlers
            // twice.
            _updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));

            // Subscribe to progress and completion events
            _updateChecker.ProgressChanged += OnUpdateProgressChanged;
            _updateChecker.UpdateCheckCompleted += OnUpdateCheckCompleted;

            try
                {
                // Adopt whatever is already in the staging folder - the background service may have
                // finished a download while the app was closed - and otherwise check for new updates.
                UpdateResult result = await _updateChecker.CheckForPendingOrNewUpdateAsync();

                HandleUpdateResult(result);
                }
            catch (Exception ex)
                {
                // Log error but don't crash the app
                App.UpdateLogger!.Error(ex, "Background update check failed");
                }
            }

        /// <summary>
        /// Handles the result of an update check
        /// </summary>
        private void HandleUpdateResult(UpdateResult result)
            {
            // Every property change runs through the dispatcher queue because this method is also
            // called from OnUpdateCheckCompleted, which the update checker can raise on a
            // background thread. If TryEnqueue returns false, the result is dropped without any
            // log entry.
            _dispatcherQueue.TryEnqueue(() =>
            {
                _isMeteredConnection = result.IsMeteredConnection;
                IsUpdateRequired = result.IsRequired;
                UpdateReleaseNotes = result.ReleaseNotes;
                UpdateReleaseNotesUrl = result.ReleaseNotesUrl;
                // Show the folder of the downloaded file, or the staging folder when nothing was downloaded yet
                UpdateDownloadLocation = !string.IsNullOrEmpty(result.DownloadedFilePath)
                    ? Path.GetDirectoryName(result.DownloadedFilePath)
                    : _updateChecker!.StagingFolder;
                // A result without an end date keeps the previous date. The banner therefore does
                // not disappear just because a later check left the date out.
                if (result.SupportedUntilUtc != null)
                    {
                    UpdateSupportedUntilUtc = result.SupportedUntilUtc;
                    }

                switch (result.Status)
                    {
                    // Setting UpdateHasDownloaded raises the change notifications for the
                    // notification text, button, colour and location, so the banner switches to
                    // its install state without more calls.
                    case UpdateStatus.Downloaded:
                        // Already in the staging folder: the background service, or a download from a previous
                        // session, completed it while the app was closed - adopt it instead of downloading again
                        _updateNewVersion = result.LatestVersion?.ToString();
                        UpdateHasDownloaded = true;
                        CanNewVersionUpdateBeExecuted = true;
                        StatusText = HasEventBeenLoaded
                            ? string.Format(SafeResourceLoader.Instance.GetString("Update_Status_DownloadedCloseEvent"), _updateNewVersion)
                            : string.Format(SafeResourceLoader.Instance.GetString("Update_Status_Downloaded"), _updateNewVersion);
                        break;

                    case UpdateStatus.DownloadInterrupted:
                        // Interrupted earlier - resume automatically unless this is a metered connection
                        _updateNewVersion = result.LatestVersion?.ToString();
                        HasUpdate = true;
                        // A metered connection blocks the automatic download even when
                        // AutoDownloadNewVersion is on. In that case the user has to start the
                        // download from the button.
                        if (AutoDownloadNewVersion && !_isMeteredConnection)
                            {
                            // The button stays disabled while the fire-and-forget download runs.
                            // AutoDownloadUpdateAsync turns it back on when the download succeeds
                            // or fails.
                            CanNewVersionUpdateBeExecuted = false;
                            StatusText = string.Format(SafeResourceLoader.Instance.GetString("Update_Status_Resuming"), _updateNewVersion);
                            // Resume in background, don't await
                            _ = AutoDownloadUpdateAsync();
                            }
                        else
                            {
                            CanNewVersionUpdateBeExecuted = true;
                            StatusText = _isMeteredConnection
                                ? string.Format(SafeResourceLoader.Instance.GetString("Update_Status_InterruptedMetered"), _updateNewVersion)
                                : string.Format(SafeResourceLoader.Instance.GetString("Update_Status_Interrupted"), _updateNewVersion);
                            }
                        break;

                    case UpdateStatus.Available:
                        _updateNewVersion = result.LatestVersion?.ToString();
                        HasUpdate = true;
                        if (AutoDownloadNewVersion && !_isMeteredConnection)
                            {
                            // Automatically start download in background, don't await to avoid blocking UI thread
                            CanNewVersionUpdateBeExecuted = false;
                            StatusText = string.Format(SafeResourceLoader.Instance.GetString("Update_Status_AutoDownloading"), _updateNewVersion);
                            // The task is discarded on purpose, so this lambda does not wait for
                            // the download. Exceptions are caught inside AutoDownloadUpdateAsync,
                            // so none reach the unobserved task.
                            _ = AutoDownloadUpdateAsync();
                            }
                        else
                            {
                            CanNewVersionUpdateBeExecuted = true;
                            StatusText = _isMeteredConnection
                                ? string.Format(SafeResourceLoader.Instance.GetString("Update_Status_AvailableMetered"), _updateNewVersion)
                                : string.Format(SafeResourceLoader.Instance.GetString("Update_Status_Available"), _updateNewVersion);
                            }
                        break;

                    // This status sets only the status text. HasUpdate and UpdateHasDownloaded
                    // keep their values, so the notification state stays the same.
                    case UpdateStatus.NoManifest:
                        App.UpdateLogger!.Warn("No update manifest for this version: " + result.ErrorMessage);
                        StatusText = SafeResourceLoader.Instance.GetString("Update_Status_NoLongerUpdatable");
                        break;

                    // A failed check is only logged. StatusText and the notification state stay as
                    // they were.
                    case UpdateStatus.Failed:
                        App.UpdateLogger!.Error("Update check failed: " + result.ErrorMessage);
                        break;
                    }
            });
            }

        // Last download percentage that triggered a UI update, to coalesce
        // redundant updates (one per 8KB chunk) into one event per percent
        private int _lastReportedDownloadPercent = -1;

        /// <summary>
        /// Handles progress updates from the update checker
        /// </summary>
        private void OnUpdateProgressChanged(object? sender, DownloadProgress progress)
            {
            // Exchange stores the new percent and returns the old one in one step, so when two
            // chunks report the same value, only the first one queues a UI update. Example: 41,
            // 41, 42 gives two updates, not three. The field starts at -1, so the first report
            // (even 0) always gets through.
            if (Interlocked.Exchange(ref _lastReportedDownloadPercent, progress.PercentComplete) == progress.PercentComplete)
                {
                return;
                }
            try
                {
                _dispatcherQueue.TryEnqueue(() =>
                    {
                    CanNewVersionUpdateBeExecuted = false;

                    // Update the progress text
                    _backgroundUpdateProgress = string.Format(SafeResourceLoader.Instance.GetString("Update_Status_Downloading"), progress.PercentComplete);
                    OnPropertyChanged(nameof(BackgroundUpdateProgress), true);
                    StatusText = _backgroundUpdateProgress;
                    });
                }
            catch (Exception ex)
                {
                App.UpdateLogger!.Error(ex, "Failed to update download progress");
                }
            }

        /// <summary>
        /// Handles completion of an update check
        /// </summary>
        private void OnUpdateCheckCompleted(object? sender, UpdateResult result)
            {
            // Is handled as OnProgressChanged, don't need to handle here
            if (result.Status == UpdateStatus.Downloaded)
                {
                HandleUpdateResult(result);
                }
            }

        /// <summary>
        /// Automatically downloads the update in the background
        /// </summary>
        private async Task AutoDownloadUpdateAsync()
            {
            try
                {
                // This re-enables the button after the download. Along with the catch below, it
                // makes sure the button never stays disabled after a download attempt ends.
                await _updateChecker!.CheckAndDownloadAsync();
                // CheckAndDownloadAsync will update progress and actual download
                CanNewVersionUpdateBeExecuted = true;
                }
            catch (Exception ex)
                {
                CanNewVersionUpdateBeExecuted = true;
                App.UpdateLogger!.Error(ex, "Auto-download of update failed");
                }
            }

        /// <summary>
        /// Gets a value indicating whether the downloaded update can be installed. It can when no event is loaded.
        /// </summary>
        private bool CanInstallUpdate => UpdateHasDownloaded && !HasEventBeenLoaded;

        /// <summary>
        /// Before a download exists, the button's availability follows the notification's
        /// visibility. After a download, the button is only available when no event is loaded.
        /// </summary>
        private bool CanExecuteUpdateAction()
            {
            // While no download is ready, the button triggers the download of an available update
            if (!UpdateHasDownloaded)
                {
                return IsUpdateNotificationVisible;
                }

            return CanInstallUpdate;
            }

        private async Task ExecuteUpdateAction()
            {
            if (UpdateHasDownloaded)
                {
                // This check is repeated here because the command can run after HasEventBeenLoaded
                // changed since CanExecute was last evaluated.
                if (!CanInstallUpdate)
                    {
                    App.UpdateLogger!.Warn("Update not installed: an event is loaded");
                    return;
                    }

                // Start update then close the application
                InstallUpdateRequested?.Invoke(this, EventArgs.Empty);
                }
            else if (HasUpdate)
                {
                // Start download the update
                try
                    {
                    // CheckAndDownloadAsync will update progress and actual download
                    await _updateChecker!.CheckAndDownloadAsync();
                    CanNewVersionUpdateBeExecuted = true;
                    }
                catch (Exception ex)
                    {
                    CanNewVersionUpdateBeExecuted = true;
                    App.UpdateLogger!.Error(ex, "Failed to download update");
                    }
                }
            }

        /// <summary>
        /// Gets or sets whether the update action can be executed
        /// </summary>
        public bool CanNewVersionUpdateBeExecuted
            {
            get => _canNewVersionUpdateBeExecuted;
            set
                {
                if (value == _canNewVersionUpdateBeExecuted)
                    {
                    return;
                    }

                _canNewVersionUpdateBeExecuted = value;
                OnPropertyChanged(nameof(CanNewVersionUpdateBeExecuted), false);
                }
            }

        /// <summary>
        /// Gets whether an update is available
        /// </summary>
        public bool HasUpdate
            {
            get => _hasUpdate;
            set
                {
                if (value == _hasUpdate)
                    {
                    return;
                    }

                _hasUpdate = value;
                OnPropertyChanged(nameof(HasUpdate), false);
                OnPropertyChanged(nameof(IsUpdateNotificationVisible), false);
                OnPropertyChanged(nameof(UpdateNotificationText), false);
                OnPropertyChanged(nameof(UpdateNotificationButtonText), false);
                OnPropertyChanged(nameof(UpdateNotificationTooltip), false);
                OnPropertyChanged(nameof(UpdateNotificationButtonTooltip), false);
                }
            }

        /// <summary>
        /// Gets whether the update has been downloaded and is ready to install
        /// </summary>
        public bool UpdateHasDownloaded
            {
            get => _updateHasDownloaded;
            set
                {
                if (value == _updateHasDownloaded)
                    {
                    return;
                    }

                _updateHasDownloaded = value;
                OnPropertyChanged(nameof(UpdateHasDownloaded), false);
                OnPropertyChanged(nameof(IsUpdateNotificationVisible), false);
                OnPropertyChanged(nameof(UpdateNotificationText), false);
                OnPropertyChanged(nameof(UpdateNotificationButtonText), false);
                OnPropertyChanged(nameof(UpdateNotificationTooltip), false);
                OnPropertyChanged(nameof(UpdateNotificationButtonTooltip), false);
                OnPropertyChanged(nameof(UpdateDownloadLocationText), false);
                OnPropertyChanged(nameof(UpdateNotificationBackgroundColor), false);
                }
            }

        /// <summary>
        /// Gets whether the available update is required (mandatory)
        /// </summary>
        public bool IsUpdateRequired
            {
            get => _isUpdateRequired;
            private set
                {
                if (value == _isUpdateRequired)
                    {
                    return;
                    }

                _isUpdateRequired = value;
                OnPropertyChanged(nameof(IsUpdateRequired), false);
                OnPropertyChanged(nameof(UpdateNotificationBackgroundColor), false);
                }
            }

        /// <summary>
        /// Background color for the update notification: accent-tinted when the update is
        /// ready to install, danger-tinted when the update is required, neutral otherwise.
        /// </summary>
        public Windows.UI.Color UpdateNotificationBackgroundColor
            {
            get
                {
                // The order matters: a downloaded update shows green even when it is also
                // required. Red shows only for a required update that has not been downloaded yet.
                if (UpdateHasDownloaded)
                    {
                    return Windows.UI.Color.FromArgb(255, 220, 245, 220); // light green - ready to install
                    }
                if (IsUpdateRequired)
                    {
                    return Windows.UI.Color.FromArgb(255, 255, 220, 220); // light red - required update available
                    }
                return Windows.UI.Color.FromArgb(255, 255, 255, 255); // white - optional update available
                }
            }

        /// <summary>
        /// Gets whether the update notification should be visible (update available or ready to install)
        /// </summary>
        public bool IsUpdateNotificationVisible => HasUpdate || UpdateHasDownloaded;

        /// <summary>
        /// Text to display in the update notification
        /// </summary>
        public string UpdateNotificationText
            {
            get
                {
                if (!UpdateHasDownloaded)
                    {
                    return _isMeteredConnection
                        ? string.Format(SafeResourceLoader.Instance.GetString("Update_Text_AvailableMetered"), _updateNewVersion)
                        : string.Format(SafeResourceLoader.Instance.GetString("Update_Text_Available"), _updateNewVersion);
                    }
                return HasEventBeenLoaded
                    ? string.Format(SafeResourceLoader.Instance.GetString("Update_Text_ReadyToInstallCloseEvent"), _updateNewVersion)
                    : string.Format(SafeResourceLoader.Instance.GetString("Update_Text_ReadyToInstall"), _updateNewVersion);
                }
            }

        /// <summary>
        /// Text for the update action button
        /// </summary>
        public string UpdateNotificationButtonText
            {
            get
                {
                if (!UpdateHasDownloaded)
                    {
                    return _isMeteredConnection
                        ? SafeResourceLoader.Instance.GetString("Update_Button_DownloadAnyway")
                        : SafeResourceLoader.Instance.GetString("Update_Button_Download");
                    }
                return SafeResourceLoader.Instance.GetString("Update_Button_InstallNow");
                }
            }

        /// <summary>
        /// Tooltip for the update notification
        /// </summary>
        public string UpdateNotificationTooltip
            {
            get
                {
                if (!UpdateHasDownloaded)
                    {
                    return _isMeteredConnection
                        ? SafeResourceLoader.Instance.GetString("Update_ToolTip_AvailableMetered")
                        : SafeResourceLoader.Instance.GetString("Update_ToolTip_Available");
                    }
                return HasEventBeenLoaded
                    ? SafeResourceLoader.Instance.GetString("Update_ToolTip_DownloadedCloseEvent")
                    : SafeResourceLoader.Instance.GetString("Update_ToolTip_Downloaded");
                }
            }

        /// <summary>
        /// Tooltip for the update action button
        /// </summary>
        public string UpdateNotificationButtonTooltip
            {
            get
                {
                if (!UpdateHasDownloaded)
                    {
                    return _isMeteredConnection
                        ? SafeResourceLoader.Instance.GetString("Update_ToolTip_DownloadAnyway")
                        : SafeResourceLoader.Instance.GetString("Update_ToolTip_Download");
                    }
                return SafeResourceLoader.Instance.GetString("Update_ToolTip_Install");
                }
            }

        /// <summary>
        /// View: progress of the background download of the update
        /// Property is set via the status, not propagated when set
        /// </summary>
        public string BackgroundUpdateProgress => _backgroundUpdateProgress;

        // End of support date taken from the last update manifest (UTC), null if unknown
        private DateTime? _updateSupportedUntilUtc = null;

        /// <summary>
        /// End of support date of this version (UTC), taken from the last update manifest.
        /// Null if unknown.
        /// </summary>
        public DateTime? UpdateSupportedUntilUtc
            {
            get => _updateSupportedUntilUtc;
            private set
                {
                if (value == _updateSupportedUntilUtc)
                    {
                    return;
                    }

                _updateSupportedUntilUtc = value;
                OnPropertyChanged(nameof(UpdateSupportedUntilUtc), false);
                OnPropertyChanged(nameof(StatusBannerText), false);
                OnPropertyChanged(nameof(IsStatusBannerVisible), false);
                }
            }

        /// <summary>
        /// Text for the status banner: beta policy note for beta builds, otherwise the planned end
        /// of update support when known and approaching (UpdateSupportedUntilUtc)
        /// </summary>
        public string StatusBannerText
            {
            get
                {
                // Beta builds: always show the fixed beta policy note instead of the support message
                if (BcsBuildInfo.IsBeta)
                    {
                    return BcsBuildInfo.BetaBannerText;
                    }
                // The banner stays empty while the end date is unknown or more than three months
                // away. Example: if today is 1 March and support ends on 15 June, the date is more
                // than three months off, so nothing is shown yet.
                if (UpdateSupportedUntilUtc is not DateTime end || DateTime.UtcNow.AddMonths(3) < end)
                    {
                    return string.Empty;
                    }
                // This compares whole dates only, so on the end date itself the "support ends"
                // text with the date still shows. "Support ended" appears from the next day on.
                if (DateTime.UtcNow.Date > end.Date)
                    {
                    return SafeResourceLoader.Instance.GetString("Update_Banner_SupportEnded");
                    }
                return string.Format(SafeResourceLoader.Instance.GetString("Update_Banner_SupportEnds"), end.ToString("d MMMM yyyy"));
                }
            }

        /// <summary>
        /// Gets whether the status banner should be visible
        /// </summary>
        public bool IsStatusBannerVisible => !string.IsNullOrEmpty(StatusBannerText);

        private string _updateDownloadLocation = string.Empty;

        /// <summary>
        /// Gets the local directory where the update is downloaded.
        /// </summary>
        public string UpdateDownloadLocation
            {
            get => _updateDownloadLocation;
            private set
                {
                if (value == _updateDownloadLocation)
                    {
                    return;
                    }
                _updateDownloadLocation = value;
                OnPropertyChanged(nameof(UpdateDownloadLocation), false);
                OnPropertyChanged(nameof(UpdateDownloadLocationText), false);
                OnPropertyChanged(nameof(HasUpdateDownloadLocation), false);
                }
            }

        /// <summary>
        /// Gets whether the update download location is known
        /// </summary>
        public bool HasUpdateDownloadLocation => !string.IsNullOrEmpty(_updateDownloadLocation);

        /// <summary>
        /// Text showing where the update is downloaded
        /// </summary>
        public string UpdateDownloadLocationText
            {
            get
                {
                if (!UpdateHasDownloaded)
                    {
                    // The location is on its own line under the label. While nothing has been
                    // downloaded, it is the staging folder set in HandleUpdateResult.
                    return SafeResourceLoader.Instance.GetString("Update_Text_WillDownloadTo") + "\n" + _updateDownloadLocation;
                    }
                return SafeResourceLoader.Instance.GetString("Update_Text_DownloadedTo") + "\n" + _updateDownloadLocation;
                }
            }

        // Release notes for the pending update (release notes)
        private string _updateReleaseNotes = string.Empty;

        /// <summary>
        /// Gets the release notes of the pending update
        /// </summary>
        public string UpdateReleaseNotes
            {
            get => _updateReleaseNotes;
            private set
                {
                if (value == _updateReleaseNotes)
                    {
                    return;
                    }
                _updateReleaseNotes = value;
                OnPropertyChanged(nameof(UpdateReleaseNotes), false);
                OnPropertyChanged(nameof(HasReleaseNotes), false);
                }
            }

        // Optional link to the full release notes, empty if none provided
        private string _updateReleaseNotesUrl = string.Empty;

        /// <summary>
        /// Gets the optional link to the full release notes of the pending update
        /// </summary>
        public string UpdateReleaseNotesUrl
            {
            get => _updateReleaseNotesUrl;
            private set
                {
                if (value == _updateReleaseNotesUrl)
                    {
                    return;
                    }
                _updateReleaseNotesUrl = value;
                OnPropertyChanged(nameof(UpdateReleaseNotesUrl), false);
                OnPropertyChanged(nameof(HasReleaseNotesUrl), false);
                }
            }

        /// <summary>
        /// Gets whether release notes are available for the pending update
        /// </summary>
        public bool HasReleaseNotes => !string.IsNullOrWhiteSpace(_updateReleaseNotes);

        /// <summary>
        /// Gets whether a link to the full release notes is available
        /// </summary>
        public bool HasReleaseNotesUrl => !string.IsNullOrWhiteSpace(_updateReleaseNotesUrl);
        #endregion

        // Tell both application's and dataconnector's the configuration is changed. Kill and
        // restart the Data Connector if the mode and/or onlyLocalHost change
        private async Task EnsureDataConnectorConfiguration(DataConnectorConnectionMode connectionMode)
            {
            // Named pipes and None need no external connector process, so the registry startup
            // entry and the service start are skipped.
            if (connectionMode == DataConnectorConnectionMode.NamedPipes ||
                connectionMode == DataConnectorConnectionMode.None)
                {
                return;
                }

            string exePath = App.GetDataConnectorExePath(connectionMode);
            DataConnectorManager.EnsureRegistryStartupKey("BCS.Net", exePath);
            // Always goes through the restart decision in EnsureDataConnectorServiceIsRunning, which now
            // also notifies already-running instances of settings changes
            await DataConnectorManager.EnsureDataConnectorServiceIsRunning(
                _applicationSettings.ConnectionMode, exePath, false,
                _appSettingsManager.AppClubNumber, _appSettingsManager.AppPassword,
                _applicationSettings.DataConnectorHttpPort,
                _applicationSettings.DataConnectorLanBindingEnabled);
            }

        private async Task SetConnectionMode(bool usesDataConnector, bool usesHttp, bool usesLocalHost)
            {
            // Example of the mapping: data connector with HTTP and localhost gives Http; HTTP
            // without localhost gives HttpInternetAny; no HTTP gives NamedPipes. usesHttp and
            // usesLocalHost matter only when the data connector is used.
            _applicationSettings.ConnectionMode = usesDataConnector
                ? (usesHttp
                    ? (usesLocalHost
                        ? DataConnectorConnectionMode.Http
                        : DataConnectorConnectionMode.HttpInternetAny)
                    : DataConnectorConnectionMode.NamedPipes)
                : DataConnectorConnectionMode.None;
            // The setting is stored before the configuration change, so the change reads the new
            // mode. The dependent properties are notified only after that change finishes.
            await ChangeDataExchangeConfiguration();

            OnPropertyChanged(nameof(UseDataConnector), false);
            OnPropertyChanged(nameof(UseNamedPipes), false);
            OnPropertyChanged(nameof(UseHttpMode), false);
            OnPropertyChanged(nameof(UseLocalHostForHttpMode), false);
            OnPropertyChanged(nameof(ConnectionModeDescription), false);

            ConnectionModeChanged?.Invoke(this, EventArgs.Empty);
            }

        private async Task CreateDataConnectorEventOverview()
            {
            if (!UseDataConnector)
                {
                return;
                }
            // One provider serves as both reader and writer, but it is only assigned where one is
            // still null. An existing reader or writer is kept, and the new provider may go
            // unused.
            EntityFrameworkSqLiteBwsDataProvider provider = new(
                string.Empty,
                () => UseExternalPlayerData,
                () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));
            if (_reader == null)
                {
                _reader = provider;
                }

            if (_writer == null)
                {
                _writer = provider;
                }

            List<SessionModel> sessions = _reader.GetEventsOverview();
            await SetAllSessionsInfo(sessions, "", DataConnectorCommunicator.FullDatabasePath);
            CreateEventSelectionViewmodel(sessions);
            }

        private void CreateEventSelectionViewmodel(List<SessionModel> sessions)
            {
            // Sessions are grouped by event name and round. Example: two sessions of "Spring
            // Pairs" round 2 become one entry, "Spring Pairs (2)", listing both session names.
            var groupedSessions = sessions.GroupBy(s => $"{s.EventName} ({s.EventRound})");
            var list = groupedSessions.Select(group => new SelectableEventViewmodel
                {
                Description = group.Key,
                EventGuid = group.Select(s => s.EventGuid).FirstOrDefault() ?? string.Empty,
                FullFilename = group.Select(s => s.FullFilename).FirstOrDefault() ?? string.Empty,
                BrowserySessionNames = group.Select(s => s.BrowserySessionName).ToList(),
                ClubName = group.Select(s => s.ClubName).FirstOrDefault() ?? string.Empty,
                IsCurrentEvent = group.Select(s => s.BrowserySessionName).Contains(Session.BrowserySessionName),
            })
            .OrderByDescending(ss => ss.SessionDateTime)
            .ToList();
            // The old selection view model is unsubscribed before it is replaced, so it does not
            // keep calling these handlers.
            if (EventSelectionViewmodel != null)
                {
                EventSelectionViewmodel.EventDeleted -= SelectionViewmodel_EventDeleted;
                EventSelectionViewmodel.EventsChanged -= SelectionViewmodel_EventsChanged;
                }

            var selectionVm = new EventSelectionViewmodel(list, DebugLogger!, ErrorLogger!, PerformanceLogger!);
            selectionVm.EventsChanged += SelectionViewmodel_EventsChanged;
            selectionVm.EventDeleted += SelectionViewmodel_EventDeleted;
            EventSelectionViewmodel = selectionVm;
            }
        }
    }
