/*
 * Request holding a list of BoardPercentage rows plus the caller's club number and verification
 * code. SetIdentity fills those two values and the inherited internalid from one
 * IdentificationData.
 */
using BellaLin.BCS.App.Results;
using System.Collections.Generic;


using Newtonsoft.Json;

public class BoardPercentageUpdaterRequest : SessionCommunicationRequest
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

    /// <summary>
    /// Throws NullReferenceException if id is null. Each of the three values is copied as given,
    /// nulls included.
    /// </summary>
    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode; ;
        base.internalid = id.InternalId;
    }

    private List<BoardPercentage> _boardresults = new List<BoardPercentage>();

    public List<BoardPercentage> boardresults
    {
        get { return _boardresults; }
        set { _boardresults = value; }
    }
}
