/*
 * Request carrying a list of ranking rows. The constructor starts the club number and verification
 * code as empty strings and the list as empty, and SetIdentity later copies the club number,
 * verification code and internalid from one IdentificationData.
 */
using BellaLin.Bridgemate3.Infrastructure;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO.Compression;


using BellaLin.BCS.App.Results;

public class SessionRankingsUpdaterRequest : SessionCommunicationRequest
{
    private string _clubNumber;
    private string _verificationCode;
    private List<ranking> _rankings;
    public SessionRankingsUpdaterRequest()
    {
        _clubNumber = string.Empty;
        _verificationCode = string.Empty;
        _rankings = new List<ranking>();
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
    /// The setter replaces the whole list, so rows added to the old list are no longer part of the
    /// request.
    /// </summary>
    public List<ranking> rankings
    {
        get { return _rankings; }
        set { _rankings = value; }
    }

    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }
}
