using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator
    {
    }
}
