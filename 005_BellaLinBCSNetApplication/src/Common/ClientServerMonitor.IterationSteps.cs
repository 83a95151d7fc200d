using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Framework.Net5.Extensions;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    private string _bridgematePath;

    private static List<BridgemateServerType> GetBridgemateServerTypes(IEnumerable<BridgemateServerType> serverTypes) => serverTypes.Distinct().ToList();

    // The table-domain steps of PerformIterationAsync. Each sends to the servers that take partial
    // updates and returns noError, turned false when a server did not accept the step for a table.
    private bool StepSucceeded(IEnumerable<ServerUpdatedResult> results, string step, BridgeTableModel table)
    {
        var failed = results.Where(r => !r.Success).ToList();
        foreach (var r in failed)
            ErrorLogger.Error($"{step} failed for table {table.SectionLetterId}{table.TableNumberId} on server {r.ServerType} with message '{r.Exception?.Message}'");
        return failed.Count == 0;
    }

    private async Task<bool> RunStep(List<BridgeTableModel> tables, bool noError, string step, Func<BridgeTableModel, Task<List<ServerUpdatedResult>>> send)
    {
        foreach (var table in tables)
            noError &= StepSucceeded(await send(table), step, table);
        return noError;
    }

    private Task<bool> DeleteSections(string path, List<BridgeTableModel> tables, bool noError) =>
        RunStep(tables, noError, "Delete", t => _serverCommunicator.DeleteBridgeTableAsync(t.SectionLetterId, t.TableNumberId, Communicator.PartialUpdateSupportingServers));

    private Task<bool> ResetSections(string path, List<BridgeTableModel> tables, bool noError) =>
        RunStep(tables, noError, "Reset", t => _serverCommunicator.ResetBridgemateAsync(t.SectionLetterId, t.TableNumberId, null, Communicator.PartialUpdateSupportingServers));

    private Task<bool> UpdateSettings(string path, List<BridgeTableModel> tables, bool noError) =>
        RunStep(tables.Where(t => !t.IsGhostTable()).ToList(), noError, "Settings update", async t =>
            (await _serverCommunicator.InitializeBridgemateSettingsAsync(t.SectionLetterId, t.TableNumberId, Communicator.PartialUpdateSupportingServers)).Select(r => new ServerUpdatedResult(r)).ToList());

    private Task<bool> DeleteMovements(string path, List<BridgeTableModel> tables, bool noError) =>
        RunStep(tables, noError, "Delete of rounds", t => _serverCommunicator.DeleteRoundAsync(t.DeleteMovementFromRound, t.SectionLetterId, t.TableNumberId, true, Communicator.PartialUpdateSupportingServers));

    private Task<bool> UpdateKeepAlive(string path, List<BridgeTableModel> tables, bool noError, IBwsWriter writer) =>
        RunStep(tables.Where(t => !t.IsGhostTable()).ToList(), noError, "Keep-alive update", t => _serverCommunicator.SetWaitForNewRoundInfoAsync(t.KeepBridgematesAlive, t.SectionLetterId, t.TableNumberId, Communicator.PartialUpdateSupportingServers));

    /// <summary>Sends each table with its section's settings and its seatings (with the players' names) from its update round on; the servers' results are added to results.</summary>
    private Task<bool> UpdateNamesAndHandrecords(string path, List<BridgeTableModel> tables, Dictionary<string, Dictionary<string, string>> settingsMapping, bool noError, List<ServerUpdatedResult> results)
    {
        var count = 0;
        return RunStep(tables, noError, "Update of rounds", async t =>
        {
            t.SettingsForAllBridgemates = settingsMapping.SafeGet(t.SectionLetterId, new Dictionary<string, string>());
            if (!t.Rounds.Any())
                t.SetMovements(new RoundListModel(BwsReader.GetSeatingsForTable(t.SectionLetterId, t.TableNumberId, t.UpdateFromRound, false)));
            var tableResults = await _serverCommunicator.UpdateSingleTableDomainDataAsync(t, ++count == tables.Count, Communicator.PartialUpdateSupportingServers);
            results.AddRange(tableResults);
            return tableResults;
        });
    }

    /// <summary>Accepts the scoring program's movement updates at the data connector for the sessions of the updated tables (all sessions when none is named), so they are not sent again.</summary>
    private async Task ResetTablesAfterUpdateByScoringProgramAsync(List<BridgemateServerType> servers, List<BridgeTableModel> tables)
    {
        var sectionMapping = await GetSectionMapping();
        var sessionGuids = tables.Any() ? sectionMapping.GetSessionGuids(tables.Select(t => t.SectionLetterId).Distinct()) : BwsReader.GetSessionGuids().ToList();
        foreach (var sessionGuid in sessionGuids)
            await DataConnectorClient.AcceptMovementUpdateData(sessionGuid, null);
    }
}
