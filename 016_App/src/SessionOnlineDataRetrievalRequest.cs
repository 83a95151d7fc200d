/*
 * Request that chooses, separately for players and for board results, whether to fetch all data,
 * only new data or none. Both setters accept only the ParamValue constants and throw for anything
 * else. SetIdentity fills the club number, verification code and internalid from one
 * IdentificationData.
 */
using BellaLin.BCS.App.Results;
using System;

public class SessionOnlineDataRetrievalRequest : SessionCommunicationRequest
{
    private string _verificationCode ;
    private string _clubNumber;
    private string _playersParamValue;
    private string _boardResultsParamValue;

    public const string ParamValue_All = "all";
    public const string ParamValue_New = "new";
    public const string ParamValue_None = "none";

    /// <summary>
    /// These names match the players and boardResults property names.
    /// </summary>
    public const string ParamPlayers = "players";
    public const string ParamBoardResults = "boardResults";

    public SessionOnlineDataRetrievalRequest() 
    {
        _verificationCode = string.Empty;
        _clubNumber = string.Empty;
        // Both choices start as empty strings, a value the setters below would refuse, so an
        // unassigned choice reads back as empty.
        _playersParamValue = string.Empty;
        _boardResultsParamValue = string.Empty;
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

    public string boardResults
    {
        get
        { return _boardResultsParamValue; }
        set
        {
            // The comparison is ordinal, so "ALL", null and empty all throw
            // ArgumentOutOfRangeException and leave the stored value unchanged; players uses the
            // same check.
            if (value != ParamValue_All && value != ParamValue_New && value != ParamValue_None)
            {
                throw new ArgumentOutOfRangeException("Value must be either all, new or none");
            }
            _boardResultsParamValue = value;
        }
    }
    public string players
    {
        get
        { return _playersParamValue; }
        set
        {
            if (value != ParamValue_All && value != ParamValue_New && value != ParamValue_None)
            {
                throw new ArgumentOutOfRangeException("Value must be either all, new or none");
            }
            _playersParamValue = value;
        }
    }

    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }


}
