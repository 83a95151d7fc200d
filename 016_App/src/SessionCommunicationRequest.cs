/*
 * Abstract base for session requests: it stores internalid and makes each subclass implement
 * SetIdentity.
 */
using BellaLin.Bridgemate3.Infrastructure;
using Newtonsoft.Json;
using System.IO.Compression;





using BellaLin.BCS.App.Results;

public abstract class SessionCommunicationRequest : CommunicationRequest
{
    private string _internalid;

    public abstract void SetIdentity(IdentificationData id);

    public virtual string internalid
    {
        // Reads return an empty string instead of null when nothing was set.
        get { return _internalid ?? ""; }
        set { _internalid = value; }
    }
}
