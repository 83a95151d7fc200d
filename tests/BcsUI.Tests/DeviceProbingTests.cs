using BellaLin.BCS.App;
using BellaLin.BCS.Net.WinUI;
using Xunit;
using static BellaLin.BCS.Net.WinUI.BCSDeviceConnectionManager;

/// <summary>The main program's USB device probing over the device lookup, pointed at devices by BCS_USB_DEVICES.</summary>
public class DeviceProbingTests
{
    private class AppSettings : IAppSettings
    {
        public bool UseApp { get; set; }
        public bool IsRegistered { get; set; }
        public string AppClubNumber { get; set; }
        public string AppPassword { get; set; }
        public int AppEndpointIndex { get; set; }
        public int AppTimeout { get; set; }
        public int TimeoutMs => 1000;
        public int MaxLiveDataRefreshesInSeconds => 10;
        public string LoggingPath { get; set; }
    }

    private static BCSDeviceConnectionManager Manager() => new(new AppSettings(), () => null, () => null, CancellationToken.None);

    [Fact]
    public void A_plugged_in_server_is_reported_once_with_its_port_and_its_removal_by_kind()
    {
        var manager = Manager();
        Environment.SetEnvironmentVariable("BCS_USB_DEVICES", "04C0:08FE=bm3-probe");
        try
        {
            var (result, bm2Port, bm3Port, _) = manager.CheckForNewUSBDevice();
            Assert.Equal(ConnectionProbingResult.Bridgemate3 | ConnectionProbingResult.Connected, result);
            Assert.Equal(("", "bm3-probe"), (bm2Port, bm3Port));
            Assert.Equal(ConnectionProbingResult.NoDevice, manager.CheckForNewUSBDevice().probingResult);
            Assert.Equal(ConnectionProbingResult.NoChange, manager.CheckForDisconnectedDevice(true));
        }
        finally
        {
            Environment.SetEnvironmentVariable("BCS_USB_DEVICES", null);
        }
        Assert.Equal(ConnectionProbingResult.Bridgemate3 | ConnectionProbingResult.Disconnected, manager.CheckForDisconnectedDevice(true));
        Assert.Equal(ConnectionProbingResult.NoChange, manager.CheckForDisconnectedDevice(true));
    }

    [Fact]
    public void Two_servers_of_one_kind_stop_the_probe_without_a_port()
    {
        Environment.SetEnvironmentVariable("BCS_USB_DEVICES", "04D8:E5EE=bm2-a;04D8:E5EE=bm2-b;04C0:08FE=bm3-probe");
        try
        {
            var (result, bm2Port, bm3Port, pagerPort) = Manager().CheckForNewUSBDevice();
            Assert.Equal(ConnectionProbingResult.Bridgemate2 | ConnectionProbingResult.Multiple, result);
            Assert.Equal(("", "", ""), (bm2Port, bm3Port, pagerPort));
        }
        finally
        {
            Environment.SetEnvironmentVariable("BCS_USB_DEVICES", null);
        }
    }
}
