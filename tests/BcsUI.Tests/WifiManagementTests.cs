using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.Bridgemate3.Client;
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
}
