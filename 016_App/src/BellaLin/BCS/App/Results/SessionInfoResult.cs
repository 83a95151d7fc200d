/*
 * Result that pairs a result type string with a SessionInfo; Result stays null until assigned,
 * because no constructor creates it.
 */
namespace BellaLin.BCS.App.Results
{
    public class SessionInfoResult : CommunicationResult
    {
        #region Fields
        private string _resultType;
        private SessionInfo _result;
        #endregion Fields
        #region Properties 
        public string ResultType
        {
            get => _resultType;
            set => _resultType = value;
        }

        public SessionInfo Result
        {
            get => _result;
            set => _result = value;
        }

        #endregion Properties
    }
}
