namespace BellaLin.BCS.App.Results
{
    /// <summary>
    /// Result of fetching a session; the meaning of Result depends on ResultType.
    /// </summary>
    public class SessionRetrievalResult : CommunicationResult
    {
        /// <summary>
        /// The fields have no initializer, so both are null until set.
        /// </summary>
        private string _resultType;
        private SessionRetrievalRequest _result;

        /// <summary>
        /// The result type is either
        /// MATCHRESULT - Result from a Match
        /// SESSIONSUMMARY - List of SessionInfo as result.
        /// </summary>
        public string ResultType { get => _resultType; set => _resultType = value; }

        /// <summary>
        /// Containing the full match result
        /// </summary>
        public SessionRetrievalRequest Result { get => _result; set => _result = value; }
    }
}
