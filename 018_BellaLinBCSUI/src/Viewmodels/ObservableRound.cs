/*
 * Groups the tables of one round in a section for display. ShowCompact pushes its value down to
 * every table. FindTable looks a table up by number and logs a warning to both the debug and error
 * loggers when it is absent.
 */
using System.Collections.Generic;
using System.Linq;

using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

using B3I_Moment = BM3Infrastructure.Enums.B3I_Moment;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservableRound : NotifyingObjectWithLogging
{
    private bool _showCompact;

    public ObservableRound(string sectionLetters, int roundNumber, IEnumerable<ObservableTableInRound> tables, ILoggingService debugLogger, ILoggingService errorLogger, ILoggingService performanceLogger) : base(debugLogger, errorLogger, performanceLogger)
    {
        SectionLetters = sectionLetters;
        RoundNumber = roundNumber;
        // The sequence is read once into a list. Tables can later be replaced through its setter.
        Tables = tables.ToList();
    }

    public bool ShowCompact
    {
        get => _showCompact;
        set
        {
            if (value == _showCompact)
            {
                return;
            }

            _showCompact = value;
            // Applies to the tables in the list at the time of the change. Tables added afterwards
            // keep their own setting.
            foreach (var table in Tables)
            {
                table.ShowCompact = value;
            }
            OnPropertyChanged(nameof(ShowCompact));
        }
    }

    public string SectionLetters { get; }

    public int RoundNumber { get; }

    /// <summary>
    /// Round 3 gives "R3".
    /// </summary>
    public string RoundNumberDescription => $"R{RoundNumber}";

    public List<ObservableTableInRound> Tables { get; set; }

    public ObservableTableInRound FindTable(int tableNumber)
    {
        // SingleOrDefault throws on duplicate table numbers. A missing table is logged and
        // returned as null, so callers must check.
        var result = Tables.SingleOrDefault(t => t.TableNumber == tableNumber);
        if (result == null)
        {
            var logMessage = $"No table {tableNumber} in round {RoundNumber} present.";
            DebugLogger.Warn(logMessage);
            ErrorLogger.Warn(logMessage);
        }
        return result;
    }
}
