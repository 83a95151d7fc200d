/*
 * Categories for log entries, so that entries can be grouped by the part of the program that wrote
 * them.
 */
namespace BellaLin.BCS.Net.Application.Common.Interfaces
{
    public enum LogCategory
    {
        NotSet,
        Server,
        Bridgemate,
        Eventqueue,
        Program,
        BoardResult,
        TDCall,
        Handrecord,
        Database,
        Player,
        Movement,
        Performance,
        Logging,
        DataConnector,
        // The categories the BCS screens log under.
        General, Informational, Initialization, Debug, Error, Exception, File, Display, Network, Networking = Network,
        /// <summary>
        /// Numbering continues after the alias, so Communication is one more than Network.
        /// </summary>
        Communication, Cloud, MockServer, Deal, Draw, BcsOther, Local, Keyboard, System,
        // The categories the main program's Viewmodel logs under.
        ProgramFlow, Data, Other, SCLiveResults, SeatAssignment, Monitoring, Table, Normal, Warning, Results, DeviceConnection,
        ProblemInDataFlow, DataHandling, Access, BcsUserAction, UI, BoardMovement, Events, HostUI
    }
}
