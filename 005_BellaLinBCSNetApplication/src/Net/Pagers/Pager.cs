using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net.Pagers
{
  /// <summary>
  /// Equality goes by Id alone, so a HashSet&lt;Pager&gt; keeps one pager per Id.
  /// </summary>
  public class Pager : IEquatable<Pager>
  {
    protected static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
    
    public Pager(string id)
    {
      Id = id;
      _assignedSections = [];
      LaunchedSections = [];
      // A new pager gets every call until IsAssignedToAllSections is cleared.
      IsAssignedToAllSections = true;
    }
    public string Id { get; private set; }
    public virtual void SetId(string id) => Id = id;

    public bool IsConnected { get; set; }
    public bool IsActive { get; set; }

    public bool IsAssignedToAllSections { get; set; }
    public bool IsAssignedFor(string sectionLetters) => IsAssignedToAllSections || AssignedSections.Contains(sectionLetters);
    public List<LaunchData> LaunchedSections { get; set; }
    public bool HasLaunched => LaunchedSections.Any<LaunchData>();
    private HashSet<string> _assignedSections;
    public IEnumerable<string> AssignedSections
    {
      get => _assignedSections;
      // Copies the given sections into a new set, dropping duplicates.
      set => _assignedSections = new(value);
    }

    public bool AddSections(IEnumerable<string> sections)
    {
      bool success = true;
      foreach (var section in sections)
      {
        // After the first failure the && short-circuits, so the remaining sections are not added
        // at all.
        success = success && AddSection(section);
      }
      return success;
    }
    public void ClearSections()
    {
      _assignedSections.Clear();
    }
    public bool AddSection(string section) => _assignedSections.Add(section);
    public bool RemoveSection(string section) => _assignedSections.Remove(section);

    /// <summary>
    /// Returns false without raising PagerLaunched when the same section, table and round is
    /// already launched.
    /// </summary>
    public virtual bool LaunchCall(string sectionLetters, int tableNumber, int roundNumber)
    {
      DebugLogger.Debug($"Enter {System.Reflection.MethodBase.GetCurrentMethod()?.Name}:pager id: '{Id}' table: {sectionLetters}{tableNumber} in round {roundNumber}");
      var launchedSection = new LaunchData(sectionLetters, tableNumber, roundNumber);
      if (LaunchedSections.Contains(launchedSection)) return false;
      LaunchedSections.Add(launchedSection);
      PagerLaunched?.Invoke(this, new PagerLaunchEventArgs(launchedSection, false));
      return true;
    }
    //returns true if a call was recorded as ongoing before this call (and not already retracted) - which also means a retract call is done (in that case)
    public bool RetractCall(string sectionLetters, int tableNumber, int roundNumber)
    {
      DebugLogger.Debug($"Enter {System.Reflection.MethodBase.GetCurrentMethod()?.Name}:pager id: '{Id}' table: {sectionLetters}{tableNumber} in round {roundNumber}");
      var retractLaunch = new LaunchData(sectionLetters, tableNumber, roundNumber);
      // Round -1 removes every launch for the table, but the event still reports a LaunchData with
      // round -1.
      bool b = roundNumber switch
      {
        //remove all launches for this table (maybe this pager launched and registered the table call in... multiple rounds) (use with caution)
        -1 => LaunchedSections.RemoveAll(s => s.SectionLetters == sectionLetters && s.TableNumber == tableNumber) > 0,
        //remove this launch (no matter if a launch of this pager for this table in other rounds exists)
        _ => LaunchedSections.Remove(retractLaunch)
      };
      if (!b) return false;
      PagerLaunched?.Invoke(this, new PagerLaunchEventArgs(retractLaunch, true));
      return true;
    }

    #region EventHandling
    public event EventHandler<PagerLaunchEventArgs>? PagerLaunched;
    public class PagerLaunchEventArgs : EventArgs
    {
      public PagerLaunchEventArgs(LaunchData launchData, bool retract)
      {
        LaunchData = launchData;
        Retract = retract;
      }
      public LaunchData LaunchData { get; }
      public bool Retract { get; }
    }
    #endregion
    public bool Equals(Pager? other)
    {
      // A null other gives false, since Equals(null) on a string is false.
      return Id.Equals(other?.Id);
    }

    public override int GetHashCode() => Id.GetHashCode();
  }
}
