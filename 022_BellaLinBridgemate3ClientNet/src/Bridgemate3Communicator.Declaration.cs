using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Microsoft.Win32.SafeHandles;
using System.Buffers;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IServerCommunication
    {
    }
}
