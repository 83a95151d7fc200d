/*
 * Shows and changes whether the server is registered to a club, using the club number and password
 * kept in the app settings. GetRegistrationDataAsync first checks for a connected Wi-Fi access
 * point. It then asks the communicator for the registration status and fills IsRegistered,
 * Registree and LastMessage. When the server reports a club number different from the one in
 * settings, HasClubNumberMismatch redirects AppClubNumber and AppPassword to private fields, so
 * the server's value is shown without overwriting settings. Register and Unregister send the
 * credentials, wait two seconds and reload the status. Every property change re-queries all three
 * commands.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.BCS.App;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

public class ServerRegistrationViewmodel : NotifyingObject
{
    private readonly IAppSettings? _appSettings;
    private readonly IServerCommunication _communicator;
    private bool _hasClubNumberMismatch;
    private string? _registeredClubNumber;
    private string? _registrationPassword;
    private bool _isRegistered;
    private string? _registree;
    private string? _lastMessage;

    public ServerRegistrationViewmodel(IAppSettings appSettings, 
        WifiConnectionsViewmodel wifiConnectionsViewmodel,
        IServerCommunication communicator, IErrorHandler errorHandler)
    {
        _communicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
        _appSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));

        WifiConnectionsViewmodel = wifiConnectionsViewmodel ?? throw new ArgumentNullException(nameof(wifiConnectionsViewmodel));

        RegisterCommand = CommandManager.CreateAsyncCommand(Register, CanRegister, errorHandler);

        // Unregister shares the enabling rule of Register but also requires a confirming second
        // click, with a prompt built from two resource strings.
        UnregisterCommand = CommandManager.CreateAsyncCommand(Unregister, CanUnregister, errorHandler, hasConfirmationDialog: true, confirmation: SafeResourceLoader.Instance.GetString("ServerRegistration_Confirm_Unregister") + Environment.NewLine +  SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"), 
            buttontext: SafeResourceLoader.Instance.GetString("ServerRegistration_Command_Unregister"));

        GetRegistrationDataCommand = CommandManager.CreateAsyncCommand(GetRegistrationDataAsync, CanGetRegistrationData, errorHandler);
    }

    /// <summary>
    /// Reset writes the club number and password fields directly, bypassing their setters, so the
    /// app settings are left untouched. With the mismatch flag cleared, both properties read from
    /// settings again.
    /// </summary>
    public void Reset()
    {
        HasClubNumberMismatch = false;
        _registeredClubNumber = string.Empty;
        _registrationPassword = string.Empty;
        IsRegistered = false;
        Registree = string.Empty;
        LastMessage = string.Empty;
    }

    public bool HasClubNumberMismatch
    {
        get => _hasClubNumberMismatch;

        // Turning the flag on also shows the mismatch text and blanks AppPassword. Because the
        // flag is already true at that point, the blank goes only to the private field and not to
        // settings.
        set
        {
            if (_hasClubNumberMismatch == value) return;
            _hasClubNumberMismatch = value;
            if (_hasClubNumberMismatch)
            {
                LastMessage = SafeResourceLoader.Instance.GetString("ServerRegistration_Text_ClubMismatch");
                AppPassword = "";
            }

            OnPropertyChanged();
        }
    }

    public string? AppClubNumber
    {
        // While no club number is stored privately, the value comes from settings. Otherwise the
        // private value is shown only during a mismatch. For example, if settings hold 123, the
        // server reports 456 and the flag is on, this reads 456 while settings still hold 123.
        get => _registeredClubNumber.IsNullOrWhiteSpace() ? _appSettings?.AppClubNumber : HasClubNumberMismatch ? _registeredClubNumber : _appSettings!.AppClubNumber;


        set
        {
            // The private field is always written, but settings are written only when there is no
            // mismatch. The comparison uses the getter, so a value equal to the one currently
            // shown is ignored.
            if (value == AppClubNumber) return;
            _registeredClubNumber = value;
            if (!HasClubNumberMismatch)
            {
                _appSettings!.AppClubNumber = value;
            }

            OnPropertyChanged();
        }
    }

    public string? AppPassword
    {
        get => HasClubNumberMismatch ? _registrationPassword : _appSettings.AppPassword;

        set
        {
            if (value == AppPassword) return;
            _registrationPassword = value;
            if (!HasClubNumberMismatch)
            {
                _appSettings!.AppPassword = value;
            }

            OnPropertyChanged();
        }
    }

    public WifiConnectionsViewmodel WifiConnectionsViewmodel { get; }

    public bool IsRegistered
    {
        get => _isRegistered;

        set
        {
            if (_isRegistered == value) return;
            _isRegistered = value;
            OnPropertyChanged();
        }
    }

    public string? Registree
    {
        get => _registree;

        set
        {
            if (value == _registree) return;
            _registree = value;
            OnPropertyChanged();
        }
    }

    public string? LastMessage
    {
        get => _lastMessage;

        set
        {
            if (value == _lastMessage) return;
            _lastMessage = value;
            OnPropertyChanged();
        }
    }

    public AsyncCommand GetRegistrationDataCommand { get; set; }

    public async Task GetRegistrationDataAsync()
    {
        try
        {
            IsBusy = true;
            // Yielding once after setting IsBusy lets the rest of the work continue
            // asynchronously.
            await Task.Delay(1);
            await WifiConnectionsViewmodel.CheckConnectedWifiNetworkAsync();
            // If no access point is connected, the method stops here. The finally block still
            // clears IsBusy, and LastMessage keeps its earlier text.
            if (WifiConnectionsViewmodel.ConnectedAccesspointName.IsNullOrWhiteSpace()) return;
            (DeviceRegistrationResult Result, string? ClubNumber, string? RegisteredTo, string? Message) = await _communicator.GetServerRegistrationStatus();
            IsRegistered = Result.HasFlag(DeviceRegistrationResult.Registered);
            bool isErrorResult = Result.HasFlag(DeviceRegistrationResult.Error);
            LastMessage = isErrorResult ? Message : string.Empty;
            if (IsRegistered)
            {
                Registree = IsRegistered ? RegisteredTo : SafeResourceLoader.Instance.GetString("ServerRegistration_Text_NotRegistered");
                // The mismatch flag is set before the club number. That way, when the numbers
                // differ, AppClubNumber stores the server's value privately instead of writing it
                // to settings.
                HasClubNumberMismatch = ClubNumber != _appSettings.AppClubNumber;
                AppClubNumber = ClubNumber;
            }
            else
            {
                LastMessage = SafeResourceLoader.Instance.GetString("ServerRegistration_Text_NoData");
            }

            await Task.Delay(1);
            CommandManager.RaiseCanExecuteChanged();
        }
        catch (Exception ex)
        {
            // Failures from the Wi-Fi check or the status query become the message and are not
            // rethrown.
            LastMessage = ex.Message;
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool CanGetRegistrationData() => true;

    public AsyncCommand RegisterCommand { get; set; }

    private async Task Register()
    {
        try
        {
            IsBusy = true;
            await Task.Delay(1);
            // This method has no catch. A failure propagates to the caller after IsBusy is
            // cleared.
            await _communicator.RegisterServer(AppClubNumber!, AppPassword!);
            await Task.Delay(2000);
            await GetRegistrationDataAsync();
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool CanRegister()
    {
        return !AppClubNumber.IsNullOrWhiteSpace() && !AppPassword.IsNullOrWhiteSpace();
    }

    public AsyncCommand UnregisterCommand { get; set; }

    private async Task Unregister()
    {
        try
        {
            IsBusy = true;
            await Task.Delay(1);
            var result = await _communicator.UnregisterServer(AppClubNumber!, AppPassword!);           
            // Only SuccessfullyUnregistered in the second tuple item leads to the wait and the
            // status reload. Any other code returns without setting a message.
            if (result.Item2 != ResultCode.SuccessfullyUnregistered) return;

            await Task.Delay(2000);
            await GetRegistrationDataAsync();
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool CanUnregister() => CanRegister();

    /// <summary>
    /// Every property change first re-queries all three commands. This is how CanRegister and
    /// CanUnregister follow edits to the club number and password.
    /// </summary>
    protected override void OnPropertyChanged(string? propertyName = null, bool skipHasChanges = false)
    {
        RegisterCommand.RaiseCanExecuteChanged();
        GetRegistrationDataCommand.RaiseCanExecuteChanged();
        UnregisterCommand.RaiseCanExecuteChanged();

        base.OnPropertyChanged(propertyName, skipHasChanges);
    }
}
