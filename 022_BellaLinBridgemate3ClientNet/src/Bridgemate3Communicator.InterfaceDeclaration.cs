using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;

namespace BellaLin.Bridgemate3.Client.Net
{
	public partial class Bridgemate3Communicator : BridgemateServerCommunicator, 
		IServerCommunication,
		IBridgemateServer,
		ITableManagement
	{
	}
}
