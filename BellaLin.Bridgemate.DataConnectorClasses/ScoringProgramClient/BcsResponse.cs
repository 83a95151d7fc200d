using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;

namespace BellaLin.Bridgemate.DataConnector.ScoringProgramClient;

/// <summary>What a request to the data connector got back: the command answered, the kind of data and the data as JSON.</summary>
public class BcsResponse
{
    public DataConnectorCommandsFromBCS RequestCommand { get; set; }
    public DataConnectorResponseData DataType { get; set; }
    public ErrorType ErrorType { get; set; }
    public string? SessionGuid { get; set; }
    public string? SerializedData { get; set; }
    public int LastQueueItemId { get; set; }
}

/// <summary>The kind of data in a response; stored data items carry the kind they are answered with.</summary>
public enum DataConnectorResponseData
{
    None,
    OK,
    Info,
    AcknowledgeConnection,
    Data,
    NoData,
    SuccessAndNoData,
    InitData,
    ContinueData,
    Players,
    Participation,
    Participations,
    Handrecords,
    Section,
    Event,
    Results,
    ResultsData,
    ResultsWithQueuePosition,
    BoardResultsAccepted,
    NoResults,
    TdCallStatusUpdateData,
    ScoringGroupUpdateData,
    AddedSessionData,
    MovementUpdateData,
    Bridgemate2SettingsData,
    Bridgemate3SettingsData,
    CloseRequest,
    MessageBcsShouldBeOpen,
    Status,
    SpId,
    Success,
    Error,
    ERROR,
    ErrorOccurred,
    Exception,
    DataAccessError
}

public enum ErrorType
{
    NoError,
    ConnectionError,
    Enqueued,
    MessageNotFound
}
