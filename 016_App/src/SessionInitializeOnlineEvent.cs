/*
 * Request carrying an online event guid and a list of nested Section entries, each with an integer
 * section number and round duration. The constructor sets every string to empty and creates an
 * empty list. SetIdentity then overwrites the club number and verification code and sets the
 * inherited internalid.
 */
using BellaLin.BCS.App.Results;
using System.Collections.Generic;

public class SessionInitializeOnlineEventRequest : SessionCommunicationRequest
{
    private string _verificationCode ;
    private string _clubNumber;
    private string _onlineEventGuid;
    private List<Section> _sections;
    public SessionInitializeOnlineEventRequest()
    {
        _verificationCode = string.Empty;
        _clubNumber = string.Empty;
        _onlineEventGuid = string.Empty;
        _sections = new List<Section>();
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

    public string onlineEventGuid
    {
        get { return this._onlineEventGuid; }
        set { this._onlineEventGuid = value; }
    }



    public List<Section> sections
    {
        get { return _sections; }
        set { _sections = value; }
    }
    public override void SetIdentity(IdentificationData id)
    {
        this._clubNumber = id.ClubNumber;
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }

/// <summary>
/// This nested Section is separate from the top-level section class. Its values are ints, so an
/// unset number or duration is zero rather than null.
/// </summary>
public class Section
    {
        public Section() 
        { 
        }

        private int _sectionNumber;
        private int _roundDuration;

        public int sectionNumber
        {
            get { return _sectionNumber; }
            set { _sectionNumber =value; }
        }
        public int roundDuration
        {
            get { return _roundDuration; }
            set { _roundDuration = value; }
        }
    }
}
