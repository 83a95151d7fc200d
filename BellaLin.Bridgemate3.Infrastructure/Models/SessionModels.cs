using System;
using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

public partial class SessionModel : Model
{
    public SessionModel() { }
    public SessionModel(string sessionGuid, string name) { SessionGuid = sessionGuid; Name = name; }

    public string SessionGuid { get; set; }
    public int SessionId { get; set; }
    public string Name { get; set; }
    public DateTime EventDate { get; set; }
    public bool ShowInApp { get; set; }
    public SectionListModel Sections { get; set; } = new SectionListModel();
    public override string Key => SessionGuid;
    public List<string> GetSectionLetters() => Sections.Select(s => s.SectionLetterId).ToList();
}

public partial class SectionModel
{
    public SectionModel() { }
    public SectionModel(string sessionGuid, string sectionLetterId, int scoringGroupId)
    {
        SessionGuid = sessionGuid;
        SectionLetterId = sectionLetterId;
        ScoringGroupId = scoringGroupId;
    }

    public string SessionGuid { get; set; }
    public string SectionLetterId { get; set; }
    public string SectionName { get; set; }
    public int ScoringGroupId { get; set; }
    public int MovingGroupId { get; set; }
    public WinnersType Winners { get; set; }
    public GameTypes GameType { get; set; }
    public ScoringTypes IntendedScoringType { get; set; }
    public bool IsCombiSection { get; set; }
    /// <summary>Letters of the combi section this section feeds, if any.</summary>
    public string UsesCombiSection { get; set; }
    public bool HideCombiForBridgemate3 { get; set; }
    public B3I_Direction CombinedSectionDirection { get; set; }
    public string OnlineEventGuid { get; set; }
    public int OnlineEventRoundDuration { get; set; }
    public int MissingPair { get; set; }
    public Dictionary<string, string> SettingsForAllTables { get; set; } = new Dictionary<string, string>();
    public BridgeTableListModel Tables { get; set; } = new BridgeTableListModel();
}

public class ScoringGroupModel
{
    public ScoringGroupModel() { }
    public ScoringGroupModel(int scoringGroupId, ScoringTypes scoringGroupMethod)
    {
        ScoringGroupId = scoringGroupId;
        ScoringGroupMethod = scoringGroupMethod;
    }

    public int ScoringGroupId { get; set; }
    public ScoringTypes ScoringGroupMethod { get; set; }
    public HandRecordListModel HandRecords { get; set; } = new HandRecordListModel();
    public SectionListModel Sections { get; set; } = new SectionListModel();
}
