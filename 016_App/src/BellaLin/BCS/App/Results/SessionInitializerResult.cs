namespace BellaLin.BCS.App.Results
{
    /// <summary>
    /// Result to SessionInitializerRequest
    /// </summary>
    public class SessionInitializerResult : CommunicationResult
    {
    }
}
