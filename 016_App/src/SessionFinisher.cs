/*
 * Declares the empty CommunicationRequest base that the request types here derive from, and a
 * finishing request that carries only the identity values SetIdentity copies from
 * IdentificationData.
 */
using BellaLin.BCS.App.Results;

/// <summary>
/// Has no members; it only groups the request classes under one base type.
/// </summary>
public abstract class CommunicationRequest
{
}

public class SessionFinisherRequest: SessionCommunicationRequest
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
        this._verificationCode = id.VerificationCode;
        base.internalid = id.InternalId;
    }
}
