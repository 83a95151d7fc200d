/*
 * Exposes a remembered WiFi network's data for UI binding, reading each property straight from the
 * wrapped WifiData. Password writes through to that object, while the connected flag lives only in
 * this wrapper and raises its own change notice.
 */
using System;
using BellaLin.BCS.Net.Application.Common.Wifi;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Observable data of a remembered WiFi network.
/// </summary>
public class ObservableWifiData(WifiData wifiData) : NotifyingObject
{
    /// <summary>
    /// A null argument throws at construction, so no property needs a null check.
    /// </summary>
    private readonly WifiData _wifiData = wifiData ?? throw new ArgumentNullException(nameof(wifiData));

    public string AccessPointName => _wifiData.AccessPointName;
    public int Strength => _wifiData.Strength;
    public bool IsOpen => _wifiData.IsOpen;
    public bool IsPasswordKnown => _wifiData.IsPasswordKnown;
    public string Password
    {
        get => _wifiData.Password;
        set
        {
            _wifiData.Password = value;
            OnPropertyChanged();
            // IsPasswordKnown is read from the wrapped data, so bindings refresh it here.
            OnPropertyChanged(nameof(IsPasswordKnown));
        }
    }
    /// <summary>
    /// UI indication of whether this WiFi network is currently connected
    /// </summary>
    public bool IsConnected
    {
        get => _isConnected;
        set
        {
            _isConnected = value;
            OnPropertyChanged();
        }
    }
    private bool _isConnected;

    public override string ToString()
    {
        return $"{AccessPointName}: {Password}";
    }
}
