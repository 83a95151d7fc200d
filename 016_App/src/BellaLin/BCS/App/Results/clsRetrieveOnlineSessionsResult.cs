/*
 * Result of an online-events lookup: RetrieveOnlineSessionsResult wraps an
 * OnlineSessionRetrievalResultData that holds a long credit balance and the list of online events.
 * Both constructors create their members, so Result and Events are non-null until replaced.
 * RetrieveOnlineEvents returns such an OnlineSessionRetrievalResultData to its caller on success.
 */
using System.Collections.Generic;

namespace BellaLin.BCS.App.Results
{
    public class RetrieveOnlineSessionsResult : CommunicationResult
    {
        public RetrieveOnlineSessionsResult()
        {
            Result = new OnlineSessionRetrievalResultData();
        }
        #region Fields
        #endregion Fields
        #region Properties 
        public OnlineSessionRetrievalResultData Result { get; set; }
        #endregion Properties
    }

    public class OnlineSessionRetrievalResultData
    {
        #region Fields

        private long _creditBalance;
        private List<OnlineEvent> _events;

        #endregion Fields

        #region Constructors

        public OnlineSessionRetrievalResultData()
        {
            _events = new List<OnlineEvent>();
        }

        #endregion Constructors

        #region Properties 

        public long CreditBalance
        {
            get => _creditBalance;
            set => _creditBalance = value;
        }

        public List<OnlineEvent> Events
        {
            get => _events;
            set => _events = value;
        }


        #endregion Properties
    }
}
