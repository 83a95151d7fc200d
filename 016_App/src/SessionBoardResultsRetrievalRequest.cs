/*
 * Session request that selects which board results to fetch. resultQueue accepts only the
 * ResultQueue_All or ResultQueue_New constant, and SetIdentity fills the club number, verification
 * code and internalid from one IdentificationData.
 */
using BellaLin.BCS.App.Results;
using Newtonsoft.Json;
using System;

public class SessionBoardResultsRetrievalRequest : SessionCommunicationRequest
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

    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode; ;
        base.internalid = id.InternalId;
    }

    /// <summary>
    /// No constructor sets this field, so resultQueue reads as null until it is assigned.
    /// </summary>
    private string _resultQueue;
    public const string ResultQueue_All = "all";
    public const string ResultQueue_New = "new";


    public string resultQueue
    {
        get 
        { return _resultQueue; }
        set 
        { 
            // The comparison is ordinal and case-sensitive, so "All", null or empty all throw
            // ArgumentOutOfRangeException and keep the old value.
            if(value != ResultQueue_All && value != ResultQueue_New)
            {
                throw new ArgumentOutOfRangeException("Value must be either all or new");
            }
            _resultQueue = value; 
        }
    } 
}
