/*
 * Result of an alive check, adding the server's reply text to CommunicationResult.
 */
namespace BellaLin.BCS.App.Results
{
    public class IsSessionAliveResult : CommunicationResult
    {
        #region Fields
        #endregion Fields
        #region Properties 
        public string Result { get; set; }
        #endregion Properties
    }
}
