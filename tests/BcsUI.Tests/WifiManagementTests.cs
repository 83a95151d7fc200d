using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Interfaces;
using BM3Infrastructure.Enums;
using Xunit;

/// <summary>The Wi-Fi screen of a Bridgemate 3 server over the server's stand-in.</summary>
public class WifiManagementTests
{
    /// <summary>The server, failing the request for its current network.</summary>
    private sealed class FailsNetworkInfo(IBm3Services server) : IBm3Services
    {
        public Task<object> RequestAsync(string command, object[] arguments) => command == "GetCurrentWifiNetworkInfo"
            ? Task.FromResult<object>((CommunicationResult.Error, "Not reachable", (CurrentWifiNetworkInfo)null!)) : server.RequestAsync(command, arguments);
    }

    [Fact]
    public async Task A_failed_network_info_request_keeps_the_shown_network()
    {
        var logger = new EmptyLogger();
        var info = new CurrentWifiNetworkInfo { SSID = "ClubNet", IpAddress = "10.0.0.5", State = CurrentWifiNetworkInfo.WifiNetworkState.Connected };
        var screen = new WifiManagementViewmodel(info, new BM3(new FailsNetworkInfo(new Bm3USBDotNetService())), logger, logger, logger);

        await screen.GetCurrentWifiNetworkConfig();

        Assert.Equal(("ClubNet", "10.0.0.5", CurrentWifiNetworkInfo.WifiNetworkState.Connected), (screen.SSID, screen.IpAddress, screen.State));
    }

    [Fact]
    public async Task A_lost_network_is_reported_as_not_connected()
    {
        var logger = new EmptyLogger();
        var server = new Bm3USBDotNetService();
        server.Networks.Add(("ClubNet", 80, ""));
        var bm3 = new BM3(server);
        await bm3.WifiPower(WifiPowerRequest.PowerMode.ON);
        await bm3.SetNetworkConfigAsync("ClubNet", "", SetNetworkConfigRequest.AuthenticationType.Open, 0, 0);
        await bm3.WifiConnectAsync("ClubNet");
        var screen = new WifiManagementViewmodel(new CurrentWifiNetworkInfo(), bm3, logger, logger, logger);
        var states = new List<bool>();
        screen.WifiStateChanged += (_, state) => states.Add(state.isConnected);

        await screen.GetCurrentWifiNetworkConfig();
        await bm3.WifiDisconnectAsync();
        await screen.GetCurrentWifiNetworkConfig();

        Assert.Equal(new[] { true, false }, states);
    }
}
