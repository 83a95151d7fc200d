/// <summary>
/// Request with only a club number and a verification code. It derives from CommunicationRequest
/// directly, so it has no internalid and no SetIdentity.
/// </summary>
public class RetrieveOnlineSessionsRequest :CommunicationRequest
{
    private string _verificationCode;
    private string _clubNumber;

    public string verificationCode
    {
        get { return this._verificationCode; }
        set { this._verificationCode = value; }
    }

    public string clubNumber
    {
        get { return this._clubNumber; }
        set { this._clubNumber = value; }
    }
}
