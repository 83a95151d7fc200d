namespace BellaLin.Bridgemate3.Infrastructure.ValueTypes;

/// <summary>The wifi network a Bridgemate 3 server is on, as the server reports it.</summary>
public class CurrentWifiNetworkInfo
{
    public enum WifiNetworkState { OffOrUnknown = 0, NotConnected, Connected, ConnectedEncrypted, ConnectedEncrypted_Vpn, ConnectedNotEncrypted }

    public WifiNetworkState State { get; set; }
    public string SSID { get; set; } = string.Empty;
    public string BSSID { get; set; } = string.Empty;
    public string IpAddress { get; set; } = string.Empty;
    public string MacAddress { get; set; } = string.Empty;
    public string Gateway { get; set; } = string.Empty;
    public string NetMask { get; set; } = string.Empty;
}
