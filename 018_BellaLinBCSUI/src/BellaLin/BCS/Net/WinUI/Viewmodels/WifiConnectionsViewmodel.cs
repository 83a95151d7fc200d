/*
 * Drives a Wi-Fi setup screen: it asks a device, through Bridgemate3Communicator, to scan for
 * networks, fills in passwords for networks this computer already knows, pushes the chosen network
 * to the device and then polls the device until it reports a connection. The LED status is
 * computed from IsConnected, IsConnecting and IsWifiActive rather than stored, so each of those
 * setters also raises the status properties. A timer samples the local Wi-Fi state, and every
 * property change re-evaluates the can-execute state of the commands. The scan and stop paths
 * share _scanCancellation, and scanning before checking the connection lets the check mark the
 * configured network as in or out of range.
 */
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.BCS.Net.Application.Common.Wifi;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Web;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BM3Infrastructure.Enums;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.WinUI.Viewmodels
{
    public class WifiConnectionsViewmodel : NotifyingObjectWithLogging
    {
        private readonly Bridgemate3Communicator _bridgemate3Communicator;
        private CancellationTokenSource _scanCancellation;
        private readonly DispatcherTimer _wifiCheckTimer;
        private readonly Func<INotify> _getNotifier;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// The notifier is fetched through the delegate on every read, and assignments are ignored.
        /// </summary>
        public override INotify Notifier { get => _getNotifier(); set { } }
        public WifiConnectionsViewmodel(Bridgemate3Communicator bridgemate3Communicator,
            DispatcherTimer wifiTimer,
            IErrorHandler errorHandler,
            ILoggingService debugLogger,
            ILoggingService errorLogger,
            ILoggingService performanceLogger,
            Func<INotify> getNotifier)
            : base(debugLogger, errorLogger, performanceLogger)
        {
            _bridgemate3Communicator = bridgemate3Communicator ?? throw new ArgumentNullException(nameof(bridgemate3Communicator));
            _getNotifier = getNotifier ?? throw new ArgumentNullException(nameof(getNotifier));
            _errorHandler = errorHandler ?? throw new ArgumentNullException(nameof(errorHandler));
            _wifiCheckTimer = wifiTimer ?? throw new ArgumentNullException(nameof(wifiTimer));
            // Only the Tick handler is attached here; nothing in this class starts the timer.
            _wifiCheckTimer.Tick += _wifiCheckTimer_Tick;
            // The commands must exist before any property setter runs, because the
            // OnPropertyChanged override dereferences CheckConnectedWifiNetworkCommand.
            StartScanningCommand = CommandManager.CreateAsyncCommand(
              ScanAndConnectAsync,
              CanStartScan,
              errorHandler: _errorHandler);
            StopScanningCommand = CommandManager.CreateAsyncCommand(
                StopScanning,
                CanStopScan,
                errorHandler: _errorHandler);
            ConfigureNetworkCommand = CommandManager.CreateAsyncCommand(
                ConfigureNetwork,
                CanConnect,
                errorHandler: _errorHandler);
            CheckConnectedWifiNetworkCommand = CommandManager.CreateAsyncCommand(
                CheckConnectedWifiNetworkAsync,
                CanCheckConnectedWifiNetwork,
                errorHandler: _errorHandler);

            WifiData = new RangeObservableCollection<ObservableWifiData>();
        }

        public async Task ResetAsync()
        {
            WifiData.Clear();
            PasswordForConnection = string.Empty;
            // The selection becomes a placeholder with an empty name rather than null, so
            // CanConnect's null check still passes after a reset.
            SelectedWifiData = new ObservableWifiData(new WifiData("", 0, false,""));
            ConnectedAccesspointName = string.Empty;
            // Nothing here awaits real work, so the method completes synchronously.
            await Task.CompletedTask;
        }


        public string WifiConnectionStatusDescription
        {
            get
            {
                // Any status without a mapping yields an empty string.
                return WifiConnectionStatus switch
                {
                    LEDStatus.Busy => SafeResourceLoader.Instance.GetString("Wifi_Status_Connecting"),
                    LEDStatus.Ready => SafeResourceLoader.Instance.GetString("Wifi_Status_Connected"),
                    LEDStatus.Error => SafeResourceLoader.Instance.GetString("Wifi_Status_NotConnected"),
                    LEDStatus.Off => SafeResourceLoader.Instance.GetString("Wifi_Status_Off"),
                    _ => "",
                };
            }
        }
        private LEDStatus _wifiConnectionStatus;
        public LEDStatus WifiConnectionStatus
        {
            // The value is derived on each read and the backing field is ignored. For example,
            // IsConnected false, IsConnecting false and IsWifiActive true give Error. An
            // IsConnected of null gives Off whatever the other flags are.
            get
            {
                if (IsConnected.HasValue)
                {
                    if (IsConnected == false)
                    {
                        if (IsConnecting == false)
                        {
                            if (IsWifiActive == false)
                            {
                                return LEDStatus.Off;
                            }
                            else
                            {
                                return LEDStatus.Error;
                            }
                        }
                        else
                        {
                            return  LEDStatus.Busy;
                        }
                    }
                    else
                    {
                        return LEDStatus.Ready;
                    }
                }
                return LEDStatus.Off;
            }
            set
            {
                // The setter compares against the backing field, not against the computed getter
                // value.
                if (_wifiConnectionStatus == value)
                {
                    return;
                }
                _wifiConnectionStatus = value;
                OnPropertyChanged(nameof(WifiConnectionStatus));
                OnPropertyChanged(nameof(WifiConnectionStatusDescription));
            }
        }

        private bool _isWifiActive;
        public bool IsWifiActive
        {
            get
            {
                return _isWifiActive;
            }
            set
            {
                if( _isWifiActive == value)
                {
                    return;
                }

                _isWifiActive = value;
                OnPropertyChanged(nameof(IsWifiActive));
                // The status getter reads this flag, so both status properties are re-raised here.
                OnPropertyChanged(nameof(WifiConnectionStatus));
                OnPropertyChanged(nameof(WifiConnectionStatusDescription));

            }
        }

        private string _connectedAccesspointName;
        public string ConnectedAccesspointName
        {
            get => _connectedAccesspointName;
            set
            {
                if (value == _connectedAccesspointName) return;
                  
                _connectedAccesspointName = value;
                OnPropertyChanged(nameof(ConnectedAccesspointName));
            }
        }
        private bool? _configuredNetworkIsInRange;
        public bool? ConnectedAccesspointIsInRange
        {
            get => _configuredNetworkIsInRange;
            set
            {
                if (_configuredNetworkIsInRange == value) return;

                _configuredNetworkIsInRange = value;
                OnPropertyChanged(nameof(ConnectedAccesspointIsInRange));
            }
        }
        private bool? _isConnected;
        public bool? IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected == value) return;

                _isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
                OnPropertyChanged(nameof(WifiConnectionStatus));
                OnPropertyChanged(nameof(WifiConnectionStatusDescription));
                // A confirmed connection ends the connecting phase, which also raises IsBusy and
                // the status.
                if (_isConnected == true)
                    IsConnecting = false;
            }
        }
        private string _passwordForConnection;
        public string PasswordForConnection
        {
            get => _passwordForConnection;
            set
            {
                // No change notification is raised, so bindings do not see values written from
                // code, such as the reset to empty.
                _passwordForConnection = value;
            }
        }

        public RangeObservableCollection<ObservableWifiData> WifiData { get; set; }
        private ObservableWifiData _selectedWifiData;
        public ObservableWifiData SelectedWifiData
        {
            get => this._selectedWifiData;
            set
            {
                if (value == _selectedWifiData)
                {
                    return;
                }
                _selectedWifiData = value;
                OnPropertyChanged(nameof(SelectedWifiData));
            }
        }
        private bool _isScanning;
        public bool IsScanning
        {
            get => _isScanning;
            set
            {
                if (value == _isScanning) return;
                 
                _isScanning = value;
                OnPropertyChanged(nameof(IsScanning));
                OnPropertyChanged(nameof(IsBusy));
            }
        }
        private bool _isConnecting;
        public bool IsConnecting
        {
            get => _isConnecting;
            set
            {
                if (value == _isConnecting) return;
                _isConnecting = value;
                OnPropertyChanged(nameof(IsConnecting));
                OnPropertyChanged(nameof(IsBusy));
                OnPropertyChanged(nameof(WifiConnectionStatus));
            }
        }
        /// <summary>
        /// Derived, so the IsScanning and IsConnecting setters raise it themselves.
        /// </summary>
        public bool IsBusy => IsScanning || IsConnecting;

        public AsyncCommand StartScanningCommand { get; set; }

        public async Task ScanAndConnectAsync()
        {
            // Scanning first fills WifiData, which the connection check then uses for range
            // detection and selection.
            await StartScanningAsync();
            await CheckConnectedWifiNetworkAsync();
        }
        public async Task StartScanningAsync()
        {
            using CancellationTokenSource scanCancellation = new();
            // Published so StopScanning can cancel it; the using declaration disposes the source
            // when this method exits.
            _scanCancellation = scanCancellation;
            try
            {
                IsScanning = true;

                var (resultCode, scanResult)
                    = await _bridgemate3Communicator.GetWifiDataAsync(false, scanCancellation.Token);

                if (resultCode != ResultCode.Success)
                {
                    await ReportUnsuccessfulScanAsync(resultCode);
                    return;
                }

                // A null result leaves the existing list untouched.
                if (scanResult == null)
                {
                    return;
                }

                // The third tuple item is inverted before it is passed on, and every entry starts
                // with an empty password.
                var newWifiData = scanResult
                    .Select(d => new ObservableWifiData(new WifiData(d.Item1, d.Item2, d.Item3 == false, "")))
                    .ToList();
                var knownWifiNetworks = await WifiManager.GetKnownWifiNetworks();
                foreach (var knownWifiNetwork in knownWifiNetworks)
                {
                    // Only the first scanned entry with a matching name receives the stored
                    // password, and only if it has none yet.
                    var foundWifiNetwork = newWifiData.FirstOrDefault(wd => wd.AccessPointName == knownWifiNetwork.Item1);
                    if (foundWifiNetwork != null && foundWifiNetwork.Password.IsNullOrWhiteSpace())
                        foundWifiNetwork.Password = knownWifiNetwork.Item2;
                }

                // The list is replaced only after a successful scan, so a failed or cancelled scan
                // keeps the previous entries.
                WifiData.Clear();
                WifiData.AddRange(newWifiData);
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown, so the command's error handler never
                // sees scan failures.
                CompositeErrorLogger.Error(exception);
            }
            finally
            {
                // StopScanning clears IsScanning at once, so a second scan can start before this
                // one ends. This check keeps a newer scan's source from being wiped when an older
                // scan finishes.
                if (_scanCancellation == scanCancellation)
                {
                    _scanCancellation = null;
                }
                IsScanning = false;
            }
        }

        private async Task ReportUnsuccessfulScanAsync(ResultCode resultCode)
        {
            // NoResponse gets a fixed explanation, and any other code is embedded in the log text.
            string reason = resultCode == ResultCode.NoResponse
                ? "The scan found no networks within 30 seconds."
                : $"The Wi-Fi scan did not complete ({resultCode}).";
            CompositeErrorLogger.Warn("Wi-Fi scan: " + reason);

            // The user message is localized, and the incomplete-scan text receives the result code
            // as its first format argument.
            await Notifier.Notify(
                resultCode == ResultCode.NoResponse
                    ? SafeResourceLoader.Instance.GetString("Wifi_Text_ScanNothingFound")
                    : string.Format(SafeResourceLoader.Instance.GetString("Wifi_Text_ScanIncomplete"), resultCode),
                SafeResourceLoader.Instance.GetString("Wifi_Title_Scan"),
                InfoLevel.Error);
        }
        private bool CanStartScan()
        {
            return IsScanning == false;
        }
        public AsyncCommand StopScanningCommand { get; set; }
        private bool CanStopScan()
        {
            return IsScanning == true;
        }
        private async Task StopScanning()
        {
            try
            {
                await Task.Delay(1);
                // Does nothing if no scan is running; cancellation surfaces inside
                // StartScanningAsync, which logs it.
                _scanCancellation?.Cancel();
            }
            finally
            {
                // IsScanning is cleared immediately, before the cancelled scan has finished, which
                // re-enables StartScanningCommand.
                IsScanning = false;
            }
        }

        public AsyncCommand ConfigureNetworkCommand { get; set; }
        private async Task ConfigureNetwork()
        {
            try
            {
                // With no selection the method returns before IsConnecting is set, although the
                // finally block still clears it.
                if (SelectedWifiData == null)
                    return;
                IsConnecting = true;

                // An open network is sent an empty password regardless of what was typed.
                var (result, message) = await _bridgemate3Communicator.SetWifiNetwork(SelectedWifiData.AccessPointName, SelectedWifiData.IsOpen ? "" : SelectedWifiData.Password);
                // On failure it returns without polling, and the finally block clears
                // IsConnecting.
                if (result != ResultCode.Success)
                    return;
                try
                {
                    OnPropertyChanged(nameof(IsBusy));
                    // It polls up to ten times with 1.5 s between checks, so it waits about 15 s
                    // at most. The loop stops early once IsConnected is true, or null because the
                    // device never answered a status query.
                    for (int i = 0; i < 10; i++)
                    {
                        await CheckConnectedWifiNetworkAsync();
                        if (this.IsConnected != false)
                            break;
                        await Task.Delay(1500);
                    }

                    return;
                }
                catch (Exception)
                {
                   // Polling errors are swallowed, so the command reports no failure.
                   return;
                }
            }
            finally
            {
                IsConnecting = false;
            }
        }
        private bool CanConnect()
        {
            return IsScanning == false && IsConnecting == false && SelectedWifiData != null;
        }
        public AsyncCommand CheckConnectedWifiNetworkCommand { get; set; }
        public async Task CheckConnectedWifiNetworkAsync()
        {
            // Both device queries run one after the other, and both finish before either result is
            // used.
            var (getConfiguredWifiNetworkResult, configuredNetworkDetails, name, password) = await _bridgemate3Communicator.GetConfiguredWifiNetwork();
            var (getCurrentWifiConnectionDataResult, rawOutput, content) = await _bridgemate3Communicator.GetCurrentWifiConnectionData();
            if (getConfiguredWifiNetworkResult == ResultCode.Success && string.IsNullOrEmpty(name) == false)
            {
                // Keep the client-wide last-known access point (and its
                // password) in step with whatever the meter now reports.
                ApplicationSettingsManager.Instance.LastAccessPoint = name;
                ApplicationSettingsManager.Instance.LastAccessPointPassword = password;
            }
            if (getCurrentWifiConnectionDataResult == ResultCode.Success)
            {
                // Connected means the device reports a non-empty IP address.
                IsConnected = !content.IpAddress.IsNullOrEmpty();

                // Safe to read Value because IsConnected was just assigned.
                if (IsConnected.Value)
                {
                    ConnectedAccesspointName = content.SSID;
                    return;
                }
            }

            // This point is reached when the device is not connected or its status query failed.
            if (getConfiguredWifiNetworkResult != ResultCode.Success || string.IsNullOrEmpty(name))
            {
                ConnectedAccesspointName = SafeResourceLoader.Instance.GetString("Wifi_Text_NoNetwork");
                return;
            }
            else
            {
                // Tri-state range flag. It is true if the last scan contains the configured name,
                // and false if the scan found other networks but not this one. It is null if there
                // are no scan results, so range is unknown.
                ConnectedAccesspointIsInRange = WifiData.Any(wd => wd.AccessPointName == name) ? true : WifiData.Any() ? false : (bool?)null ;
                ConnectedAccesspointName = name;
                // The matching scan entry is selected and given the device's password. Without a
                // match, a new entry with signal 0 is built so ConfigureNetwork can still resend
                // it.
                SelectedWifiData = WifiData.FirstOrDefault(wd => wd.AccessPointName == ConnectedAccesspointName);
                if (SelectedWifiData != null)
                {
                    SelectedWifiData.Password = password;
                }
                else
                {
                    var nwd = new WifiData(name, 0, false, password);
                    SelectedWifiData = new(nwd);
                }
            }
            return;
        }
        private bool CanCheckConnectedWifiNetwork()
        {
            // Blocks the check while scanning or connecting.
            return IsBusy == false;
        }

        private void _wifiCheckTimer_Tick(object sender, object e)
        {
            // The first tick uses whatever interval the caller set; every later tick runs 10
            // seconds apart.
            _wifiCheckTimer.Interval = TimeSpan.FromSeconds(10);
            var wifiState = WifiManager.GetWifiState();
            // Reflects the local machine's Wi-Fi, not the device's, and feeds the Off/Error choice
            // in WifiConnectionStatus.
            this.IsWifiActive = wifiState.HasFlag(WifiManager.WifiConnectionState.SSID); 
        }
        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null, bool skipHasChanges = false)
        {
            // Every property change re-queries the can-execute state of the commands, so buttons
            // follow IsScanning, IsConnecting and the selection.
            this.CommandManager.RaiseCanExecuteChanged();
            this.CheckConnectedWifiNetworkCommand.RaiseCanExecuteChanged();
            base.OnPropertyChanged(propertyName, skipHasChanges);
        }
    }
}
