namespace BellaLin.Bridgemate.DataConnectorClasses;

/// <summary>How BCS, a scoring program and the data connector reach each other.</summary>
public enum DataConnectorConnectionMode
{
    None,
    Unknown,
    ForScoringProgramExe,
    NamedPipes,
    Pipe,
    Http,
    HttpAndLocal,
    HttpInternetAny,
    LocalHttp,
    LocalHost,
    LocalDataConnector,
    TerminalBasedHttp,
    Cloud,
    Mode0Native,
    Mode1Websocket,
    VeldaNia5
}
