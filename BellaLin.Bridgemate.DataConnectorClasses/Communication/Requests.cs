using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;

namespace BellaLin.Bridgemate.DataConnectorClasses.Communication;

/// <summary>Fields both sides send with a request.</summary>
public abstract class DataConnectorRequest
{
    public string? ClubId { get; set; }
    public string? LicenceKey { get; set; }
    /// <summary>The kind of data sent, asked for or accepted.</summary>
    public DataConnectorResponseData DataType { get; set; }
    public string? SessionGuid { get; set; }
    public string? SectionLetters { get; set; }
    public string? SerializedData { get; set; }
    /// <summary>Asking: only items after this id. Accepting: items up to this id (0 = all).</summary>
    public int LastQueueItemId { get; set; }
}

/// <summary>A request from BCS.</summary>
public class BcsRequest : DataConnectorRequest
{
    public DataConnectorCommandsFromBCS Command { get; set; }
}

public enum ScoringProgramCommand
{
    /// <summary>Stores data for BCS.</summary>
    Put,
    /// <summary>Reads the data BCS sent that is not accepted yet.</summary>
    Get,
    /// <summary>Marks the data BCS sent as accepted.</summary>
    Accept
}

/// <summary>A request from a scoring program.</summary>
public class ScoringProgramRequest : DataConnectorRequest
{
    public ScoringProgramCommand Command { get; set; }
}
