/*
 * Turns a Bridgemate 2 BWS scoring database into the transfer objects sent to the cloud: the
 * session tree, board results, player names, participations, hand records and device settings. The
 * session tree is built in layers. GetFullSession loads the model, then CreateSessionDTOs marks
 * mix-mode sections on that model, then calls CreateSessionDTO, which calls
 * CreateScoringGroupDtos, CreateSectionDTO, CreateTableDTO and CreateRoundDTO in turn. The other
 * Create methods read their own records, opening a connection from the base class and closing it
 * when they are done. Both settings methods use SectionsTheSettingsApplyTo to spread each settings
 * row over the sections it covers.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Framework.Net5.Extensions;
using System.Data.OleDb;


namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    /// <summary>
    /// Extends the DapperBwsCommunicator to be able to model note just the Session with sections and tables
    /// but also the results and players information to be used for the preparations to be sent to Cloud
    /// </summary>
    public class DataConnectorAwareDapperBwsCommunicator : DapperBwsCommunicator
    {
        /// <param name="dbFullPath">Fully qualified path to the BWS file/s</param>
        /// <param name="scoreSettings">Settings needed for various more obscure Scoring system functions and behaviours</param>
        /// <param name="useExternalPlayerData">Is player data to be loaded from a .BPS file?</param>
        /// <param name="getExternalPlayerDataFilePath">Fully qualified path to the BPS file of external player data</param>
        public DataConnectorAwareDapperBwsCommunicator(
            string dbFullPath, IScoreSettings scoreSettings, Func<bool> useExternalPlayerData, Func<string> getExternalPlayerDataFilePath)
            : base(new Bm2ToBm3Converter(scoreSettings), dbFullPath, scoreSettings, useExternalPlayerData, getExternalPlayerDataFilePath)
        {
        }

        /// <summary>
        /// Creates an empty new Provider
        /// </summary>
        public DataConnectorAwareDapperBwsCommunicator()
            : base(new Bm2ToBm3Converter(new EmptyScoreSettings()), string.Empty, new EmptyScoreSettings(), () => false, () => string.Empty)
        {
        }

        /// <summary>
        /// Gets the model of a the single session found in a Bridgemate 2 BWS file
        /// </summary>
        public Bridgemate2BwsModel GetFullSession()
        {
            // The connection is scoped to this one load. Results are not part of this model;
            // CreateResultDtos reads them separately.
            using (var con = GetConnection())
            {
                return GetFullSessions(con, includeResults: false);
            }
        }

        /// <summary>
        /// Creates a new Session DTO based on the BWS file
        /// </summary>
        /// <returns>a Session DTO with ScoringGroups, sections</returns>
        public IEnumerable<SessionDTO> CreateSessionDTOs(Bridgemate2BwsModel model)
        {
            // Combi sections are included in the mapping so that mix-mode sections can be found.
            // The loop writes onto the model's own section entities, and CreateSectionDTO later
            // copies these values. This loop must therefore run before any session is mapped, or
            // every section would go out with IsCombiSection false and no source letters.
            var mapping = GetSectionMapping(includeCombiSections: true);

            // Get status for combi (mix-mode) sections names and the based on section
            foreach (var combiSection in mapping.GetCombiSections())
            {
                // For a combi section, these give the letters of the sections it takes its
                // North-South and East-West pairs from.
                var nsSection = mapping.GetCombiSourceSectionLetter(combiSection.SectionLetterId, B3I_ScoringSide.NorthSouth);
                var ewSection = mapping.GetCombiSourceSectionLetter(combiSection.SectionLetterId, B3I_ScoringSide.EastWest);

                var section = model.GetSection(combiSection.SectionLetterId);
                // A section is flagged as combi only when both source letters are non-blank. For
                // example, NS "A" with a blank EW gives false. The source letters are still copied
                // as found, so a one-sided value can reach the DTO.
                section.IsCombiSection = !(nsSection.IsNullOrWhiteSpace() || ewSection.IsNullOrWhiteSpace());
                section.NorthSouthSourceSection = nsSection;
                section.EastWestSourceSection = ewSection;
            }

            // Each session becomes one DTO in model order. Nothing is filtered here.
            var sessions = new List<SessionDTO>();
            foreach (var session in model.Sessions)
            {
                sessions.Add(CreateSessionDTO(session));
            }

            return sessions;
        }

        /// <summary>
        /// Maps one session entity to its DTO, with its scoring groups built underneath it. The
        /// model's combi flags must already be set by CreateSessionDTOs for the section DTOs to
        /// carry them.
        /// </summary>
        public SessionDTO CreateSessionDTO(Session session)
        {
            var dto = new SessionDTO
            {
                SessionGuid = session.GUID,
                Name = session.Name,
                ShowInApp = session.ShowInApp
            };

            // The session date is sent as separate parts down to the minute; seconds and time zone
            // are not sent. The day is kept in Date and the time of day in Time.
            var date = session.Date.Date + session.Time.TimeOfDay;
            // The day comes from Date and the time of day from Time. A time of 19:30:45 gives Hour
            // 19 and Minute 30.
            dto.Year = date.Year;
            dto.Month = date.Month;
            dto.Day = date.Day;
            dto.Hour = date.Hour;
            dto.Minute = date.Minute;

            dto.ScoringGroups = CreateScoringGroupDtos(session).ToArray();

            return dto;
        }

        /// <summary>
        /// Groups a session's sections into scoring groups by the group number found from each
        /// section's tables. The list and the dictionary are filled together: a group's key is
        /// added exactly when its DTO is. Because of this, the lookups further down can never miss.
        /// Groups come back in ascending number order, and within each group the sections are
        /// ordered by their letters.
        /// </summary>
        public List<ScoringGroupDTO> CreateScoringGroupDtos(Session session)
        {
            var scoringGroups = new List<ScoringGroupDTO>();
            var scoringGroupSections = new Dictionary<int, List<SectionDTO>>();

            foreach (var section in session.Sections)
            {
                var sectionNumber = SectionExtensions.ConvertToSectionNumber(section.Letter);
                var scoringGroupNumber = section.GetGroupNumberFromTables(sectionNumber);

                var sectionDto = CreateSectionDTO(session.GUID, section, scoringGroupNumber);

                // At most one DTO per group number is ever added, so SingleOrDefault cannot find
                // two. A null result means this is the group's first section.
                if (scoringGroups.SingleOrDefault(dto => dto.ScoringGroupNumber == scoringGroupNumber) == null)
                {
                    // The scoring method is taken from the first section met in the group. Later
                    // sections in the same group do not change it, even if their ScoringType
                    // differs.
                    scoringGroups.Add(new ScoringGroupDTO
                    {
                        SessionGuid = session.GUID,
                        ScoringGroupNumber = scoringGroupNumber,
                        ScoringMethod = ConvertToDTOScoringType(section.ScoringType),
                    });

                    scoringGroupSections.Add(scoringGroupNumber, new List<SectionDTO> { sectionDto });
                }
                else
                {
                    scoringGroupSections[scoringGroupNumber].Add(sectionDto);
                }
            }

            foreach (var scoringGroupDTO in scoringGroups)
            {
                // Sections are sorted with the default string comparison on Letters. For example,
                // "A", "AB" and "B" come out in that order.
                scoringGroupDTO.Sections = scoringGroupSections[scoringGroupDTO.ScoringGroupNumber].OrderBy(s => s.Letters).ToArray();
            }

            return scoringGroups.OrderBy(dto => dto.ScoringGroupNumber).ToList();
        }

        /// <summary>
        /// Builds a section DTO with its tables. Winners is raised to at least 1, and combi data
        /// comes from the flags set earlier. For teams sections, it also links each round to the
        /// round of the other table that plays the same boards in the same group.
        /// </summary>
        public SectionDTO CreateSectionDTO(string sessionGuid, Entities.Section section, int scoringGroupId)
        {
            var sectionDTO = new SectionDTO
            {
                SessionGuid = sessionGuid,
                ScoringGroupNumber = scoringGroupId,
                Letters = section.Letter,
                Winners = Math.Max(1, section.Winners), //we assume 1 as minimum winners length.
                IsCombiSection = section.IsCombiSection ?? false,
                NorthSouthPairSectionLetters = section.NorthSouthSourceSection,
                EastWestPairSectionLetters = section.EastWestSourceSection,
                GameType = 10,
                MissingPair = section.MissingPair
            };

            // Tables marked for deletion are left out of the DTO, so they also get no entry in
            // roundsByTables below.
            var tables = section.SectionTables
                .Where(table => !table.DeletionRequested)
                .Select(table =>
                    CreateTableDTO(sessionGuid, section.Letter, section.MissingPair, table))
                .ToList();

            if (section.ScoringType == Section.BwsScoringTypes.Teams)
            {
                // Indexes the round DTOs by table number, then by round number, so that seatings
                // can be matched to their DTOs. A duplicate table number in the section, or a
                // duplicate round number at one table, makes ToDictionary throw.
                var roundsByTables = tables.ToDictionary(t => t.TableNumber, t => t.Rounds.ToDictionary(r => r.RoundNumber));

                // Grouping uses every table of the section, including ones marked for deletion. A
                // pair that involves a deleted table finds no DTO and stays unlinked.
                var roundGroups =
                    section.SectionTables
                        .GroupBy(t => t.Group)
                        .ToList();

                foreach (var roundsGroup in roundGroups)
                {
                    // All seatings of all rounds at the tables of one group are pooled, and then
                    // grouped by the range of boards they play.
                    var rounds = roundsGroup.SelectMany(t => t.Seatings).ToList();
                    var boardPairs =
                        rounds
                            .GroupBy(r => (r.LowBoard, r.HighBoard))
                            .ToList();

                    foreach (var boardPair in boardPairs)
                    {
                        // Only a board range played by exactly two seatings is treated as a match.
                        // A range seen once, or three or more times, gets no mate data.
                        if (boardPair.Count() == 2)
                        {
                            // The DTO found from the first seating is held in rightRoundDto, and
                            // the one from the second in leftRoundDto. The link is written both
                            // ways, so the outcome is the same either way round. For example,
                            // table 1 round 2 and table 4 round 2 both playing boards 1-4 get each
                            // other's section letters, table number and round number. If either
                            // DTO cannot be found, the pair is skipped.
                            var left = boardPair.First();
                            var rightRoundDto = roundsByTables.SafeGet(left.Table)?.SafeGet(left.Round);
                            if (rightRoundDto != null)
                            {
                                var right = boardPair.Last();

                                var leftRoundDto = roundsByTables.SafeGet(right.Table)?.SafeGet(right.Round);

                                if (leftRoundDto != null)
                                {
                                    rightRoundDto.MatesTableSectionLetters = leftRoundDto.SectionLetters;
                                    rightRoundDto.MatesTableTableNumber = leftRoundDto.TableNumber;
                                    rightRoundDto.MatesTableRoundNumber = leftRoundDto.RoundNumber;

                                    leftRoundDto.MatesTableSectionLetters = rightRoundDto.SectionLetters;
                                    leftRoundDto.MatesTableTableNumber = rightRoundDto.TableNumber;
                                    leftRoundDto.MatesTableRoundNumber = rightRoundDto.RoundNumber;
                                }
                            }
                        }
                    }
                }
            }

            // Tables are sent ordered by table number. Each table's rounds are ordered in
            // CreateTableDTO.
            sectionDTO.Tables = tables.OrderBy(t => t.TableNumber).ToArray();

            return sectionDTO;
        }

        /// <summary>
        /// Builds one DTO per seating at the table, passing the section's missing pair number down
        /// so that each round can blank it.
        /// </summary>
        public TableDTO CreateTableDTO(string sessionGuid, string sectionLetters, int missingPair, BellaLin.Bridgemate3.DapperBwsProvider.Entities.Tables table)
        {
            var dto = new TableDTO
            {
                SessionGuid = sessionGuid,
                SectionLetters = sectionLetters,
                TableNumber = table.Table
            };

            var rounds = table.Seatings.Select(seating => CreateRoundDTO(sessionGuid, sectionLetters, seating, missingPair)).ToList();

            dto.Rounds = rounds.OrderBy(r => r.RoundNumber).ToArray();

            return dto;
        }

        /// <summary>
        /// A pair number equal to the section's missing pair is sent as 0. For example, with
        /// MissingPair 7, a seating of NS 7 against EW 3 gives PairNS 0 and PairEW 3.
        /// </summary>
        public RoundDTO CreateRoundDTO(string sessionGuid, string sectionLetters, BellaLin.Bridgemate3.DapperBwsProvider.Entities.RoundData round, int missingPair)
        {
            var nsPair = missingPair == round.NSPair ? 0 : round.NSPair;
            var ewPair = missingPair == round.EWPair ? 0 : round.EWPair;

            var dto = new RoundDTO
            {
                SessionGuid = sessionGuid,
                SectionLetters = sectionLetters,
                TableNumber = round.Table,
                RoundNumber = round.Round,
                PairNS = nsPair,
                PairEW = ewPair,
                HighBoardNumber = round.HighBoard,
                LowBoardNumber = round.LowBoard
            };

            return dto;
        }

        /// <summary>
        /// Creates DTOs for all Scoring Session results
        /// </summary>
        /// <returns>DTOs for all scored boards</returns>
        public IEnumerable<ResultDTO> CreateResultDtos()
        {
            // Session entities are read on a connection that is closed before board results are
            // fetched. GetBoardResults is then called once per session GUID.
            List<Session> sessions;
            using (var con = GetConnection())
            {
                sessions = GetSessionEntities(con);
            }

            var dtos = new List<ResultDTO>();
            foreach (var session in sessions)
            {
                var results = GetBoardResults(session.GUID, false);
                // Each board result contributes only its North-South result, so a board yields
                // exactly one DTO.
                var resultDtos = results
                    .Select(br => br.NorthSouthResult.ToDto(session.GUID, true))
                    .ToList();

                foreach (var resultDto in resultDtos)
                {
                    // The direction is set to the same value for every DTO, replacing whatever
                    // ToDto assigned.
                    resultDto.ScoringDirection = 3;
                }

                dtos.AddRange(resultDtos);
            }

            return dtos;
        }

        /// <summary>
        /// Collects player names from two tables. PlayerNames rows come first, copied once per
        /// session GUID. PlayerNumbers rows with a name are then added only for numbers not already
        /// present. The dictionary is keyed on player number alone, so each number yields at most
        /// one DTO.
        /// </summary>
        public IEnumerable<PlayerDataDTO> CreatePlayerDataDtos()
        {
            List<PlayerNames> bMateNames;
            List<PlayerNumbers> bMateNumbers;
            SectionEntityMapping sectionMapping;
            using (var con = GetConnection())
            {
                bMateNames = GetRecords<PlayerNames>(con);
                bMateNumbers = GetRecords<PlayerNumbers>(con);
                sectionMapping = GetSectionEntityMapping(con);
            }
            // Session GUIDs are fetched after the connection above has been disposed.
            var sessionGuids = GetSessionGuids();

            var playerData = new Dictionary<string, PlayerDataDTO>();
            foreach (var session in sessionGuids)
            {
                foreach (var playerName in bMateNames)
                {
                    var player = new PlayerDataDTO
                    {
                        SessionGuid = session,
                        PlayerNumber = playerName.strID,
                        LastName = playerName.Name
                    };

                    // With more than one session, the same player number is offered once per
                    // session under the same key. Which session's copy remains depends on SafeAdd.
                    playerData.SafeAdd(player.PlayerNumber, player);
                }
            }

            // Rows with an empty name are skipped. If a number appears in several rows, the first
            // one adds it and the ContainsKey check skips the rest, so Add never meets a duplicate
            // key. The session GUID comes from the row's section.
            foreach (var playerNumber in bMateNumbers.Where(p => !p.Name.IsNullOrEmpty()))
            {
                if (!playerData.ContainsKey(playerNumber.NumberId))
                {
                    var player = new PlayerDataDTO
                    {
                        SessionGuid = sectionMapping.GetMappingBySectionId(playerNumber.Section).GUID,
                        PlayerNumber = playerNumber.NumberId,
                        LastName = playerNumber.Name
                    };

                    playerData.Add(player.PlayerNumber, player);
                }
            }
            return playerData.Values;
        }

        /// <summary>
        /// Produces one participation per PlayerNumbers row that has a name. Each one places that
        /// name at a section, table, round and direction. Section letter and session GUID come from
        /// the section mapping.
        /// </summary>
        public IEnumerable<ParticipationDTO> CreateParticipationDtos()
        {
            List<PlayerNumbers> bMateNumbers;
            SectionEntityMapping sectionMapping;
            using (var con = GetConnection())
            {
                bMateNumbers = GetRecords<PlayerNumbers>(con);
                sectionMapping = GetSectionEntityMapping(con);
            }

            var result = new List<ParticipationDTO>();
            foreach (var playerNumber in bMateNumbers)
            {
                if (!playerNumber.Name.IsNullOrEmpty())
                {
                    // Generated number IDs are sent as an empty string, so only entered player
                    // numbers reach the DTO.
                    var numberId = playerNumber.HasGeneratedNumberId ? string.Empty : playerNumber.NumberId;

                    var sectionLetter = sectionMapping.GetMappingBySectionId(playerNumber.Section).Letter;

                    var sessionGuid = sectionMapping.GetMappingBySectionId(playerNumber.Section).GUID;

                    var player = new ParticipationDTO
                    {
                        SessionGuid = sessionGuid,
                        PlayerNumber = numberId,
                        LastName = playerNumber.Name,
                        SectionLetters = sectionLetter,
                        TableNumber = playerNumber.Table,
                        RoundNumber = playerNumber.Round,
                        Direction = ConvertToDtoTableDirection(playerNumber.Direction)
                    };

                    result.Add(player);
                } // Intentionally removing all playerdata where Name is an empty string
            }

            return result;
        }

        /// <summary>
        /// This is an iterator. The connection is opened only when enumeration starts, and it stays
        /// open until enumeration ends or the enumerator is disposed. Only records that have cards
        /// are considered. Each DTO is yielded as it passes validation, and failures are logged and
        /// skipped.
        /// </summary>
        public IEnumerable<HandrecordDTO> CreateHandrecordDtos()
        {
            using (var con = GetConnection())
            {
                var mapping = GetSectionEntityMapping(con);

                foreach (var hr in GetRecords<Handrecord>(con).Where(hr => hr.HasCards))
                {
                    var scoringGroupNumber = mapping.GetMappingBySectionId(hr.Section).ScoringGroupNumber;
                    var sectionLetter = mapping.GetMappingBySectionId(hr.Section).Letter;
                    var sessionguid = mapping.GetMappingBySectionId(hr.Section).GUID;

                    // A scoring group of 0 or a blank session GUID only logs a warning. The record
                    // still goes on to build and validate, and can still be yielded.
                    if (scoringGroupNumber == 0)
                    {
                        CompositeErrorLogger.Warn($"Invalid scoringgroup id ('{scoringGroupNumber}' for section {hr.Section})");
                    }

                    if (sessionguid.IsNullOrWhiteSpace())
                    {
                        CompositeErrorLogger.Warn($"No session guid for board  {hr.Section}-{hr.Board})");
                    }

                    var dto = new HandrecordDTO()
                    {
                        SessionGuid = sessionguid,
                        ScoringGroupNumber = scoringGroupNumber,
                        BoardNumber = hr.Board,
                        SectionLetters = sectionLetter,
                        NorthClubs = hr.NorthClubs.ToHandrecordDtoSuit(),
                        NorthDiamonds = hr.NorthDiamonds.ToHandrecordDtoSuit(),
                        NorthHearts = hr.NorthHearts.ToHandrecordDtoSuit(),
                        NorthSpades = hr.NorthSpades.ToHandrecordDtoSuit(),
                        EastClubs = hr.EastClubs.ToHandrecordDtoSuit(),
                        EastDiamonds = hr.EastDiamonds.ToHandrecordDtoSuit(),
                        EastHearts = hr.EastHearts.ToHandrecordDtoSuit(),
                        EastSpades = hr.EastSpades.ToHandrecordDtoSuit(),
                        SouthClubs = hr.SouthClubs.ToHandrecordDtoSuit(),
                        SouthDiamonds = hr.SouthDiamonds.ToHandrecordDtoSuit(),
                        SouthHearts = hr.SouthHearts.ToHandrecordDtoSuit(),
                        SouthSpades = hr.SouthSpades.ToHandrecordDtoSuit(),
                        WestClubs = hr.WestClubs.ToHandrecordDtoSuit(),
                        WestDiamonds = hr.WestDiamonds.ToHandrecordDtoSuit(),
                        WestHearts = hr.WestHearts.ToHandrecordDtoSuit(),
                        WestSpades = hr.WestSpades.ToHandrecordDtoSuit()
                    };

                    // A hand record failing Validate is dropped, and its messages are logged under
                    // the section letter and board number.
                    if (!dto.Validate())
                    {
                        var messages = string.Join(", ", dto.ValidationMessages);
                        CompositeErrorLogger.Warn($"Invalid handrecord {mapping.GetMappingBySectionId(hr.Section).Letter}{hr.Board}: {messages}");
                    }
                    else
                    {
                        yield return dto;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one BM2 settings DTO for each pair of settings row and section that row applies
        /// to. Every field read through .Value must hold a value, or the read throws.
        /// NumberValidation alone falls back to 0, and BM2PINcode is copied as is.
        /// </summary>
        public IEnumerable<Bridgemate2SettingsDTO> CreateBridgemate2SettingsDtos()
        {
            using (var con = GetConnection())
            {
                var mapping = GetSectionEntityMapping(con);

                var settingsRecords = GetRecords<Settings>(con);

                var results = new List<Bridgemate2SettingsDTO>();

                foreach (var record in settingsRecords)
                {
                    // The section ID in the tuple is not needed here, only the GUID and letters.
                    foreach (var (sessionGuid, _, sectionLetters) in SectionsTheSettingsApplyTo(record, mapping))
                    {
                        var dto = new Bridgemate2SettingsDTO
                        {
                            SessionGuid = sessionGuid,
                            SectionLetters = sectionLetters,
                            AutopoweroffTime = record.AutopoweroffTime.Value,
                            AutoShutDownBPC = record.AutoShutDownBPC.Value,
                            BM2AutoBoardNumber = record.BM2AutoBoardNumber.Value,
                            BM2AutoShowScoreRecap = record.BM2AutoShowScoreRecap.Value,
                            BM2ConfirmNP = record.BM2ConfirmNP.Value,
                            BM2EnterHandRecord = record.BM2EnterHandRecord.Value,
                            BM2EnterHandRecordWhen = record.BM2EnterHandRecordWhen.Value,
                            BM2FirstBoardManually = record.BM2FirstBoardManually.Value,
                            BM2GameSummary = record.BM2GameSummary.Value,
                            BM2NameSource = record.BM2NameSource.Value,
                            BM2NextSeatings = record.BM2NextSeatings.Value,
                            BM2NumberEntryEachRound = record.BM2NumberEntryEachRound.Value,
                            BM2NumberEntryPreloadValues = record.BM2NumberEntryPreloadValues.Value,
                            BM2PairNumberEntry = record.BM2PairNumberEntry.Value,
                            BM2PINcode = record.BM2PINcode,
                            BM2Ranking = record.BM2Ranking.Value,
                            BM2RecordBidding = record.BM2RecordBidding.Value,
                            BM2RecordPlay = record.BM2RecordPlay.Value,
                            BM2RemainingBoards = record.BM2RemainingBoards.Value,
                            BM2ResetFunctionKey = record.BM2ResetFunctionKey.Value,
                            BM2ResultsOverview = record.BM2ResultsOverview.Value,
                            BM2ScoreCorrection = record.BM2ScoreCorrection.Value,
                            BM2ScoreRecap = record.BM2ScoreRecap.Value,
                            BM2ShowHands = record.BM2ShowHands.Value,
                            BM2ShowPlayerNames = record.BM2ShowPlayerNames.Value,
                            BM2SummaryPoints = record.BM2SummaryPoints.Value,
                            BM2TDCall = record.BM2TDCall.Value,
                            BM2TextBasedNumber = record.BM2TextBasedNumber.Value,
                            BM2ValidateLeadCard = record.BM2ValidateLeadCard.Value,
                            BM2ValidateRecording = record.BM2ValidateRecording.Value,
                            BM2ViewHandRecord = record.BM2ViewHandRecord.Value,
                            BoardOrderVerification = record.BoardOrderVerification.Value,
                            EnterResultsMethod = record.EnterResultsMethod.Value,
                            GroupSections = record.GroupSections.Value,
                            HandRecordValidation = record.HandRecordValidation.Value,
                            IntermediateResults = record.IntermediateResults.Value,
                            LeadCard = record.LeadCard.Value,
                            MaximumResults = record.MaximumResults.Value,
                            MemberNumbers = record.MemberNumbers.Value,
                            MemberNumbersNoBlankEntry = record.MemberNumbersNoBlankEntry.Value,
                            NumberValidation = record.NumberValidation ?? 0,
                            RepeatResults = record.RepeatResults.Value,
                            ScorePoints = record.ScorePoints.Value,
                            ShowContract = record.ShowContract.Value,
                            ShowOwnResult = record.ShowOwnResult.Value,
                            ShowPairNumbers = record.ShowPairNumbers.Value,
                            ShowPercentage = record.ShowPercentage.Value,
                            ShowResults = record.ShowResults.Value,
                            VerificationTime = record.VerificationTime.Value
                        };

                        results.Add(dto);
                    }
                }

                return results;
            }
        }

        /// <summary>
        /// Same fan-out as the BM2 method, but mapping the BM3 fields. BM3ViewPercentages fills
        /// BMViewPercentages, and BM3ScoreColumn fills BM3ScoreColum. Each .Value read must have a
        /// value.
        /// </summary>
        public IEnumerable<Bridgemate3SettingsDTO> CreateBridgemate3SettingsDtos()
        {
            using (var con = GetConnection())
            {
                var mapping = GetSectionEntityMapping(con);

                var settingsRecords = GetRecords<Settings>(con);

                var results = new List<Bridgemate3SettingsDTO>();
                foreach (var record in settingsRecords)
                {
                    foreach (var (sessionGuid, _, sectionLetters) in SectionsTheSettingsApplyTo(record, mapping))
                    {
                        var dto = new Bridgemate3SettingsDTO
                        {
                            SessionGuid = sessionGuid,
                            SectionLetters = sectionLetters,
                            BM3AudioVolume = record.BM3AudioVolume.Value,
                            BM3ScreenDimMode = record.BM3ScreenDimMode.Value,
                            BM3Language = record.BM3Language.Value,
                            BM3LeadCardEntry = record.BM3LeadCardEntry.Value,
                            BM3NextSeatings = record.BM3NextSeatings.Value,
                            BM3PlayerNumberEntry = record.BM3PlayerNumberEntry.Value,
                            BM3PlayerNumberEntryDuringPlay = record.BM3PlayerNumberEntryDuringPlay.Value,
                            BM3StartingPositions = record.BM3StartingPositions.Value,
                            BM3PlayerView = record.BM3PlayerView.Value,
                            BM3Ranking = record.BM3Ranking.Value,
                            BM3ResultMethod = record.BM3ResultMethod.Value,
                            BM3BoardResultReentry = record.BM3BoardResultReentry.Value,
                            BM3ScoreRecap = record.BM3ScoreRecap.Value,
                            BM3ScreenBrightness = record.BM3ScreenBrightness.Value,
                            BM3ScreenOffMode = record.BM3ScreenOffMode.Value,
                            BM3SleepMode = record.BM3SleepMode.Value,
                            BM3TDCall = record.BM3TDCall.Value,
                            BM3ConfirmNP = record.BM3ConfirmNP.Value,
                            BM3PINcode = record.BM3PINcode,
                            BMViewPercentages = record.BM3ViewPercentages.Value,
                            BM3ScoreColum = record.BM3ScoreColumn.Value,
                            BM3ViewResults = record.BM3ViewResults.Value
                        };

                        results.Add(dto);
                    }
                }

                return results;
            }
        }

        /// <summary>
        /// Lazily yields the session GUID, section ID and letter for every section a settings row
        /// covers. Sections with no session GUID in the mapping are logged as errors and skipped.
        /// </summary>
        private static IEnumerable<(string SessionGuid, int SectionId, string SectionLetter)> SectionsTheSettingsApplyTo(Settings record, SectionEntityMapping sectionMapping)
        {
            // A null or 0 section means the row applies to every section in the mapping. Any other
            // value targets just that section. For example, Section 0 in a file with sections 1
            // and 2 yields two tuples.
            var sectionIds =
                record.Section == null || record.Section == 0
                    ? sectionMapping.GetSectionIds()
                    : new List<int> { record.Section.Value };

            foreach (var sectionId in sectionIds)
            {
                var mapping = sectionMapping.GetMappingBySectionId(sectionId);

                // A blank GUID means the section is not part of any session in this file. The row
                // yields nothing for it rather than an entry without a session.
                if (mapping.GUID.IsNullOrWhiteSpace())
                {
                    CompositeErrorLogger.Error($"Settings found for section {sectionId}, which does not exist in this scoring file.");
                    continue;
                }

                yield return (mapping.GUID, sectionId, mapping.Letter);
            }
        }
    }
}
