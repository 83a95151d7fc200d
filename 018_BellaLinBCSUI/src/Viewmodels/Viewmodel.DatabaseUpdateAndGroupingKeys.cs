/*
 * Holds static helpers for the viewmodel. One triggers an update of the SQLite data context.
 * GroupByTableLocation builds a section, table, round and direction key for each participation,
 * GroupingByTableLocation reads that key back from a group, and FirstOf picks one participation
 * per group.
 */
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// BCS UI Viewmodel
/// </summary>
public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{

    #region Methods

    private static void ForceDatabaseUpdate()
    {
        // Force data migration of the server view data base
        BcsSqLiteDataContext.UpdateDatabase();
    }

    private static (string SectionId, int TableNumber, int RoundNumber, B3I_Direction Direction) GroupingByTableLocation(IGrouping<(string SectionId, int TableNumber, int RoundNumber, B3I_Direction Direction), ParticipationModel> grp) => grp.Key;
    /// <summary>
    /// Math.Max clamps round numbers below 1 to 1, so a participation with RoundId 0 groups with
    /// round 1 at the same section, table and direction.
    /// </summary>
    private static (string SectionId, int TableNumber, int RoundNumber, B3I_Direction Direction) GroupByTableLocation(ParticipationModel p) => (p.SectionLetterId, p.TableNumberId, Math.Max(1, p.RoundId), p.Position);

    /// <summary>
    /// Returns the first participation in the group's enumeration order.
    /// </summary>
    private static ParticipationModel FirstOf(IGrouping<(string SectionId, int TableNumber, int RoundNumber, B3I_Direction Direction), ParticipationModel> grp) => grp.First();

    /// <summary>
    /// Unlike the participation key, this key has no direction and uses RoundId without clamping.
    /// </summary>
    private static (string SectionLetterId, int TableNumberId, int RoundId) MovementKey(MovementModel mov) => (mov.SectionLetterId, mov.TableNumberId, mov.RoundId);

    #endregion
}
