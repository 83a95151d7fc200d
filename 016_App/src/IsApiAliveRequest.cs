/*
 * Request with only the club number, verification code and internalid, which SetIdentity fills
 * from one IdentificationData.
 */
using BellaLin.BCS.App.Results;
using Newtonsoft.Json;

public class IsApiAliveRequest : SessionCommunicationRequest
{
    private string _verificationCode;
    private string _clubNumber;

    /// <summary>
    /// Overrides internalid only to attach JsonIgnore, so Newtonsoft.Json leaves it out of the
    /// serialized body while the value is still stored in the base class.
    /// </summary>
    [JsonIgnore]
    public override string internalid
    {
        get
        {
            return base.internalid;
        }
        set
        {
            base.internalid = value;
        }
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

    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }
}
