/*
 * Request that identifies a session by name along with the club number and verification code. All
 * three strings start empty. SetIdentity copies the club number, verification code and internalid
 * from one IdentificationData and leaves name alone.
 */
using BellaLin.BCS.App.Results;

public class SessionRetrievalRequest : SessionCommunicationRequest
{
    private string _verificationCode;
    private string _clubNumber;

    private string _name ;

    public SessionRetrievalRequest()
    {
        _verificationCode= string.Empty;
        _clubNumber= string.Empty;
        _name= string.Empty;
    }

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

    /// <summary>
    /// The name is stored as given, with no trimming or check, so null or blank names are kept.
    /// </summary>
    public string name
    {
        get { return this._name; }
        set { this._name = value; }
    }

    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid= id.InternalId;
    }
}
