using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.BCS.Net.WinUI;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// The member of the Viewmodel that joins the device probing to the server entries, written from its caller
/// (GetConnectedDevicesAsync).
/// </summary>
public partial class Viewmodel
{
    /// <summary>
    /// Logs the probed connection and adds one server entry per responding server of the given types; the entries
    /// take the probed ports as their port description.
    /// </summary>
    private async Task ConnectToServersAsync(List<ObservableServer> servers,
        (BCSDeviceConnectionManager.ConnectionProbingResult probingResult, string bm2CommPort, string bm3CommPort, string commPort) connectionResult,
        List<BridgemateServerType> serverTypes)
    {
        LogServerConnectionEvent(connectionResult.probingResult);
        await AddBridgematesToPortsAsync(serverTypes, connectionResult, servers);
    }
}
