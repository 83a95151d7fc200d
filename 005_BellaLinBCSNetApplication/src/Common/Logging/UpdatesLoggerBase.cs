/*
 * Abstract base for logging the results of server updates, with one method for each kind: board
 * results, TD call status, hand records, names and table domain data. Subclasses decide where the
 * entries go.
 */
using System.Collections.Generic;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;

namespace BellaLin.BCS.Net.Application.Common.Logging;

public abstract class UpdatesLoggerBase
{
    public abstract void LogExternalBoardResults(IEnumerable<ServerUpdatedResult> externalUpdateResults);
    public abstract void LogExternalTdCallStatusUpdates(IEnumerable<ServerUpdatedResult> externalUpdateResults);
    public abstract void LogHandrecordUpdates(IEnumerable<ServerUpdatedResult> handRecordUpdateResults);
    public abstract void LogNameUpdates(IEnumerable<ServerUpdatedResult> nameUpdateResults);
    /// <summary>
    /// Unlike the others, this method takes a List, so callers must pass a built list.
    /// </summary>
    public abstract void LogTableDomainUpdates(List<ServerUpdatedResult> updateTableDomainResults);
}
