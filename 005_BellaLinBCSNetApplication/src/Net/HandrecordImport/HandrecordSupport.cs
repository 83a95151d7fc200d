/*
 * Fills in optimal-trick data for the event's hand records that lack it, one scoring group at a
 * time, and passes the computed records to the writer for that group's sections. Failures are
 * logged, not thrown.
 */
using BellaLin.Bridge.Net5.Domain;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

public static class HandrecordSupport
{
    public static async Task AddHandEvaluations(ModelBasedEventData modelbasedData, IBwsWriter writer)
    {
        try
        {
            HandRecordListModel handrecords = modelbasedData.GetHandrecords();

            SectionModelMapping sectionMapping = modelbasedData.GetSectionMapping();

            foreach (int scoringGroupId in modelbasedData.ScoringGroups.Select(s => s.ScoringGroupId))
            {
                IEnumerable<string> sectionLettersForScoringGroup =
                    sectionMapping.GetSectionLettersForScoringGroup(scoringGroupId);

                // Keeps only this group's records that have no evaluation data and whose deal is
                // not empty. Each is paired with its deal object so the results can be copied
                // back.
                var elegibleBridgeHandrecords = handrecords.Where(hr =>
                        hr.HasHandEvaluationData == false
                        && hr.ScoringGroupId == scoringGroupId)
                    .Select(hr => (Handrecord: hr, BridgeHandrecord: hr.GetHandrecord()))
                    .Where(tuple => tuple.BridgeHandrecord.IsEmpty == false)
                    .ToList();

                if (elegibleBridgeHandrecords.Any())
                {
                    var records = elegibleBridgeHandrecords.Select(tuple => tuple.BridgeHandrecord).ToList();

                    await HandRecordHelper.CalculateOptimalContracts(records);

                    foreach (var tuple in elegibleBridgeHandrecords)
                    {
                        // This must follow the calculation, since it copies the tricks computed on
                        // the deal objects back onto the event's records.
                        tuple.Handrecord.SetOptimalTricks(tuple.BridgeHandrecord.GetOptimalTricksDictionary());
                    }

                    // With no writer, the records still get their tricks; only the write-out is
                    // skipped.
                    writer?.AddOrUpdateHandrecords(sectionLettersForScoringGroup, records, B3I_Source.CalculatedInternally);
                }
            }
        }
        catch (Exception e)
        {
            // An exception ends the remaining groups, but results already set or written for
            // earlier groups stay.
            CompositeErrorLogger.Error(e);
        }
    }
    
    private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
    private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
    /// <summary>
    /// Static initializers run in textual order, so this line must stay below the two loggers it
    /// combines; otherwise it would receive nulls.
    /// </summary>
    private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);
}
