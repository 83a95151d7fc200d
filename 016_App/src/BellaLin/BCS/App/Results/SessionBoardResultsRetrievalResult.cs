/*
 * Board results returned by a retrieval, together with a result type string. The constructor
 * starts BoardResults as an empty list, so it is not null unless a caller assigns null.
 */
using System.Collections.Generic;

namespace BellaLin.BCS.App.Results
{
    public class SessionBoardResultsRetrievalResult : CommunicationResult
    {
        #region Fields

        private string _resultType;

        private List<boardresult> _boardResults;

        #endregion Fields

        #region Constructors

        public SessionBoardResultsRetrievalResult()
        {
            BoardResults = new List<boardresult>();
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


        #endregion Properties
    }
}
