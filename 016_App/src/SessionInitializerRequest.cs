/*
 * Bundles the setup data for a session in one request: lists of section, player, handrecord,
 * boardanalysis and movement objects, plus the club number and verification code. Every field
 * starts as an empty string or an empty list, so an object that is built and serialized with no
 * further calls has no null members. SetIdentity overwrites the two strings and sets internalid.
 */
using BellaLin.BCS.App.Results;
using System.Collections.Generic;

public class SessionInitializerRequest : SessionCommunicationRequest
{
    private string _verificationCode = "";
    private string _clubNumber = "";
    private List<section> _sections = new List<section>();
    private List<player> _players = new List<player>();
    private List<handrecord> _handrecords = new List<handrecord>();
    private List<boardanalysis> _boardAnalysis = new List<boardanalysis>();
    private List<movement> _movements = new List<movement>();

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
    /// Uses the lower-case section type with string fields, not the nested Section of the online
    /// event request.
    /// </summary>
    public List<section> sections
    {
        get { return _sections; }
        set { _sections = value; }
    }

    public List<player> players
    {
        get { return _players; }
        set { _players = value; }
    }

    public List<handrecord> handrecords
    {
        get { return _handrecords; }
        set { _handrecords = value; }
    }
    public List<boardanalysis> boardAnalysis
    {
        get { return _boardAnalysis; }
        set { _boardAnalysis = value; }
    }

    public List<movement> movements
    {
        get { return _movements; }
        set { _movements = value; }
    }     

    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }
}
