/*
 * Session rankings updater result that adds no members to CommunicationResult.
 */
namespace BellaLin.BCS.App.Results
{
    public class SessionRankingsUpdaterResult : CommunicationResult
    {
    }
}
