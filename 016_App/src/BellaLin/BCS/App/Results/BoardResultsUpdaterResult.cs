/*
 * Board-results update result, carrying only CommunicationResult's success flag, errors and
 * exception.
 */
namespace BellaLin.BCS.App.Results
{
    public class BoardResultsUpdaterResult : CommunicationResult
    {
        #region Constructors

        #endregion Constructors

    }
}
