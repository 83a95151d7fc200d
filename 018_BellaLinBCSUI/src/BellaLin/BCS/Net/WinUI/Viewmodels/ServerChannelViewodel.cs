/*
 * Lets the user choose a region and channel for a server and send that pair to it. The regions
 * come from the dictionary passed to the constructor. Choosing a region refills AllowedChannels
 * from that dictionary, and assigning Server copies the server's current region and channel into
 * the selection. SetRegionAndChannelCommand runs only after a confirming second click. It then
 * forwards the pair to the server, shows the outcome in UpdateResult and reloads the selection
 * from the server's refreshed info. Every change to the selection clears the command's executed
 * flag and re-queries whether the command can run.
 */
using System.Collections.ObjectModel;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

public class ServerChannelViewodel : NotifyingObject
{
    /// <summary>
    /// SelectedRegion indexes this map directly and takes First() of the result, so any region that
    /// gets selected must be a key here with at least one channel.
    /// </summary>
    private readonly Dictionary<Regions, List<int>> AllowedChannelsForRegion;
    private ObservableServer _server;
    private ServerInfo.BridgemateServerType _bridgemateServerType;
    private int? _selectedChannel;
    private Regions? _selectedRegion;
    private string _updateResult;

    public ServerChannelViewodel(ServerInfo.BridgemateServerType? serverType, Dictionary<Regions, List<int>> allowedChannelsForRegions)
    {
        AllowedChannelsForRegion = allowedChannelsForRegions;
        AllRegions = new RangeObservableCollection<Regions>(allowedChannelsForRegions.Keys);

        // While the command waits for the second click, the AwaitingConfirmation handler below
        // shows the click-again text in UpdateResult. Its error handler is built on DebugLogger.
        SetRegionAndChannelCommand = CommandManager.CreateAsyncCommand(
               execute: SetRegionAndChannel,
               canExecute: CanSetRegionAndChannel,
                errorHandler: new ErrorLogger(DebugLogger),
               hasConfirmationDialog: true,
               buttontext: SafeResourceLoader.Instance.GetString("ServerChannel_Command_Update"),
               confirmation: SafeResourceLoader.Instance.GetString("Common_ClickAgainToConfirm"));
        SetRegionAndChannelCommand.AwaitingConfirmation += (s, e) =>
             { UpdateResult = SafeResourceLoader.Instance.GetString("Common_ClickAgainToConfirm"); };

        if (serverType != null)
        {
            BridgemateServerType = serverType.Value;
        }
    }

    public ObservableServer Server
    {
        get => _server;
        // A region or channel below zero on the server becomes null, meaning nothing is selected.
        // A null server leaves the current selection unchanged.
        set
        {
            _server = value;
            if (_server == null) return;

            SelectedRegion = _server.Region >= 0 ? _server.Region : null;
            SelectedChannel = _server.Channel >= 0 ? Server.Channel : null;
        }
    }

    public ServerInfo.BridgemateServerType BridgemateServerType
    {
        get => _bridgemateServerType;
        set
        {
            _bridgemateServerType = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Gets the the allowed channels for currently selected region.
    /// </summary>
    public ObservableCollection<int> AllowedChannels { get; set; } = [];

    /// <summary>
    /// Gets or sets the value for the channel that is currently selected.
    /// </summary>
    public int? SelectedChannel
    {
        get => _selectedChannel;

        set
        {
            if (value == _selectedChannel) return;
            SetRegionAndChannelCommand.HasBeenExecuted = false;

            _selectedChannel = value;
            OnPropertyChanged();
            SetRegionAndChannelCommand!.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Holds all the regions for which allowed channels are known.
    /// </summary>
    public RangeObservableCollection<Regions> AllRegions { get; set; }

    /// <summary>
    /// Gets and sets the selected region.
    /// </summary>
    public Regions? SelectedRegion
    {
        get => _selectedRegion;

        set
        {
            if (value == _selectedRegion) return;
            SetRegionAndChannelCommand.HasBeenExecuted = false;

            _selectedRegion = value;
            var hasValue = _selectedRegion.HasValue;
            // Changing the region always empties AllowedChannels. If a region is set, the list is
            // refilled from the dictionary before SelectedChannel is reassigned.
            AllowedChannels.Clear();

            if (_selectedRegion.HasValue)
            {
                AllowedChannels.AddRange(AllowedChannelsForRegion[_selectedRegion.Value]);
                SelectedChannel = AllowedChannels.First();
            }

            if (hasValue)
            {
                SelectedChannel = 0;
            }

            OnPropertyChanged();
            SetRegionAndChannelCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Gets or sets the async command.
    /// </summary>
    public AsyncCommand? SetRegionAndChannelCommand { get; set; }

    /// <summary>
    /// Both values are nullable. A null channel makes the &gt;= 0 test false, so the command stays
    /// disabled, while a null region passes this test. For example, region set with channel 3 gives
    /// true, and region set with channel null gives false.
    /// </summary>
    private bool CanSetRegionAndChannel() => SelectedRegion != ServerInfo.Regions.Null && SelectedChannel >= 0;

    private async Task SetRegionAndChannel()
    {
        // A missing region or channel ends the method with no message. The Null region and a
        // negative channel below get a validation text instead, and the server is not called.
        if (!SelectedRegion.HasValue || !SelectedChannel.HasValue)
            return;
        var region = SelectedRegion.Value;
        var channel = SelectedChannel.Value;

        // Handle conditions which is not caught by CanExecute
        if (region == ServerInfo.Regions.Null)
        {
            UpdateResult = SafeResourceLoader.Instance.GetString("ServerChannel_Validation_Region");
            return;
        }
        if (channel < 0)
        {
            UpdateResult = SafeResourceLoader.Instance.GetString("ServerChannel_Validation_Channel");
            return;
        }

        try
        {
            // Forward request to Server driver.
            var result = await Server.SetRegionChannelAsync(region, channel);
            // On success, the message shows the requested region and channel. Otherwise, the
            // server's own text from the second tuple item is shown as it is.
            if (result.Item1 == BM3Infrastructure.Enums.ResultCode.SuccessfullyConfigured)
            {
                UpdateResult = string.Format(SafeResourceLoader.Instance.GetString("ServerChannel_Text_Configured"), region, channel);
            }
            else
            {
                UpdateResult = result.Item2;
            }

            // Refresh server info to confirm the change
            var serverInfo = await Server.RefreshServerInfoAsync();

            // Update UI to reflect the actual (server confirmed) channel and region
            SelectedChannel = serverInfo.Channel;
            // The channel is assigned before the region. If the refreshed region differs from the
            // selection, the region setter refills AllowedChannels and reassigns SelectedChannel
            // afterwards. If the region is unchanged, that setter returns early and the server's
            // channel stays selected.
            SelectedRegion = serverInfo.Region;
        }
        catch (Exception ex)
        {
            // An exception from either server call ends up here as a formatted message. The
            // selection keeps whatever was last assigned.
            UpdateResult = string.Format(SafeResourceLoader.Instance.GetString("ServerChannel_Text_Error"), ex.Message);
        }
    }

    /// <summary>
    /// The result of the last update operation.
    /// </summary>
    public string UpdateResult
    {
        get => _updateResult;

        set
        {
            _updateResult = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// A logger used only for internal debugging.
    /// </summary>
    private static readonly ILoggingService DebugLogger = 
        LoggingProvider.GetLogger("DebugLogger");
}
