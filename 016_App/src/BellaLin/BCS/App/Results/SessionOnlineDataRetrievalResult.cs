/*
 * Result of an online data poll: board results, players, a result type and an integer credit
 * balance. The constructor creates both lists empty, so a new result can be counted or checked
 * with Any without a null check. The credit balance starts at 0.
 */
using System.Collections.Generic;

namespace BellaLin.BCS.App.Results
{
    public class SessionOnlineDataRetrievalResult : CommunicationResult
    {
        #region Fields

        private string _resultType;

        private List<boardresult> _boardResults;
        private List<OnlinePlayer> _players;
        private int _creditBalance;

        #endregion Fields

        #region Constructors

        public SessionOnlineDataRetrievalResult()
        {
            BoardResults = new List<boardresult>();
            Players = new List<OnlinePlayer>();
        }

        #endregion Constructors

        #region Properties 

        public string ResultType
        {
            get => _resultType;
            set => _resultType = value;
        }

        public List<boardresult> BoardResults
        {
            get => _boardResults;
            set => _boardResults = value;
        }

        public List<OnlinePlayer> Players
        {
            get => _players;
            set => _players = value;
        }

        public int CreditBalance
        {
            get => _creditBalance;
            set => _creditBalance = value;
        }


        #endregion Properties
    }
}
