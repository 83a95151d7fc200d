/*
 * Presents one Bridgemate table model for display and control. Connection, mode and server type
 * are read from and written to the model. TD call status is held locally, seeded from the model's
 * calls, and reported through TdCallStatusChanged. Connection state has three values: null for
 * unknown, otherwise the model's flag, shown as Off, Ready or Error. Resetting a TD call goes to
 * the table manager by section letters and table number.
 */
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.UI.Viewmodels;

public class BridgemateViewmodel : NotifyingObjectWithLogging
{
    public BridgemateViewmodel(
    string sessionGuid,
        BridgemateModel bridgemate,
        ITableManagement tableManager,
        Func<bool> usePagers,
        Func<bool> canUseOfflineMode,
        ILoggingService debugLogger,
        ILoggingService errorLogger,
        ILoggingService performanceLogger) : base(debugLogger, errorLogger, performanceLogger)
    {
        SessionGuid = sessionGuid;
        _usePagers = usePagers;
        _canUseOfflineMode = canUseOfflineMode;
        _bridgemate = bridgemate ?? throw new ArgumentNullException(nameof(bridgemate));

        // A model reporting not connected starts as unknown (null), not as false; only a connected
        // model starts known.
        if (bridgemate.ConnectedState) _isConnected = true;

        _tableManager = tableManager ?? throw new ArgumentNullException(nameof(_tableManager));
        ResetTDCallCommand = CommandManager.CreateAsyncCommand(ResetTDCall, CanResetTDCall, new ErrorLogger(ErrorLogger));
        ToggleTdCallStatusCommand = CommandManager.CreateAsyncCommand(ToggleTdCallStatus, () => true, new ErrorLogger(ErrorLogger));
        // Initialise status from any existing TD call record (most recent call that is not completed)
        var activeTdCall = bridgemate.TDCalls?
  .OrderByDescending(c => c.Id)
  .FirstOrDefault(c => c.Status != TDCallStatus.Completed);
        // With no calls, or only completed ones, the status starts as None. For example, calls 3
        // Completed, 2 Posted and 1 New give Posted.
        _tdCallStatus = activeTdCall?.Status ?? TDCallStatus.None;
    }

    public event EventHandler<TDCallStatus>? TdCallStatusChanged;

    public string SessionGuid { get; private set; }

    public BridgemateModel Bridgemate => _bridgemate;

    public string SectionLetters => _bridgemate.SectionLetterId;

    public int TableNumber => _bridgemate.TableNumberId;

    public string TableLabel => $"{SectionLetters}{TableNumber}";

    public string TableDescription => string.Format(SafeResourceLoader.Instance.GetString("Bridgemates_Text_Table"), TableNumber);

    public string TableFullDescription => string.Format(SafeResourceLoader.Instance.GetString("Bridgemates_Text_Table"), $"{SectionLetters}{TableNumber}");

    public bool CanUseOfflineMode => _canUseOfflineMode();

    public bool? IsConnected
    {
        // While unknown this returns null; once known it returns the model's current flag, not the
        // stored value.
        get => _isConnected == null ? null : _bridgemate.ConnectedState;
        set
        {
            // Null marks the state unknown and sets the model to false. Only Status is notified
            // here, not IsConnected.
            if (value == null)
            {
                _isConnected = null;
                _bridgemate.ConnectedState = false;
                OnPropertyChanged(nameof(Status));
                return;
            }

            // Compared against the reported value, so a value already held by the model still
            // leaves the unknown state.
            if (value == IsConnected) return;
            // The model is updated before the local field, so the getter already reads the new
            // value when notifications fire.
            _bridgemate.ConnectedState = value.Value;
            _isConnected = value;
            OnPropertyChanged(nameof(IsConnected));
            OnPropertyChanged(nameof(Status));
        }
    }

    public bool IsInOfflineMode
    {
        get => ConnectionMode == BridgemateModel.ConnectionMode.Offline;
    }

    public BridgemateModel.ConnectionMode ConnectionMode
    {
        get => _bridgemate.Mode;
        set
        {
            if (value == _bridgemate.Mode) return;
            _bridgemate.Mode = value;
            OnPropertyChanged(nameof(ConnectionMode));
            OnPropertyChanged(nameof(IsInOfflineMode));
        }
    }

    public LEDStatus Status
    {
        get
        {
            // true maps to Ready, false to Error, and unknown to Off.
            return IsConnected == true ? LEDStatus.Ready : IsConnected == false ? LEDStatus.Error : LEDStatus.Off;
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (value == _isSelected) return;
            _isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }

    /// <summary>
    /// When true, TdCallStatus changes will NOT raise TdCallStatusChanged.
    /// </summary>
    internal bool BlockRaiseTdCallChanged { get; set; }

    /// <summary>
    /// Notifies ShortServerTypeDescription alongside ServerType; ServerTypeDescription gets no
    /// notification of its own.
    /// </summary>
    public BridgemateServerType ServerType
    {
        get => _bridgemate.ServerType;
        set
        {
            if (value == _bridgemate.ServerType) return;
            _bridgemate.ServerType = value;
            OnPropertyChanged(nameof(ServerType));
            OnPropertyChanged(nameof(ShortServerTypeDescription));
        }
    }

    public string ServerTypeDescription
    {
        get => ServerTypeDescriptor.Instance.GetDescription(ServerType);
    }

    public string ShortServerTypeDescription
    {
        // Any status other than None, Completed included, shows "TD!" in place of the short server
        // type.
        get => HasTDCall() ? "TD!" : ShortServerTypeDescriptor.Instance.GetDescription(ServerType);
    }

    public bool HasTDCall()
    {
        return TdCallStatus != TDCallStatus.None;
    }

    /// <summary>
    /// Re-evaluates the pager setting on each read; it is re-notified only when TdCallStatus
    /// changes.
    /// </summary>
    public bool ShowTdCallStatusToggle => !_usePagers() && HasTDCall();

    public TDCallStatus TdCallStatus
    {
        get => _tdCallStatus;
        set
        {
            // BlockRaiseTdCallChanged suppresses only the outgoing event; the three property
            // notifications still fire.
            if (value == _tdCallStatus) return;
            _tdCallStatus = value;
            OnPropertyChanged(nameof(TdCallStatus));
            OnPropertyChanged(nameof(ShowTdCallStatusToggle));
            OnPropertyChanged(nameof(ShortServerTypeDescription));
            if (!BlockRaiseTdCallChanged)
                TdCallStatusChanged?.Invoke(this, value);
        }
    }

    public AsyncCommand ResetTDCallCommand { get; set; }

    public AsyncCommand ToggleTdCallStatusCommand { get; set; }

    private async Task ResetTDCall()
    {
        // The local TdCallStatus is left as it is here; it changes only through its setter.
        await _tableManager.ResetTDCallAsync(SectionLetters, TableNumber);
    }

    private bool CanResetTDCall()
    {
        return HasTDCall();
    }

    private async Task ToggleTdCallStatus()
    {
        await Task.CompletedTask;

        // Cycles None, New, Posted, Completed, then back to None; any other value goes to New. The
        // change is assigned through the property, so notifications and the event fire.
        TdCallStatus = TdCallStatus switch
        {
            TDCallStatus.None => TDCallStatus.New,
            TDCallStatus.New => TDCallStatus.Posted,
            TDCallStatus.Posted => TDCallStatus.Completed,
            TDCallStatus.Completed => TDCallStatus.None,
            _ => TDCallStatus.New
        };
    }

    private readonly BridgemateModel _bridgemate;
    private readonly ITableManagement _tableManager;
    private readonly Func<bool> _usePagers;
    private readonly Func<bool> _canUseOfflineMode;
    /// <summary>
    /// Null means the connection state is unknown.
    /// </summary>
    private bool? _isConnected;
    private bool _isSelected;
    private TDCallStatus _tdCallStatus;
}
