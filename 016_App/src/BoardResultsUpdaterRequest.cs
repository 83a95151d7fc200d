/*
 * Request carrying a list of boardresult rows with the club number, verification code and
 * internalid that SetIdentity copies from one IdentificationData.
 */
using BellaLin.BCS.App.Results;
using System.Collections.Generic;


public class BoardResultsUpdaterRequest : SessionCommunicationRequest
{
    private string _verificationCode;
    private string _clubNumber;

    public string verificationCode
    {
        get { return this._verificationCode; }
        set { this._verificationCode=value; }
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

    /// <summary>
    /// The list starts empty, so callers can Add rows without creating it first; the setter can
    /// still replace it with any list, or with null.
    /// </summary>
    private List<boardresult> _boardresults = new List<boardresult>();

    public List<boardresult> boardresults
    {
        get { return _boardresults; }
        set { _boardresults=value; }
    }
}
