using System.Collections.Generic;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>The writes that take the data connector's transfer objects.</summary>
public partial interface IBwsWriter
{
    bool CreateEvent(IEnumerable<SessionDTO> sessionGraphs, string fullDbPath, IEnumerable<PlayerDataDTO>? playerData = null,
        IEnumerable<ParticipationDTO>? participations = null, IEnumerable<HandrecordDTO>? handrecords = null,
        IEnumerable<Bridgemate2SettingsDTO>? bridgemate2Settings = null, IEnumerable<Bridgemate3SettingsDTO>? bridgemate3Settings = null);
    bool AddSession(AddSessionDTO addSessionDto);
    bool UpdateScoringGroup(SectionUpdateDTO sectionDTO);
    bool UpdateScoringGroup(string sectionLetters, int scoringGroupId, ScoringTypes scoringType);
    bool UpdateMovement(SectionUpdateDTO updatedSection, SectionDTO newMovement);
    SaveRecordsResult AddOrUpdateBridgemate3Settings(IEnumerable<Bridgemate3SettingsDTO> bm3Settings);
    SaveRecordsResult AddOrUpdateBridgemate2Settings(IEnumerable<Bridgemate2SettingsDTO> bm2Settings);
}
