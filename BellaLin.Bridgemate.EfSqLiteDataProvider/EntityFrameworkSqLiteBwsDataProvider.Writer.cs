using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

// IBwsWriter, ITableManagement, IManageLocalEvents
public partial class EntityFrameworkSqLiteBwsDataProvider
{
    /// <summary>Creates the event of this provider's guid from what the scoring program sent, in place of what the event held.
    /// The event lives in the database of <see cref="BcsSqLiteDataContext.FullDbatabasePath"/>, so <paramref name="fullDbPath"/> is not used.</summary>
    public bool CreateEvent(IEnumerable<SessionDTO> sessionGraphs, string fullDbPath, IEnumerable<PlayerDataDTO>? playerData = null,
        IEnumerable<ParticipationDTO>? participations = null, IEnumerable<HandrecordDTO>? handrecords = null,
        IEnumerable<Bridgemate2SettingsDTO>? bridgemate2Settings = null, IEnumerable<Bridgemate3SettingsDTO>? bridgemate3Settings = null)
    {
        var entities = new BM3BasedEntityModel();
        foreach (var session in sessionGraphs)
        {
            DtoToEntityConverter.AddSession(entities, session);
        }
        entities.Players.AddRange((playerData ?? []).Select(DtoToEntityConverter.ToEntity));
        entities.Participations.AddRange((participations ?? []).Where(p => !p.IsRemoval).Select(DtoToEntityConverter.ToEntity));
        foreach (var handrecord in handrecords ?? [])
        {
            var group = handrecord.ScoringGroupNumber > 0 ? handrecord.ScoringGroupNumber
                : entities.Sections.Where(s => s.SectionLetters == handrecord.SectionLetters).Select(s => s.ScoringGroupId).FirstOrDefault();
            entities.HandRecords.RemoveAll(h => h.ScoringGroupId == group && h.BoardNumber == handrecord.BoardNumber);
            entities.HandRecords.Add(DtoToEntityConverter.ToEntity(handrecord, group));
        }
        entities.Settings.AddRange((bridgemate2Settings ?? []).SelectMany(DtoToEntityConverter.ToEntities));
        entities.Settings.AddRange((bridgemate3Settings ?? []).SelectMany(DtoToEntityConverter.ToEntities));
        if (bridgemate2Settings?.Any(s => s.AutoShutDownBPC) == true)
        {
            entities.Sessions.ForEach(s => s.AutoShutDownBPC = true);
        }
        return CreateEvent(entities, false);
    }

    /// <summary>Adds a session with its scoring groups, sections and movement to the event; a session that does not validate is refused.</summary>
    public bool AddSession(AddSessionDTO addSessionDto)
    {
        if (!addSessionDto.Validate())
        {
            CompositeErrorLogger.Error(string.Join(Environment.NewLine, addSessionDto.ValidationMessages));
            return false;
        }
        return Write(context =>
        {
            var entities = new BM3BasedEntityModel();
            DtoToEntityConverter.AddSession(entities, addSessionDto.Session);
            entities.Sessions.ForEach(s => s.SessionId = Rows<SessionEntity>(context).Count() + 1);
            entities.ScoringGroups.RemoveAll(g => Rows<ScoringGroupEntity>(context).Any(existing => existing.ScoringGroupId == g.ScoringGroupId));
            ModelToEntityConverter.SetEventGuid(entities, _eventGuid);
            AddRows(context, entities);
            return true;
        }, false);
    }

    /// <summary>A deleted section is removed with its tables; otherwise its scoring group, winners, keep-alive and movement are taken over.</summary>
    public bool UpdateScoringGroup(SectionUpdateDTO sectionDTO) => Write(context =>
    {
        var section = Rows<SectionEntity>(context).FirstOrDefault(s => s.SectionLetters == sectionDTO.Letters);
        if (sectionDTO.IsDeleted)
        {
            if (section != null)
            {
                context.Sections.Remove(section);
            }
            RemoveMovement(context, sectionDTO.Letters);
            return true;
        }
        if (section == null)
        {
            return false;
        }
        section.ScoringGroupId = sectionDTO.ScoringGroupNumber;
        section.Winners = (WinnersType)Math.Max(1, sectionDTO.Winners);
        section.MissingPair = sectionDTO.MissingPair;
        section.IsCombiSection = sectionDTO.IsCombiSection;
        section.GameType = DtoToEntityConverter.ToGameType(sectionDTO.GameType);
        section.IntendedScoringType = DtoToEntityConverter.ToScoringType(sectionDTO.GameType);
        EnsureScoringGroup(context, sectionDTO.ScoringGroupNumber, section.IntendedScoringType);
        foreach (var table in Rows<TableEntity>(context).Where(t => t.SectionLetters == sectionDTO.Letters))
        {
            table.KeepAliveUpdateRequested |= table.KeepBridgematesAlive != sectionDTO.KeepBridgematesAlive;
            table.KeepBridgematesAlive = sectionDTO.KeepBridgematesAlive;
        }
        if (sectionDTO.Tables.Any())
        {
            ReplaceMovement(context, sectionDTO);
        }
        return true;
    }, false);

    public bool UpdateScoringGroup(string sectionLetters, int scoringGroupId, ScoringTypes scoringType) => Write(context =>
    {
        var section = Rows<SectionEntity>(context).FirstOrDefault(s => s.SectionLetters == sectionLetters);
        if (section == null)
        {
            return false;
        }
        section.ScoringGroupId = scoringGroupId;
        section.IntendedScoringType = scoringType;
        EnsureScoringGroup(context, scoringGroupId, scoringType);
        return true;
    }, false);

    /// <summary>The section's tables and rounds become those of the new movement; a section not yet in the event is added to its session.</summary>
    public bool UpdateMovement(SectionUpdateDTO updatedSection, SectionDTO newMovement) => Write(context =>
    {
        if (!Rows<SectionEntity>(context).Any(s => s.SectionLetters == updatedSection.Letters))
        {
            if (!Rows<SessionEntity>(context).Any(s => s.SessionGuid == updatedSection.SessionGuid))
            {
                return false;
            }
            var entities = new BM3BasedEntityModel();
            DtoToEntityConverter.AddSection(entities, updatedSection.SessionGuid, updatedSection.ScoringGroupNumber, updatedSection.GameType, updatedSection);
            entities.Tables.Clear();
            entities.Rounds.Clear();
            ModelToEntityConverter.SetEventGuid(entities, _eventGuid);
            AddRows(context, entities);
            EnsureScoringGroup(context, updatedSection.ScoringGroupNumber, DtoToEntityConverter.ToScoringType(updatedSection.GameType));
        }
        ReplaceMovement(context, newMovement);
        return true;
    }, false);

    private void ReplaceMovement(BcsSqLiteDataContext context, SectionDTO section)
    {
        RemoveMovement(context, section.Letters);
        var entities = new BM3BasedEntityModel();
        DtoToEntityConverter.AddMovement(entities, section);
        entities.Tables.ForEach(t => t.UpdateFromRound = 1);
        ModelToEntityConverter.SetEventGuid(entities, _eventGuid);
        AddRows(context, entities);
    }

    private void RemoveMovement(BcsSqLiteDataContext context, string sectionLetters)
    {
        context.Tables.RemoveRange(Rows<TableEntity>(context).Where(t => t.SectionLetters == sectionLetters));
        context.Rounds.RemoveRange(Rows<RoundEntity>(context).Where(r => r.SectionLetters == sectionLetters));
    }

    private void EnsureScoringGroup(BcsSqLiteDataContext context, int scoringGroupId, ScoringTypes scoringType)
    {
        var group = Rows<ScoringGroupEntity>(context).FirstOrDefault(g => g.ScoringGroupId == scoringGroupId)
                    ?? context.ScoringGroups.Local.FirstOrDefault(g => g.EventGuid == _eventGuid && g.ScoringGroupId == scoringGroupId);
        if (group == null)
        {
            context.ScoringGroups.Add(new ScoringGroupEntity { EventGuid = _eventGuid, ScoringGroupId = scoringGroupId, ScoringMethod = scoringType });
        }
        else
        {
            group.ScoringMethod = scoringType;
        }
    }

    public SaveRecordsResult AddOrUpdateBridgemate3Settings(IEnumerable<Bridgemate3SettingsDTO> bm3Settings)
        => ReplaceSettings(SettingKind.Bridgemate3, bm3Settings.Select(s => (s.SectionLetters, DtoToEntityConverter.ToEntities(s))));

    public SaveRecordsResult AddOrUpdateBridgemate2Settings(IEnumerable<Bridgemate2SettingsDTO> bm2Settings)
        => ReplaceSettings(SettingKind.Bridgemate2, bm2Settings.Select(s => (s.SectionLetters, DtoToEntityConverter.ToEntities(s))));

    /// <summary>Each section's settings of that kind are replaced; the tables of the section are asked to take them.</summary>
    private SaveRecordsResult ReplaceSettings(SettingKind kind, IEnumerable<(string SectionLetters, IEnumerable<SettingEntity> Settings)> sections)
    {
        var result = new SaveRecordsResult();
        result.Success = Write(context =>
        {
            foreach (var (sectionLetters, settings) in sections)
            {
                var existing = Rows<SettingEntity>(context).Where(s => s.Kind == kind && s.SectionLetters == sectionLetters).ToList();
                context.Settings.RemoveRange(existing);
                var added = settings.ToList();
                added.ForEach(s => s.EventGuid = _eventGuid);
                context.Settings.AddRange(added);
                if (existing.Any()) result.NumberOfUpdatedRecords++;
                else result.NumberOfInsertedRecords++;
                foreach (var table in Rows<TableEntity>(context).Where(t => t.SectionLetters == sectionLetters))
                {
                    table.SettingsUpdateRequested = true;
                }
            }
            return true;
        }, false);
        return result;
    }

    public void ClearCloseRequest() => Write(context => SetOnSessions(context, null, s => s.CloseRequested = false), false);

    public bool MarkSessionForCloudUpload(string? eventGuid = null) => Write(context => SetOnSessions(context, eventGuid, s => s.MarkedForCloudUpload = true), false);

    public bool UnmarkSessionForCloudUpload(string? eventGuid = null) => Write(context => SetOnSessions(context, eventGuid, s => s.MarkedForCloudUpload = false), false);

    /// <summary>The sessions of this event, or of the guid given (a session or this event's guid).</summary>
    private bool SetOnSessions(BcsSqLiteDataContext context, string? guid, Action<SessionEntity> set)
    {
        var sessions = Rows<SessionEntity>(context).ToList().Where(s => guid == null || guid == _eventGuid || s.SessionGuid == guid).ToList();
        sessions.ForEach(set);
        return sessions.Any();
    }

    /// <summary>Removes the scoring group with its deals when no section uses it any more.</summary>
    public bool DeleteOrphanedScoringGroup(int scoringGroupId) => Write(context =>
    {
        if (Rows<SectionEntity>(context).Any(s => s.ScoringGroupId == scoringGroupId))
        {
            return false;
        }
        context.ScoringGroups.RemoveRange(Rows<ScoringGroupEntity>(context).Where(g => g.ScoringGroupId == scoringGroupId));
        context.HandRecords.RemoveRange(Rows<HandRecordEntity>(context).Where(h => h.ScoringGroupId == scoringGroupId));
        return true;
    }, false);

    /// <summary>Sets keep-alive on the section's tables: (whether it changed, whether the section was found).</summary>
    public (bool, bool) SetKeepBridgematesAlive(string sectionLetters, bool keepBridgematesAlive) => Write(context =>
    {
        var tables = Rows<TableEntity>(context).Where(t => t.SectionLetters == sectionLetters).ToList();
        var changed = tables.Where(t => t.KeepBridgematesAlive != keepBridgematesAlive).ToList();
        changed.ForEach(t => (t.KeepBridgematesAlive, t.KeepAliveUpdateRequested) = (keepBridgematesAlive, true));
        return (changed.Any(), tables.Any());
    }, (false, false));

    /// <summary>Removes the tables (all of the section's when none are named) with their rounds, seats and results; succeeds when a table was removed.</summary>
    public CommunicationResult DeleteTables(string sectionLetters, IEnumerable<int> tableNumbers = null) => Write(context =>
    {
        var tables = (tableNumbers ?? Rows<TableEntity>(context).Where(t => t.SectionLetters == sectionLetters).Select(t => t.TableNumber)).ToList();
        var removed = Rows<TableEntity>(context).Where(t => t.SectionLetters == sectionLetters && tables.Contains(t.TableNumber)).ToList();
        context.Tables.RemoveRange(removed);
        context.Rounds.RemoveRange(Rows<RoundEntity>(context).Where(r => r.SectionLetters == sectionLetters && tables.Contains(r.TableNumber)));
        context.Participations.RemoveRange(Rows<ParticipationEntity>(context).Where(p => p.SectionLetters == sectionLetters && tables.Contains(p.TableNumber)));
        context.BoardResults.RemoveRange(Rows<BoardResultEntity>(context).Where(r => r.SectionLetters == sectionLetters && tables.Contains(r.TableNumber)));
        return removed.Any() ? CommunicationResult.Success : CommunicationResult.CouldNotClearMessageFlag;
    }, CommunicationResult.DatabaseWriteError);

    /// <summary>Removes the board results of the round (and of the later rounds too when asked) of the table, or of every table.</summary>
    public CommunicationResult DeleteRoundData(string sectionLetters, int? tableNumber = null, int? startingFromRound = null, bool deleteSubsequentRounds = true)
        => Write(context =>
        {
            var from = startingFromRound ?? 1;
            context.BoardResults.RemoveRange(Rows<BoardResultEntity>(context).Where(r => r.SectionLetters == sectionLetters
                && (tableNumber == null || r.TableNumber == tableNumber)
                && (deleteSubsequentRounds ? r.RoundNumber >= from : r.RoundNumber == from)));
            return CommunicationResult.Success;
        }, CommunicationResult.DatabaseWriteError);

    public void DeleteHandrecords() => Write(context =>
    {
        context.HandRecords.RemoveRange(Rows<HandRecordEntity>(context));
        return true;
    }, false);

    /// <summary>Stores the deals for the scoring groups of the sections; a board that has a deal gets the new one.</summary>
    public SaveRecordsResult AddOrUpdateHandrecords(IEnumerable<string> forSections, IEnumerable<BridgeHandrecord> bridgeHandRecords, B3I_Source source = B3I_Source.Unknown)
    {
        var result = new SaveRecordsResult();
        result.Success = Write(context =>
        {
            var groups = forSections.Select(section => ScoringGroupOfSection(context, section)).Where(g => g.HasValue).Select(g => g.Value).Distinct().ToList();
            foreach (var group in groups)
            {
                foreach (var handrecord in bridgeHandRecords)
                {
                    var board = handrecord.BoardNumber ?? 0;
                    var entity = ModelToEntityConverter.ToEntity(new HandRecordModel(group, board, source, handrecord), group);
                    entity.EventGuid = _eventGuid;
                    entity.IsUpdated = true;
                    var existing = Rows<HandRecordEntity>(context).FirstOrDefault(h => h.ScoringGroupId == group && h.BoardNumber == board);
                    if (existing == null)
                    {
                        context.HandRecords.Add(entity);
                        result.NumberOfInsertedRecords++;
                    }
                    else
                    {
                        entity.Id = existing.Id;
                        context.Entry(existing).CurrentValues.SetValues(entity);
                        result.NumberOfUpdatedRecords++;
                    }
                }
            }
            return groups.Any();
        }, false);
        return result;
    }

    /// <summary>Each seat (section, table, round, position) gets the participation given; the seats are marked as changed.</summary>
    public SaveRecordsResult AddOrUpdateParticipations(IEnumerable<ParticipationModel> participations)
    {
        var result = new SaveRecordsResult();
        result.Success = Write(context =>
        {
            foreach (var participation in participations)
            {
                if (StoreParticipation(context, participation)) result.NumberOfInsertedRecords++;
                else result.NumberOfUpdatedRecords++;
            }
            return true;
        }, false);
        return result;
    }

    /// <returns>Whether the seat was new.</returns>
    private bool StoreParticipation(BcsSqLiteDataContext context, ParticipationModel participation)
    {
        var entity = ModelToEntityConverter.ToEntity(participation);
        entity.EventGuid = _eventGuid;
        entity.IsUpdated = true;
        var existing = Rows<ParticipationEntity>(context).FirstOrDefault(p => p.SectionLetters == entity.SectionLetters && p.TableNumber == entity.TableNumber
                                                                              && p.RoundNumber == entity.RoundNumber && p.Position == entity.Position);
        if (existing == null)
        {
            context.Participations.Add(entity);
            return true;
        }
        entity.Id = existing.Id;
        context.Entry(existing).CurrentValues.SetValues(entity);
        return false;
    }

    /// <summary>Each player number gets the names given; the players are marked as changed.</summary>
    public SaveRecordsResult AddOrUpdatePlayerData(IEnumerable<PlayerModel> playerData, B3I_Source source)
    {
        var result = new SaveRecordsResult();
        result.Success = Write(context =>
        {
            foreach (var player in playerData)
            {
                if (StorePlayer(context, player, source)) result.NumberOfInsertedRecords++;
                else result.NumberOfUpdatedRecords++;
            }
            return true;
        }, false);
        return result;
    }

    /// <returns>Whether the player was new.</returns>
    private bool StorePlayer(BcsSqLiteDataContext context, PlayerModel player, B3I_Source source)
    {
        var existing = Rows<PlayerEntity>(context).FirstOrDefault(p => p.PlayerNumber == player.PlayerNumberId)
                       ?? context.Players.Local.FirstOrDefault(p => p.EventGuid == _eventGuid && p.PlayerNumber == player.PlayerNumberId);
        if (existing == null)
        {
            existing = new PlayerEntity { EventGuid = _eventGuid, PlayerNumber = player.PlayerNumberId ?? string.Empty };
            context.Players.Add(existing);
        }
        (existing.FirstName, existing.LastName, existing.CountryCode) = (player.FirstName ?? string.Empty, player.LastName ?? string.Empty, player.CountryCode ?? string.Empty);
        existing.SessionGuid = player.SessionGuid ?? existing.SessionGuid;
        existing.Source = source;
        existing.IsUpdated = true;
        return existing.Id == 0;
    }

    public SaveRecordsResult UpdateSuspiciousContracts(IEnumerable<BoardResultModel> boardResults)
    {
        var result = new SaveRecordsResult();
        result.Success = Write(context =>
        {
            foreach (var boardResult in boardResults)
            {
                foreach (var row in ResultSlot(context, boardResult.SectionLetterId, boardResult.TableNumberId, boardResult.RoundId, boardResult.BoardId))
                {
                    row.SuspicionLevel = boardResult.SuspicionLevel;
                    result.NumberOfUpdatedRecords++;
                }
            }
            return true;
        }, false);
        return result;
    }

    private List<BoardResultEntity> ResultSlot(BcsSqLiteDataContext context, string sectionLetters, int table, int round, int board)
        => Rows<BoardResultEntity>(context).Where(r => r.SectionLetters == sectionLetters && r.TableNumber == table && r.RoundNumber == round && r.BoardNumber == board).ToList();

    /// <summary>Stores what a server reported: a board result (or its deletion), a deal (or its deletion), a player, a swap of players or a director call.</summary>
    public CommunicationResult HandleEventQueueItem(EventQueueItem item, bool signalUpdate = true)
    {
        switch (item)
        {
            case SaveBoardResultEventQueueItem save:
                return Write(context => SaveBoardResult(context, new BoardResultModel(save), signalUpdate), CommunicationResult.DatabaseWriteError);
            case DeleteBoardResultEventQueueItem delete:
                return Write(context => SaveBoardResult(context, new BoardResultModel(delete), signalUpdate), CommunicationResult.DatabaseWriteError);
            case SetHandRecordBoardEventQueueItem handrecord:
                return StoreHandrecord(handrecord);
            case DeleteHandRecordBoardEventQueueItem deleteHandrecord:
                return Write(context =>
                {
                    var group = deleteHandrecord.ScoringGroupId ?? ScoringGroupOfSection(context, deleteHandrecord.SectionLetters);
                    context.HandRecords.RemoveRange(Rows<HandRecordEntity>(context).Where(h => h.ScoringGroupId == group && h.BoardNumber == deleteHandrecord.BoardNumber));
                    return CommunicationResult.Success;
                }, CommunicationResult.DatabaseWriteError);
            case SetPlayerDataEventQueueItem playerData:
                return HandlePlayerEventQueueItem(playerData).Result;
            case SetPlayerNumberEventQueueItem playerNumber:
                return HandlePlayerEventQueueItem(playerNumber).Result;
            case SwapPlayersEventQueueItem swap:
                return Write(context => SwapPlayers(context, swap), CommunicationResult.DatabaseWriteError);
            case CallTDEventQueueItem call:
                return InsertOrUpdateTDCall(new TDCallModel(call) { Direction = call.BridgemateDirection }) == ResultCode.Success
                    ? CommunicationResult.Success : CommunicationResult.DatabaseWriteError;
            case ConnectionEventQueueItem:
                return CommunicationResult.Success;
            default:
                return CommunicationResult.UnknownEventQueueItemType;
        }
    }

    /// <summary>Both sides of the result take the place of what the slot held, in the scoring group of the section.</summary>
    private CommunicationResult SaveBoardResult(BcsSqLiteDataContext context, BoardResultModel northSouth, bool signalUpdate)
    {
        var slot = ResultSlot(context, northSouth.SectionLetterId, northSouth.TableNumberId, northSouth.RoundId, northSouth.BoardId);
        if (northSouth.IsDeleted && slot.Any())
        {
            // a deleted result keeps the contestants of the result it deletes
            var stored = slot.FirstOrDefault(r => r.ScoringSide != B3I_ScoringSide.EW) ?? slot.First();
            (northSouth.PairPlayer, northSouth.Opponent) = stored.ScoringSide == B3I_ScoringSide.EW ? (stored.Opponent, stored.PairPlayer) : (stored.PairPlayer, stored.Opponent);
        }
        context.BoardResults.RemoveRange(slot);
        var group = ScoringGroupOfSection(context, northSouth.SectionLetterId) ?? 0;
        foreach (var entity in ModelToEntityConverter.ToEntities(new TwinnedBoardResult(northSouth, null), group))
        {
            entity.EventGuid = _eventGuid;
            entity.IsUpdated = signalUpdate;
            context.BoardResults.Add(entity);
        }
        return CommunicationResult.Success;
    }

    private CommunicationResult StoreHandrecord(SetHandRecordBoardEventQueueItem item)
    {
        item.HandRecord.BoardNumber = item.BoardNumber;
        if (item.ScoringGroupId is { } group)
        {
            return Write(context =>
            {
                var entity = ModelToEntityConverter.ToEntity(new HandRecordModel(group, item.BoardNumber, item.Source, item.HandRecord), group);
                entity.EventGuid = _eventGuid;
                entity.IsUpdated = true;
                context.HandRecords.RemoveRange(Rows<HandRecordEntity>(context).Where(h => h.ScoringGroupId == group && h.BoardNumber == item.BoardNumber));
                context.HandRecords.Add(entity);
                return CommunicationResult.Success;
            }, CommunicationResult.DatabaseWriteError);
        }
        return AddOrUpdateHandrecords([item.SectionLetters], [item.HandRecord], item.Source).Success ? CommunicationResult.Success : CommunicationResult.DatabaseWriteError;
    }

    /// <summary>The two players of the side change seats in the round (and the later rounds, or only those, as the item says).</summary>
    private CommunicationResult SwapPlayers(BcsSqLiteDataContext context, SwapPlayersEventQueueItem swap)
    {
        var (first, second) = swap.ScoringSide == B3I_ScoringSide.EW ? (B3I_Direction.East, B3I_Direction.West) : (B3I_Direction.North, B3I_Direction.South);
        var seats = Rows<ParticipationEntity>(context).Where(p => p.SectionLetters == swap.SectionLetters && p.TableNumber == swap.TableNumber
            && (swap.SwapPlayersInSubsequentRoundsOnly ? p.RoundNumber > swap.RoundNumber : p.RoundNumber == swap.RoundNumber)
            && (p.Position == first || p.Position == second)).ToList();
        foreach (var seat in seats)
        {
            seat.Position = seat.Position == first ? second : first;
            seat.IsUpdated = true;
        }
        return CommunicationResult.Success;
    }

    public PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerNumberEventQueueItem item) => SeatPlayer(item, null);

    public PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerDataEventQueueItem item) => SeatPlayer(item, new PlayerModel(item));

    public List<(SetPlayerDataEventQueueItem request, PlayerWriteResult result)> HandlePlayerEventQueueItems(IReadOnlyList<SetPlayerDataEventQueueItem> items)
        => items.Select(item => (item, HandlePlayerEventQueueItem(item))).ToList();

    /// <summary>Seats the player in the round; with names, the player's names are stored too. A player of a known number keeps its names.</summary>
    private PlayerWriteResult SeatPlayer(SetPlayerDataBaseEventQueueItem item, PlayerModel? player)
    {
        var participation = new ParticipationModel(item);
        var stored = Write(context =>
        {
            if (player != null && !player.IsEmpty)
            {
                StorePlayer(context, player, item.Source);
            }
            else if (!string.IsNullOrEmpty(item.PlayerNumber)
                     && Rows<PlayerEntity>(context).FirstOrDefault(p => p.PlayerNumber == item.PlayerNumber) is { } known)
            {
                (participation.PlayerFirstName, participation.PlayerLastName) = (known.FirstName, known.LastName);
            }
            StoreParticipation(context, participation);
            return true;
        }, false);
        return stored ? PlayerWriteResult.From(CommunicationResult.Success, [participation]) : PlayerWriteResult.Failure(CommunicationResult.DatabaseWriteError);
    }

    /// <summary>Empties the seat of the round.</summary>
    public PlayerWriteResult RemovePlayerFromSeat(SetPlayerNumberEventQueueItem item)
    {
        var removed = Write(context =>
        {
            var seats = Rows<ParticipationEntity>(context).Where(p => p.SectionLetters == item.SectionLetters && p.TableNumber == item.TableNumber
                                                                      && p.RoundNumber == item.RoundNumber && p.Position == item.Position).ToList();
            context.Participations.RemoveRange(seats);
            return seats.Select(EntityToModelConverter.ToModel).ToList();
        }, null);
        return removed == null ? PlayerWriteResult.Failure(CommunicationResult.DatabaseWriteError) : PlayerWriteResult.From(CommunicationResult.Success, removed);
    }

    /// <summary>Clears the requests of the tables (of the section, or the one table).</summary>
    public CommunicationResult ResetUpdateRequests(IEnumerable<UpdateRequest> updateRequests, string sectionLetters = null, int? tableNumber = null)
        => Write(context =>
        {
            var requests = updateRequests.ToHashSet();
            foreach (var table in Tables(context, sectionLetters, tableNumber))
            {
                if (requests.Contains(UpdateRequest.KeepAlive)) table.KeepAliveUpdateRequested = false;
                if (requests.Contains(UpdateRequest.UpdateFromRound)) table.UpdateFromRound = 0;
                if (requests.Contains(UpdateRequest.UpdateSettings)) table.SettingsUpdateRequested = false;
                if (requests.Contains(UpdateRequest.ResetTable)) table.ResetRequested = false;
                if (requests.Contains(UpdateRequest.DeleteTable)) table.DeletionRequested = false;
                if (requests.Contains(UpdateRequest.DeleteMovements)) table.DeleteMovementFromRound = 0;
                if (requests.Contains(UpdateRequest.HandrecordUpdate) || requests.Contains(UpdateRequest.Handrecords)) table.HandrecordRequested = false;
            }
            return CommunicationResult.Success;
        }, CommunicationResult.DatabaseWriteError);

    public CommunicationResult ResetHandrecordRequest(string sectionLetters = null, int? tableNumber = null)
        => ResetUpdateRequests([UpdateRequest.Handrecords], sectionLetters, tableNumber);

    /// <summary>Every result counts as processed.</summary>
    public CommunicationResult ResetBoardResultUpdateRequests() => Write(context =>
    {
        Rows<BoardResultEntity>(context).Where(r => r.IsUpdated).ToList().ForEach(r => r.IsUpdated = false);
        return CommunicationResult.Success;
    }, CommunicationResult.DatabaseWriteError);

    /// <summary>The players given (or all) and the seats count as taken by the servers.</summary>
    public void ResetPlayerDomainUpdateRequests(List<PlayerModel>? players = null) => Write(context =>
    {
        var numbers = players?.Select(p => p.PlayerNumberId).ToList();
        Rows<PlayerEntity>(context).Where(p => p.IsUpdated).ToList().Where(p => numbers == null || numbers.Contains(p.PlayerNumber)).ToList().ForEach(p => p.IsUpdated = false);
        Rows<ParticipationEntity>(context).Where(p => p.IsUpdated).ToList().Where(p => numbers == null || numbers.Contains(p.PlayerNumber)).ToList().ForEach(p => p.IsUpdated = false);
        return true;
    }, false);

    /// <summary>The results of the tables count as not processed again; the list returned is empty.</summary>
    public Task<List<TwinnedBoardResult>> ResetProcessedBoardsAsync(string sectionLetters, IEnumerable<int> tableNumbers)
    {
        var tables = tableNumbers.ToList();
        Write(context =>
        {
            Rows<BoardResultEntity>(context).Where(r => r.SectionLetters == sectionLetters && tables.Contains(r.TableNumber)).ToList().ForEach(r => r.IsUpdated = true);
            return true;
        }, false);
        return Task.FromResult(new List<TwinnedBoardResult>());
    }

    private List<TableEntity> Tables(BcsSqLiteDataContext context, string? sectionLetters, int? tableNumber)
        => Rows<TableEntity>(context).Where(t => (sectionLetters == null || t.SectionLetters == sectionLetters) && (tableNumber == null || t.TableNumber == tableNumber)).ToList();

    private ResultCode SetOnTables(string section, IEnumerable<int>? tableNumbers, Action<TableEntity> set) => Write(context =>
    {
        var numbers = tableNumbers?.ToList();
        var tables = Tables(context, section, null).Where(t => numbers == null || numbers.Contains(t.TableNumber)).ToList();
        tables.ForEach(set);
        return tables.Any() ? ResultCode.Success : ResultCode.NOTFOUND;
    }, ResultCode.SQLError);

    public Task<ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
        => Task.FromResult(DeleteTables(section, tableNumbers) == CommunicationResult.Success ? ResultCode.OperationSuccess : ResultCode.OperationFailed);

    /// <summary>The tables are asked to start again from round 1.</summary>
    public Task<ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers) => Task.FromResult(SetOnTables(section, tableNumbers, t => t.UpdateFromRound = 1));

    public Task<ResultCode> ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers) => Task.FromResult(SetOnTables(section, tableNumbers, t => t.ResetRequested = true));

    public Task<ResultCode> ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers)
        => Task.FromResult(SetOnTables(section, tableNumbers, t => t.SettingsUpdateRequested = true));

    /// <summary>The director calls of the table are answered.</summary>
    public Task<ResultCode> ResetTDCallAsync(string section, int tableNumber) => Task.FromResult(Write(context =>
    {
        context.TDCalls.RemoveRange(Rows<TDCallEntity>(context).Where(c => c.SectionLetters == section && c.TableNumber == tableNumber));
        return ResultCode.Success;
    }, ResultCode.SQLError));

    public Task<ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call) => Task.FromResult(InsertOrUpdateTDCall(call));

    /// <summary>One call per section, table and round.</summary>
    private ResultCode InsertOrUpdateTDCall(TDCallModel call) => Write(context =>
    {
        var entity = Rows<TDCallEntity>(context).FirstOrDefault(c => c.SectionLetters == call.SectionLetterId && c.TableNumber == call.TableNumberId && c.RoundNumber == call.RoundId);
        if (entity == null)
        {
            entity = new TDCallEntity { EventGuid = _eventGuid, SectionLetters = call.SectionLetterId, TableNumber = call.TableNumberId, RoundNumber = call.RoundId };
            context.TDCalls.Add(entity);
        }
        (entity.Status, entity.Direction, entity.TimeStamp) = (call.Status, call.Direction, call.TimeStamp);
        return ResultCode.Success;
    }, ResultCode.SQLError);

    /// <summary>The devices' connection mode is the server's business, not the database's.</summary>
    public Task<ResultCode> SetBridgemateToOffline(string section, int tableNumber) => Task.FromResult(ResultCode.NotSupported);

    public Task<ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber) => Task.FromResult(ResultCode.NotSupported);

    /// <summary>The section is played in the online session given, with rounds of that many minutes.</summary>
    public Task<bool> RegisterLocalSectionForHybridPlay(string sectionLetter, string onlineSessionGuid, int roundDuration)
        => Task.FromResult(SetOnSection(sectionLetter, s => (s.OnlineEventGuid, s.OnlineEventRoundDuration) = (onlineSessionGuid ?? string.Empty, roundDuration)));

    public Task<bool> UnregisterLocalSectionForHybridPlay(string sectionLetter)
        => Task.FromResult(SetOnSection(sectionLetter, s => (s.OnlineEventGuid, s.OnlineEventRoundDuration) = (string.Empty, 0)));

    private bool SetOnSection(string sectionLetters, Action<SectionEntity> set) => Write(context =>
    {
        var section = Rows<SectionEntity>(context).FirstOrDefault(s => s.SectionLetters == sectionLetters);
        if (section == null)
        {
            return false;
        }
        set(section);
        return true;
    }, false);
}
