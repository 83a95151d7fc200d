/*
 * Backs a WinUI Wi-Fi management screen for a BM3 client. Bindable properties hold the device's
 * current network status, the chosen power mode and network, and an access point name and
 * password, while each operation is an AsyncCommand gated by its Can... method. Command bodies
 * call the BM3 client; GetCurrentWifiNetworkConfig and GetWifiNetworkServerVariables copy results
 * back into the properties only when the call succeeds. The constructor seeds the status fields
 * from a CurrentWifiNetworkInfo snapshot, and a DispatcherTimer started by
 * StartWifiConfigTimerCommand refreshes them every five seconds. Each notification raised through
 * the OnPropertyChanged override also re-queries command availability, so picking a network or
 * entering credentials enables the matching commands.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.BCS.UI.EnumDescription;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;

namespace BellaLin.BCS.Net.WinUI.Viewmodels
{
    /// <summary>
    /// Exceptions that escape a command body go to the inherited AsyncCommandErrorHandler;
    /// SetWifiNetworkConfig and the timer tick catch and log their own instead.
    /// </summary>
    public class WifiManagementViewmodel : NotifyingObjectWithLogging
    {
        private readonly BM3 _bm3Client;

        /// <summary>
        /// These status fields mirror the device's CurrentWifiNetworkInfo and are overwritten as a
        /// group by each successful GetCurrentWifiNetworkConfig call.
        /// </summary>
        private CurrentWifiNetworkInfo.WifiNetworkState _wifiNetworkState;
        private string _accesspointName;
        private string _password;
        private string _macAddress;
        private string _ssid;
        private string _bssid;
        private string _ipAddress;
        private string _netmask;
        private string _gateway;

        private List<string> _knownWifiNetworks;
        private string _selectedWifiNetwork;
        /// <summary>
        /// Only PowerOn sends this mode; PowerOff always sends Off whatever is selected here.
        /// </summary>
        private WifiPowerRequest.PowerMode _selectedPowerMode;
        /// <summary>
        /// Set for the duration of one timer-driven poll; the IsCheckingConfig getter also treats a
        /// missing timer as checking.
        /// </summary>
        private bool   _isCheckingConfig;

        /// <summary>
        /// The tuple carries whether an IP address is present and the SSID from the latest
        /// successful poll.
        /// </summary>
        public event EventHandler<(bool isConnected,string ssid)> WifiStateChanged;
        /// <summary>
        /// Stays null until StartWifiConfigTimer first runs, and IsCheckingConfig reads this field
        /// to decide its value.
        /// </summary>
        private DispatcherTimer _wifiConfigTimer;

        public WifiManagementViewmodel(CurrentWifiNetworkInfo info, BM3 bm3Client, ILoggingService debugLogger,
            ILoggingService errorLogger, ILoggingService performanceLogger)
            : base(debugLogger, errorLogger, performanceLogger)
        {
            // Only bm3Client is null-checked; info is dereferenced straight away, so a null info
            // throws NullReferenceException.
            _bm3Client = bm3Client ?? throw new ArgumentNullException(nameof(bm3Client));
            _wifiNetworkState = info.State;
            _ssid = info.SSID;
            _bssid = info.BSSID;
            _ipAddress = info.IpAddress;
            _macAddress = info.MacAddress;
            _gateway = info.Gateway;
            _netmask = info.NetMask;
            _knownWifiNetworks = new List<string>();
            // Starting in Client mode makes CanPowerOn true from the outset.
            _selectedPowerMode = WifiPowerRequest.PowerMode.Client;
            
            // Every command pairs an execute method with its can-execute predicate and the shared
            // error handler; the predicates are re-evaluated through the OnPropertyChanged
            // override.
            PowerOnCommand =
                CommandManager.CreateAsyncCommand(PowerOn, CanPowerOn, AsyncCommandErrorHandler);
            PowerOffCommand =
                CommandManager.CreateAsyncCommand(PowerOff, CanPowerOff, AsyncCommandErrorHandler);
            ConnectCommand =
                CommandManager.CreateAsyncCommand(Connect, CanConnect, AsyncCommandErrorHandler);
            DisconnectCommand =
                CommandManager.CreateAsyncCommand(Disconnect, CanDisconnect,
                    AsyncCommandErrorHandler); 
            GetWifiNetworkServerVariablesCommand =
                CommandManager.CreateAsyncCommand(GetWifiNetworkServerVariables, CanGetWifiNetworkServerVariables,
                    AsyncCommandErrorHandler);
            GetCurrentWifiNetworkConfigCommand =
                CommandManager.CreateAsyncCommand(GetCurrentWifiNetworkConfig, CanGetCurrentWifiNetworkConfig,
                    AsyncCommandErrorHandler);
            SetWifiNetworkConfigCommand =
                CommandManager.CreateAsyncCommand(SetWifiNetworkConfig, CanSetWifiNetworkConfig,
                    AsyncCommandErrorHandler);
            GetKnownWifiNetworksCommand =
                CommandManager.CreateAsyncCommand(GetKnownWifiNetworks, CanGetKnownWifiNetworks,
                    AsyncCommandErrorHandler);
            DeleteNetworkCommand =
                CommandManager.CreateAsyncCommand(DeleteNetwork, CanDeleteNetwork,
                    AsyncCommandErrorHandler);
            // Start and stop share a predicate that always returns true; repeated starts and stops
            // are absorbed inside the methods themselves.
            StartWifiConfigTimerCommand =
                CommandManager.CreateAsyncCommand(StartWifiConfigTimer, CanStartOrStopTimer, AsyncCommandErrorHandler);
            StopWifiConfigTimerCommand =
                CommandManager.CreateAsyncCommand(StopWifiConfigTimer, CanStartOrStopTimer, AsyncCommandErrorHandler);
        }
        
        /// <summary>
        /// Runs on the UI thread through DispatcherTimer, and async void means no caller sees an
        /// exception, so a failed poll is caught and logged here and IsCheckingConfig is cleared
        /// either way.
        /// </summary>
        private async void _wifiConfigTimer_Tick(object sender, object e)
        {
            IsCheckingConfig = true;
            try
            {
                await GetCurrentWifiNetworkConfig();
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
            }
            finally
            {
                IsCheckingConfig = false;
            }
        }

        #region State and status properties

        public CurrentWifiNetworkInfo.WifiNetworkState State
        {
            get => _wifiNetworkState;
            set
            {
                if (_wifiNetworkState == value)
                {
                    return;
                }

                _wifiNetworkState = value;
                OnPropertyChanged();
                // StateDescription is computed from State and has no field of its own, so it must
                // be announced here or bound text would go stale.
                OnPropertyChanged("StateDescription");
            }
        }

        /// <summary>
        /// Returns an empty string when the descriptor has no text for the current state.
        /// </summary>
        public string StateDescription =>
            WifiNetworkStateTextDescriptor.Instance.GetDescription(State, defaultValue: "");


        public string AccesspointName
        {
            get => _accesspointName;
            set
            {
                if (_accesspointName == value)
                {
                    return;
                }

                _accesspointName = value;
                OnPropertyChanged();
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (_password == value)
                {
                    return;
                }

                _password = value;
                OnPropertyChanged();
            }
        }

        public string MacAddress
        {
            get => _macAddress;
            set
            {
                if (_macAddress == value)
                {
                    return;
                }

                _macAddress = value;
                OnPropertyChanged();
            }
        }

        public string SSID
        {
            get => _ssid;
            set
            {
                if (_ssid == value)
                {
                    return;
                }

                _ssid = value;
                OnPropertyChanged();
            }
        }

        public string BSSID
        {
            get => _bssid;
            set
            {
                if (_bssid == value)
                {
                    return;
                }

                _bssid = value;
                OnPropertyChanged();
            }
        }

        public string IpAddress
        {
            get => _ipAddress;
            set
            {
                if (_ipAddress == value)
                {
                    return;
                }

                _ipAddress = value;
                OnPropertyChanged();
            }
        }

        public string Netmask
        {
            get => _netmask;
            set
            {
                if (_netmask == value)
                {
                    return;
                }

                _netmask = value;
                OnPropertyChanged();
            }
        }

        public string Gateway
        {
            get => _gateway;
            set
            {
                if (_gateway == value)
                {
                    return;
                }

                _gateway = value;
                OnPropertyChanged();
            }
        }

        public List<string> KnownWifiNetworks
        {
            get => _knownWifiNetworks;
            set
            {
                // No equality check here, so every assignment raises a notification, including one
                // that reassigns the same list.
                _knownWifiNetworks = value;
                OnPropertyChanged();
            }
        }

        public string SelectedWifiNetwork
        {
            get => _selectedWifiNetwork;
            set
            {
                if (_selectedWifiNetwork == value)
                {
                    return;
                }

                _selectedWifiNetwork = value;
                OnPropertyChanged();
            }
        }
        public WifiPowerRequest.PowerMode SelectedPowerMode
        {
            get => _selectedPowerMode;
            set
            {
                if (_selectedPowerMode == value)
                {
                    return;
                }

                _selectedPowerMode = value;
                OnPropertyChanged();
                // IsClientMode and IsAccesspointMode are both derived from SelectedPowerMode, so
                // they are re-announced whenever it changes.
                OnPropertyChanged(nameof(IsClientMode));
                OnPropertyChanged(nameof(IsAccesspointMode));
            }
        }

        public bool IsClientMode
        {
            get => SelectedPowerMode == WifiPowerRequest.PowerMode.Client;
            set
            {
                // Setting false is ignored, so clearing one of the two flags never changes the
                // mode; only setting one true switches it, and the other flag then reads false.
                if (!value)
                {
                    return;
                }

                SelectedPowerMode = WifiPowerRequest.PowerMode.Client;
            }
        }

        public bool IsAccesspointMode
        {
            get => SelectedPowerMode == WifiPowerRequest.PowerMode.AcessPoint;
            set
            {
                if (!value)
                {
                    return;
                }

                SelectedPowerMode = WifiPowerRequest.PowerMode.AcessPoint;
            }
        }
        #endregion

        #region Power on/off

        public AsyncCommand PowerOnCommand { get; set; }

        private bool CanPowerOn()
        {
            // Any other mode, for example Off, disables PowerOnCommand.
            return SelectedPowerMode is WifiPowerRequest.PowerMode.Client
                or WifiPowerRequest.PowerMode.AcessPoint;
        }

        public async Task PowerOn()
        {
            // The returned result is not inspected; the UI state does not change here, and the new
            // status appears only after a later GetCurrentWifiNetworkConfig.
            await _bm3Client.WifiPower(powerMode: SelectedPowerMode);
        }

        public AsyncCommand PowerOffCommand { get; set; }

        private bool CanPowerOff()
        {
            return true;
        }

        public async Task PowerOff()
        {
            await _bm3Client.WifiPower(powerMode: WifiPowerRequest.PowerMode.Off);
        }
        #endregion

        #region Connect/disconnect

        public AsyncCommand ConnectCommand { get; set; }

        private bool CanConnect()
        {
            // A null or empty selection keeps ConnectCommand disabled.
            return SelectedWifiNetwork.IsNullOrEmpty() == false;
        }

        public async Task Connect()
        {
            // The guard is repeated because Connect is public and can be called without going
            // through the command's predicate.
            if (SelectedWifiNetwork.IsNullOrEmpty())
            {
                return;
            }
            var (result, message) = await _bm3Client.WifiConnectAsync(SelectedWifiNetwork);
        }

        public AsyncCommand DisconnectCommand { get; set; }

        private bool CanDisconnect()
        {
            return true;
        }

        public async Task Disconnect()
        {
            await _bm3Client.WifiDisconnectAsync();
        }
        #endregion
        #region Setting config

        public AsyncCommand SetWifiNetworkConfigCommand { get; set; }

        private bool CanSetWifiNetworkConfig()
        {
            // Both fields must contain non-whitespace text; an all-space password such as "   "
            // keeps the command disabled.
            return AccesspointName.IsNullOrWhiteSpace() == false && 
                   Password.IsNullOrWhiteSpace() == false;
        }

        public async Task<bool> SetWifiNetworkConfig()
        {
            try
            {
                // Re-checked for direct callers; returning false here sends nothing to the device.
                if (!CanSetWifiNetworkConfig())
                {
                    return false;
                }
                // Three steps run in order and each runs only if the previous one succeeded:
                // switch the radio to Client mode, send the network configuration, then store the
                // name and password. For example, if the power call succeeds but
                // SetNetworkConfigAsync fails, the error is logged, SetWifiNetworkDataAsync is
                // skipped and the method returns false.
                var (result, message) = await 
                    _bm3Client.WifiPower(WifiPowerRequest.PowerMode.Client);
                if (result == CommunicationResult.Succes)
                {
                    var authType = Password.IsNullOrEmpty()
                        ? SetNetworkConfigRequest.AuthenticationType.Open
                        : SetNetworkConfigRequest.AuthenticationType.WpaTkip;
                    (result, message) =
                        await _bm3Client.SetNetworkConfigAsync(ssid: AccesspointName, 
                            password: Password, authentication: authType, channel: 0, security: 0);
                    if (result == CommunicationResult.Succes)
                    {
                        (result, message) =
                            await _bm3Client.SetWifiNetworkDataAsync(AccesspointName, Password);
                        if (result == CommunicationResult.Succes)
                        {
                            DebugLogger.Debug($"{result}: '{message}'");
                        }
                        else
                        {
                            CompositeErrorLogger.Error($"{result}: '{message}'");
                        }
                    }
                    else
                    {
                     CompositeErrorLogger.Error($"{result}: '{message}'");   
                    }
                }
                else
                {
                    CompositeErrorLogger.Error($"{result}: '{message}'");
                }

                // result is reused by every step, so it holds the outcome of the last step
                // attempted, and true is returned only when all three succeeded.
                return result == CommunicationResult.Succes;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into false, so callers only see a boolean and
                // never a throw from this method.
                CompositeErrorLogger.Error(ex);
                return false;
            }
        }

        #endregion
        #region Get current wifi info

        public AsyncCommand GetCurrentWifiNetworkConfigCommand { get; set; }

        private bool CanGetCurrentWifiNetworkConfig()
        {
            return true;
        }
        
        public async Task GetCurrentWifiNetworkConfig()    
        {
            // A failed call leaves the displayed fields as they were.
            var (result, message, info) = await _bm3Client.GetCurrentWifiNetworkInfo();
            if (result != CommunicationResult.Succes)
            {
                return;
            }
            State = info.State;
            SSID = info.SSID;
            BSSID = info.BSSID;
            IpAddress = info.IpAddress;
            Netmask = info.NetMask;
            MacAddress = info.MacAddress;
            Gateway = info.Gateway;
            // The event reports "connected" when an IP address is present and "not connected"
            // otherwise, so subscribers also see a lost connection.
            WifiStateChanged?.Invoke(this, (!IpAddress.IsNullOrWhiteSpace(),SSID));
        }

        public bool IsCheckingConfig
        {
            // Reads true while a poll is running and also whenever no timer has been created yet,
            // so it is true before the first start.
            get => _isCheckingConfig || _wifiConfigTimer == null;
            set
            {
                if (_isCheckingConfig == value)
                {
                    return;
                }
                _isCheckingConfig = value;
                OnPropertyChanged();
            }
        }

        public AsyncCommand StartWifiConfigTimerCommand { get; set; }
        public AsyncCommand StopWifiConfigTimerCommand { get; set; }

        private async Task StartWifiConfigTimer()
        {
            // Completes at once; the method has no real asynchronous work and exists in this form
            // to fit CreateAsyncCommand.
            await Task.CompletedTask;
            // The timer is created and its Tick handler attached only once, so repeated starts
            // never add a second handler.
            if (_wifiConfigTimer == null)
            {
                _wifiConfigTimer = new DispatcherTimer();
                _wifiConfigTimer.Interval = TimeSpan.FromSeconds(5);
                _wifiConfigTimer.Tick += _wifiConfigTimer_Tick;
            }
            else if (_wifiConfigTimer.IsEnabled)
            {
                // An already running timer is left alone rather than restarted, so its current
                // five-second period is kept.
                return;
            }
            _wifiConfigTimer.Start();
        }

        private async Task StopWifiConfigTimer()
        {
            await Task.CompletedTask;
            // Stopping before any start does nothing; in that case IsCheckingConfig already reads
            // true because the timer is null.
            if (_wifiConfigTimer == null)
            {
                return;
            }
            _wifiConfigTimer.Stop();
            // After a stop the property stays true, since no tick runs to clear it until the timer
            // is started again and a poll completes.
            IsCheckingConfig = true;
        }

        private bool CanStartOrStopTimer()
        {
            return true;
        }
        #endregion
        #region Get known wifinetworks
        
        public AsyncCommand GetKnownWifiNetworksCommand { get; set; }

        private bool CanGetKnownWifiNetworks()
        {
            return true;
        }

        internal async Task GetKnownWifiNetworks()
        {
            // The whole list is replaced with the client's result, and the unconditional setter
            // notifies bound views.
            KnownWifiNetworks = await _bm3Client.GetConfiguredNetworksAsync();
        }
        
        
        public AsyncCommand DeleteNetworkCommand { get; set; }

        private bool CanDeleteNetwork()
        {
            // Mirrors CanConnect: the command is enabled only while a network is selected.
            return SelectedWifiNetwork.IsNullOrEmpty() == false;
        }
        
        internal async Task DeleteNetwork()
        {
            if (SelectedWifiNetwork.IsNullOrEmpty())
            {
                return;
            }
            var (result, message) = await _bm3Client.WifiForgetAsync(SelectedWifiNetwork);
            // The list is reloaded whether or not the forget call succeeded, so the view shows
            // what the device now reports.
            await GetKnownWifiNetworks();
        }

        internal async Task DeleteNetwork(string ssid)
        {
            // Unlike the parameterless overload, this one neither checks the ssid nor refreshes
            // KnownWifiNetworks afterwards.
            var (result, message) = await _bm3Client.WifiForgetAsync(ssid);
        }
        #endregion

        #region Get server config data

        public AsyncCommand GetWifiNetworkServerVariablesCommand { get; set; }

        private bool CanGetWifiNetworkServerVariables()
        {
            return true;
        }
        
        public async Task GetWifiNetworkServerVariables()    
        {
            var (result, message, accessPointName, password) = await _bm3Client.GetConfiguredWifiNetworkAsync();
            // On failure the previously shown name and password are left in place.
            if (result != CommunicationResult.Succes)
            {
                return;
            }
            // Assigning both values fires change notifications, which re-evaluate
            // CanSetWifiNetworkConfig and can enable SetWifiNetworkConfigCommand.
            AccesspointName = accessPointName;
            Password = password;
        }

        #endregion
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null,
            bool skipHasChanges = false)
        {
            base.OnPropertyChanged(propertyName, skipHasChanges);
            // Runs after every notification raised through this override, so any bound property
            // change makes all commands re-query their can-execute state.
            CommandManager.RaiseCanExecuteChanged();
        }
    }
}
