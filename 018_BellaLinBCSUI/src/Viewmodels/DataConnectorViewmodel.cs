/*
 * Tracks the data connector client for the UI: which transport it uses, whether it is connected,
 * and whether it is monitoring or paused by the user. From these it derives an LED status and a
 * multi-line status text. RefreshConnectionInfoAsync probes the client to update IsConnected
 * without changing monitoring. Ping, run through PingCommand, marks the viewmodel busy for the
 * exchange and updates the connection state from the reply. Pause and monitoring changes are
 * pushed into the client's IsMonitoring, and every property that depends on a change is re-raised.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Viewmodels;

public class DataConnectorViewmodel : NotifyingObjectWithLogging
{
   /// <summary>
   /// The factory is called again on every use, so each property reflects whatever client it
   /// returns at that moment.
   /// </summary>
   private readonly Func<BellaLin.Bridgemate.DataConnectorClasses.Interfaces.IBcsDataConnectorClient> _getClient;
   private bool _isConnected = false;
   private DateTime? _lastContact;
   private bool? _isPaused; //true: paused (after user intervention); false: not paused (after user intervention); null: user has not intervened
   private bool _isMonitoring = false;
   private RangeObservableCollection<string> _messages = new();

   public DataConnectorViewmodel(Func<BellaLin.Bridgemate.DataConnectorClasses.Interfaces.IBcsDataConnectorClient> getClient,
      ILoggingService debugLogger,
      ILoggingService errorLogger,
      ILoggingService performanceLogger) : base(debugLogger, errorLogger, performanceLogger)
   {
      _getClient = getClient ?? throw new ArgumentNullException(nameof(getClient));
      // CanPing always returns true, so the command is never disabled by its own predicate.
      PingCommand = CommandManager.CreateAsyncCommand(Ping, CanPing, AsyncCommandErrorHandler, false, "", "", null, null);
   }

   public bool IsConnected
   {
      get => _isConnected;
      set
      {
         // An unchanged value returns early and raises no notifications, which is why
         // RefreshConnectionInfoAsync raises some of them itself.
         if (_isConnected == value)
            return;

         _isConnected = value;
         OnPropertyChanged(nameof(IsConnected));
         OnPropertyChanged(nameof(LEDStatus));
         OnPropertyChanged(nameof(StatusDescription));
         OnPropertyChanged(nameof(ConnectedDescription));
      }
   }

   /// <summary>
   /// Type patterns are checked before the IsDummy pattern, so a dummy that is an HTTP or pipe
   /// client is described by its type.
   /// </summary>
   public string ProtocolDescription => _getClient() switch
   {
      BcsDataConnectorHttpClient http => $"Http ({http.UrlRoot})",
      BellaLin.Bridgemate.DataConnectorClasses.Communication.BcsDataConnectorPipeClient => SafeResourceLoader.Instance.GetString("DataConnectorOptions_Radio_NamedPipes"),
      { IsDummy: true } => SafeResourceLoader.Instance.GetString("Common_None"),
      _ => SafeResourceLoader.Instance.GetString("DataConnector_Text_Unknown"),
   };

   /// <summary>
   /// If connected and a last contact time is known, that time is formatted into the text; if
   /// connected without one, plain yes; otherwise no.
   /// </summary>
   public string ConnectedDescription => IsConnected
    ? _lastContact is { } lastContact
       ? string.Format(SafeResourceLoader.Instance.GetString("DataConnector_Text_YesChecked"), lastContact.ToLongTimeString())
       : SafeResourceLoader.Instance.GetString("Common_Yes")
       : SafeResourceLoader.Instance.GetString("Common_No");

   /// <summary>
   /// Addresses are listed only when the HTTP client published a "lan" binding with a port;
   /// otherwise the list is empty. Each read enumerates the network adapters again.
   /// </summary>
   public IReadOnlyList<LanAddress> LanAddresses => BcsDataConnectorHttpClient.PublishedLocalHttpBinding == "lan" && BcsDataConnectorHttpClient.PublishedLocalHttpPort is { } port
      ? ListLanUrls(port)
      : Array.Empty<LanAddress>();

   public bool HasLanAddresses => LanAddresses.Count > 0;

   public List<LanAddress> ListLanUrls(int port)
   {
      // The host name entry comes first with an empty adapter name, so the list is never empty
      // even if adapter enumeration fails.
      List<LanAddress> result = [new LanAddress($"http://{Dns.GetHostName()}:{port}", string.Empty)];

      // Any exception during enumeration is swallowed, keeping the entries collected so far.
      try
      {
         foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
         {
            if (adapter.OperationalStatus != OperationalStatus.Up)
               continue;
            if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
               continue;
            foreach (var unicast in adapter.GetIPProperties().UnicastAddresses)
            {
               if (unicast.Address.AddressFamily != AddressFamily.InterNetwork)
                  continue;
               result.Add(new LanAddress($"http://{unicast.Address}:{port}", adapter.Name));
            }
         }
      }
      catch { }

      return result;
   }

   /// <summary>
   /// Probe connection state without disturbing the monitoring state.
   /// </summary>
   public async Task RefreshConnectionInfoAsync()
   {
      OnPropertyChanged(nameof(ProtocolDescription));
      OnPropertyChanged(nameof(LanAddresses));
      OnPropertyChanged(nameof(HasLanAddresses));

      // An HTTP client counts as connected only if ConnectAsync replies with an acknowledgement,
      // and a pipe client counts as connected when it is active. Any other client counts as not
      // connected. Exceptions from ConnectAsync reach the caller.
      var connected = _getClient() switch
      {
         BcsDataConnectorHttpClient http => (await http.ConnectAsync()).DataType == BellaLin.Bridgemate.DataConnector.ScoringProgramClient.DataConnectorResponseData.AcknowledgeConnection,
         BellaLin.Bridgemate.DataConnectorClasses.Communication.BcsDataConnectorPipeClient pipe => pipe.IsActive,
         _ => false,
      };

      // The contact time changes only on success, so a failed probe keeps the previous time.
      if (connected)
         _lastContact = DateTime.Now;
      IsConnected = connected;

      // These are raised explicitly because the IsConnected setter stays silent when the value is
      // unchanged, yet the contact time may have moved.
      OnPropertyChanged(nameof(ConnectedDescription));
      OnPropertyChanged(nameof(StatusDescription));
   }

   public bool IsPaused
   {
      // Until the user intervenes, paused simply mirrors not monitoring; after that the stored
      // choice wins.
      get => _isPaused ?? !_isMonitoring;
      set
      {
         LogPauseState($"{nameof(IsPaused)} set to {value}{(IsPaused == value ? " (ignored: unchanged)" : "")}");
         if (IsPaused == value)
            return;

         // Monitoring is set to the opposite of paused and pushed to the client. Storing the
         // user's choice makes later IsMonitoring writes be ignored while paused.
         _isMonitoring = !value;
         _getClient().IsMonitoring = _isMonitoring;
         _isPaused = value;
         OnPropertyChanged(nameof(IsPaused));
         OnPropertyChanged(nameof(IsMonitoring));
         RaiseStatusChanged();
      }
   }

   public bool IsMonitoring
   {
      // This is false whenever the user has paused, whatever _isMonitoring holds.
      get => _isMonitoring && !_isPaused.GetValueOrDefault();
      set
      {
         LogPauseState($"{nameof(IsMonitoring)} set to {value}" +
            (_isPaused.GetValueOrDefault() ? " (ignored: paused)" : _isMonitoring == value ? " (ignored: unchanged)" : ""));
         // While paused by the user, monitoring writes are dropped; only IsPaused can resume.
         // After the user resumes (_isPaused false), writes apply again.
         if (_isPaused.GetValueOrDefault())
            return;

         if (_isMonitoring == value)
            return;

         _isMonitoring = value;
         OnPropertyChanged(nameof(IsMonitoring));
         OnPropertyChanged(nameof(IsPaused));
         OnPropertyChanged(nameof(LEDStatus));
         OnPropertyChanged(nameof(StatusDescription));
         _getClient().IsMonitoring = value;
      }
   }
   /// <summary>
   /// This reads the client's own flag, which the LED and status text use and which may differ from
   /// _isMonitoring.
   /// </summary>
   private bool IsClientReading => _getClient().IsMonitoring;

   private void LogPauseState(string change)
   {
      DebugLogger.Debug($"{nameof(DataConnectorViewmodel)}: {change}; before: _isPaused={_isPaused?.ToString() ?? "null"}, " +
         $"_isMonitoring={_isMonitoring}, client.IsMonitoring={IsClientReading}.");
   }

   public LEDStatus LEDStatus
   {
      get
      {
         // Priority: disconnected gives Error, then busy gives Busy, then a client not reading
         // gives Off, else Ready.
         if (!IsConnected)
            return LEDStatus.Error;
         if (IsBusy)
            return LEDStatus.Busy;
         if (!IsClientReading)
            return LEDStatus.Off;
         return LEDStatus.Ready;
      }
   }

   public string StatusDescription
   {
      get
      {
         string text = !IsConnected ? SafeResourceLoader.Instance.GetString("Wifi_Status_NotConnected") :
            IsBusy ? SafeResourceLoader.Instance.GetString("DataConnector_Status_Exchanging") :
            IsClientReading ? SafeResourceLoader.Instance.GetString("DataConnector_Status_Reading") : SafeResourceLoader.Instance.GetString("DataConnector_Status_Paused");

         // The status line is followed by the protocol and connection lines, then a blank line and
         // the LAN URLs when any exist.
         var result = new System.Text.StringBuilder(text)
            .AppendLine().Append(SafeResourceLoader.Instance.GetString("Ribbon_Text_BcsConnection")).Append(' ').Append(ProtocolDescription)
            .AppendLine().Append(SafeResourceLoader.Instance.GetString("Ribbon_Text_Connected")).Append(' ').Append(ConnectedDescription);

         if (HasLanAddresses)
         {
            result.AppendLine().AppendLine().Append(SafeResourceLoader.Instance.GetString("Ribbon_Text_RemoteScoringProgramsConnectTo"));
            foreach (var entry in LanAddresses)
               result.AppendLine().Append(entry.Display);
         }

         return result.ToString();
      }
   }

   public void RaiseStatusChanged()
   {
      OnPropertyChanged(nameof(LEDStatus));
      OnPropertyChanged(nameof(StatusDescription));
   }

   public RangeObservableCollection<string> Messages
   {
      get => _messages;
      set
      {
         _messages = value;
         OnPropertyChanged(nameof(Messages));
      }
   }

   public void SignalDataTransfer()
   {
      IsBusy = true;
      RaiseStatusChanged();
   }

   public void SignalEndDataTransfer(LEDStatus status)
   {
      IsBusy = false;
      RaiseStatusChanged();
   }

   public void SetMessages(IEnumerable<string> messages)
   {
      // The collection is refilled in place, so bindings to the same instance stay valid without
      // using the Messages setter.
      Messages.Clear();
      Messages.AddRange(messages);
   }

   public AsyncCommand? PingCommand { get; set; }

   public async Task Ping()
   {
      SignalDataTransfer();
      // The delay starts before the ping and is awaited at the end, so the busy state lasts at
      // least 100 ms even for a fast reply.
      var waitingTask = Task.Delay(100);
      var response = await _getClient().Ping();
      LEDStatus ledStatus;
      if (response.DataType == BellaLin.Bridgemate.DataConnector.ScoringProgramClient.DataConnectorResponseData.Error)
      {
         // A MessageNotFound error leaves the connection as it is. Any other error marks it
         // disconnected and closes the client.
         if (response.ErrorType == BellaLin.Bridgemate.DataConnector.ScoringProgramClient.ErrorType.MessageNotFound)
            ledStatus = LEDStatus.Off;
         else
         {
            IsConnected = false;
            ledStatus = LEDStatus.Error;
            await _getClient().DisconnectAsync();
         }
      }
      else if (response.DataType == BellaLin.Bridgemate.DataConnector.ScoringProgramClient.DataConnectorResponseData.Info)
      {
         ledStatus = IsMonitoring ? LEDStatus.Ready : LEDStatus.Off;
         // An Info reply confirms the connection. Any other reply type yields Error without
         // changing IsConnected.
         IsConnected = true;
      }
      else
         ledStatus = LEDStatus.Error;

      await waitingTask;
      SignalEndDataTransfer(ledStatus);
   }
   private bool CanPing() => true;
}
