/*
 * Request carrying a list of tdcall entries plus the club number, verification code and
 * internalid. The constructor starts the strings and the list empty, and SetIdentity copies the
 * identity values from one IdentificationData.
 */
using BellaLin.BCS.App.Results;
using System.Collections.Generic;

public class TdCallRequest : SessionCommunicationRequest
{
    private string _verificationCode;
    private string _clubNumber;
    private List<tdcall> _tdCalls;
    
    public TdCallRequest()
    {
        _verificationCode = string.Empty;
        _clubNumber = string.Empty;
        _tdCalls = new List<tdcall>();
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
    /// Each tdcall holds section, round, table and time as strings that default to empty.
    /// </summary>
    public List<tdcall> tdCalls
    {
        get { return _tdCalls; }
        set { _tdCalls = value; }
    }
    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }

}
