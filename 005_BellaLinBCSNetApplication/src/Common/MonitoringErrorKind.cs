namespace BellaLin.BCS.Net.Application.Common;

/// <summary>
/// Kinds of failure reported while results are being monitored.
/// </summary>
public enum MonitoringErrorKind
{
    ResultsRefusedByDataConnector,
    BoardResultsNotStored,
    MonitoringStoppedAfterFailures,
    ScoringGroupUpdateDiscarded,
    // The names the BCS screens use for the kinds above, and the kinds they show beside them.
    RefusedByDestination = ResultsRefusedByDataConnector, ResultsNotStored = BoardResultsNotStored,
    MonitorAssemblyLost = MonitoringStoppedAfterFailures, ScoringGroupsCouldNotBeUpdated = ScoringGroupUpdateDiscarded,
    MateSessionWithoutComputer, DeviceWithoutSession, ServerUnavailable
}
