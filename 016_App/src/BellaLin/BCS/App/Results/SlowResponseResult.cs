namespace BellaLin.BCS.App.Results
{
    /// <summary>
    /// Has the same shape as SessionRetrievalResult; both fields are null until set.
    /// </summary>
    public class SlowResponseResult: CommunicationResult
    {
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
