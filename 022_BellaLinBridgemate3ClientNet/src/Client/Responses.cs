namespace BellaLin.Bridgemate3.Client.Responses;

public class SystemUpdateResponse
{
    /// <summary>253-255 are the raw transfer codes of <see cref="SystemUpdateFileTransferResultCode"/>.</summary>
    public enum SystemUpdateResult
    {
        Error, Started, Busy, GeneralError, ServiceError, NoUpdate, Updated, UpdateStarted, NoUpdateAvailable, NewUpdateAvailable,
        PartDone, PartNotDone, CancelOK
    }

    public DateTime DateTime { get; set; }
    public SystemUpdateResult UpdateResult { get; set; }
    public string ResultDetail { get; set; } = "";
    public string FileName { get; set; } = "";
    public string SystemUpdateType { get; set; } = "";
    public int Progress { get; set; }
    public List<(string id, string shortMessage, string text)> Messages { get; set; } = new();
}

public enum SystemUpdateFileTransferResultCode { Failed = 253, Started = 254, Error = 255 }
