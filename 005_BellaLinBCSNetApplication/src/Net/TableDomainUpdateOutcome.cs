/*
 * An immutable record of four flags that report what a table domain update changed.
 */
namespace BellaLin.BCS.Net.Application.Net
{
  public sealed record TableDomainUpdateOutcome(bool NewTableData, bool NewSession, bool BridgemateSettingsChanged, bool ScoringGroupsUpdate)
  {
    /// <summary>
    /// Builds an outcome with no new table data and no new session.
    /// </summary>
    public static TableDomainUpdateOutcome Nothing(bool bridgemateSettingsChanged, bool scoringGroupsUpdate)
    {
      return new TableDomainUpdateOutcome(false, false, bridgemateSettingsChanged, scoringGroupsUpdate);
    }
  }
}
