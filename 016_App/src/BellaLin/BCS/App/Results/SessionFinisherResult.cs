/*
 * Session finisher result that adds no members to CommunicationResult.
 */
namespace BellaLin.BCS.App.Results
{
    public class SessionFinisherResult : CommunicationResult
    {
    }
}
