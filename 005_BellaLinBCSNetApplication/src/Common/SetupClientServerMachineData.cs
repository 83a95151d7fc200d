namespace BellaLin.BCS.Net.Application.Common;

internal struct SetupClientServerMachineData
{
    public List<string> failureMessages;
}
