using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    #region TablesPage

    #region TablesPage : Common

    /// <summary>
    /// Selects the given table numbers in every section with the given section letters,
    /// then logs those tables off.
    /// </summary>
    public async Task RequestLogOffAsync(string sectionLetters, IEnumerable<int> tableNumbers)
    {
        // The query is deferred: Events and each event's Sections are enumerated only when the
        // loop runs, and the exact letter match means a section from any event qualifies. No match
        // means nothing is logged off.
        var sections = Events.SelectMany(e => e.Sections.Where(s => s.Letter == sectionLetters));
        foreach (var section in sections)
        {
            // Selection must precede the log-off call, which acts on the section's selected
            // tables; the same table numbers are applied to each matching section in turn.
            section.SelectTables(tableNumbers, true);
            await section.LogOffTablesAsync();
        }
    }

    /// <summary>
    /// Selects the given table numbers in every section with the given section letters,
    /// then resets the Bridgemates of those tables.
    /// </summary>
    public async Task RequestBridgemateResetAsync(string sectionLetters, IEnumerable<int> tableNumbers)
    {
        var sections = Events.SelectMany(e => e.Sections.Where(s => s.Letter == sectionLetters));
        foreach (var section in sections)
        {
            // Selection must come first because the reset acts on the selected tables. Sections
            // are processed one after another, each reset awaited before the next section.
            section.SelectTables(tableNumbers, true);
            await section.ResetBridgematesAsync();
        }
    }

    #endregion TablesPage : Common

    #endregion TablesPage
}
