namespace BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;

/// <summary>The body of a server's answer to a registration request.</summary>
public class BridgemateInfrastructureResponse
{
}
