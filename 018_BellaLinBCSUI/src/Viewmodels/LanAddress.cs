using Windows.ApplicationModel.DataTransfer;
using System.Net.NetworkInformation;
using QRCoder;
using Microsoft.Extensions.Configuration;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Represents a single LAN address entry for display in the admin UI.
/// </summary>
public sealed class LanAddress
{
    /// <summary>
    /// No null check: AdapterName must not be null, or Display throws.
    /// </summary>
    public LanAddress(string url, string adapterName)
    {
        Url = url;

        AdapterName = adapterName;
    }

    /// <summary>
    /// The base URL, e.g. "http://192.168.1.50:7000".
    /// </summary>
    public string Url { get; }

    /// <summary>
    /// Human-readable adapter name, e.g. "Wi-Fi" or "Ethernet".
    /// </summary>
    public string AdapterName { get; }

    /// <summary>
    /// Display string: "http://192.168.1.50:7000 (Wi-Fi)".
    /// </summary>
    public string Display => AdapterName.Length > 0
? $"{Url} ({AdapterName})"
    : Url;

    /// <summary>
    /// Copies the URL to the system clipboard.
    /// </summary>
    public void CopyUrlToClipboard()
    {
        // Puts the URL on the clipboard as plain text only.
        var package = new DataPackage();
        package.SetText(Url);
        Clipboard.SetContent(package);
    }
}
