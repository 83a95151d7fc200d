/*
 * TdCall result type that adds no members to CommunicationResult.
 */
namespace BellaLin.BCS.App.Results
{
    public class TdCallResult : CommunicationResult
    {
    }
}
