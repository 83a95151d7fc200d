namespace BellaLin.BCS.Net.Application.Common;

/// <summary>
/// Kinds of failure reported while results are being monitored.
/// </summary>
public enum MonitoringErrorKind
{
    ResultsRefusedByDataConnector,
    BoardResultsNotStored,
    MonitoringStoppedAfterFailures,
    ScoringGroupUpdateDiscarded
}
