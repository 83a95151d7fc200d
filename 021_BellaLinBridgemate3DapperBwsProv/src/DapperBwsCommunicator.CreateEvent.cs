/*
 * Builds a new event database by copying a template .bws file to the target path and filling it
 * from transfer objects. CreateEvent runs a fixed chain of stages on one connection: a client row
 * for this machine, then sessions, sections, tables and round data, then player names, seat
 * assignments, hand records, and finally Bridgemate 2 and Bridgemate 3 settings. Sessions and
 * sections are numbered by counting in enumeration order. The later stages look section numbers up
 * from the stored rows, so the section rows must be written first. Each stage logs any exception
 * and returns false at once, and the rows already written stay in the file.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator
    : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    /// <summary>
    /// Returns true only when every stage succeeded. sessionGraphs is enumerated four separate
    /// times, and each pass must give the sessions and their sections in the same order, or the
    /// session and section numbers written to sections, tables and round data will not match.
    /// </summary>
    public bool CreateEvent(IEnumerable<SessionDTO> sessionGraphs, string fullDbPath, IEnumerable<PlayerDataDTO>? playerData = null, IEnumerable<ParticipationDTO>? participations = null, IEnumerable<HandrecordDTO>? handrecords = null, IEnumerable<Bridgemate2SettingsDTO>? bridgemate2Settings = null, IEnumerable<Bridgemate3SettingsDTO>? bridgemate3Settings = null)
    {
        // Missing optional collections become empty lists, so the later stages still run and
        // simply write no rows of that kind.
        playerData ??= new List<PlayerDataDTO>();
        participations ??= new List<ParticipationDTO>();
        handrecords ??= new List<HandrecordDTO>();
        bridgemate2Settings ??= new List<Bridgemate2SettingsDTO>();
        bridgemate3Settings ??= new List<Bridgemate3SettingsDTO>();

        // Times the whole creation, from the template copy onward. It is logged only when the
        // method reaches the end; a failing stage returns before the timing is written.
        var Stopwatch = new Stopwatch();
        Stopwatch.Start();
        try
        {
            // Rejects a target whose path ends with the template path, so the copy below can never
            // overwrite the template with itself.
            if (fullDbPath.EndsWith(BwsTemplatePath))
            {
                CompositeErrorLogger.Error("The filename for the new datbase cannot end with 'template.bws'");
                return false;
            }

            // Overwrites any existing file at fullDbPath. The path is recorded in _dbFullPath only
            // after the copy succeeds.
            File.Copy(BwsTemplatePath, fullDbPath, true);
            _dbFullPath = fullDbPath;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        using var connection = GetConnection();
        int sectionNumber;

        try
        {
            var insertQuery = "Insert into [Clients] ([Computer], [ShutDownBPCNow]) " +
                                 "Values (?computer?, 0);";
            // Execute returns the number of affected rows. Anything other than exactly one row is
            // turned into an exception, so the same catch handles it: the message is logged, then
            // the exception is logged again and the method returns false.
            if (connection.Execute(insertQuery, new { computer = Environment.MachineName }) != 1)
            {
                var message = $"Client record for {Environment.MachineName} could not be inserted.";
                CompositeErrorLogger.Error(message);
                throw new Exception(message);
            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        // Writes each scoring group's ScoringMethod into its sections' GameType, then flattens the
        // sections of all groups and sorts them by Letters. This changes the caller's section
        // objects, but repeating it on every stage gives the same values. The fixed letter order
        // is what keeps the section counters of the three later stages in step.
        IEnumerable<SectionDTO> SectionDtos(SessionDTO sessionDto)
        {
            foreach (var scoringGroupDto in sessionDto.ScoringGroups)
            {
                foreach (var section in scoringGroupDto.Sections.ToList())
                {
                    section.GameType = scoringGroupDto.ScoringMethod;
                }
            }

            return sessionDto.ScoringGroups.SelectMany(scoringGroup => scoringGroup.Sections).OrderBy(s => s.Letters).ToList();
        }

        try
        {
            // Session IDs start at 1 and follow the enumeration order. The section rows below
            // refer to a session by repeating the same count.
            short sessionCounter = 0;
            foreach (var sessionDTO in sessionGraphs)
            {
                sessionCounter++;
                // Seconds are fixed at zero, and the same value fills both Date and Time. Day,
                // month or time fields out of range make the DateTime constructor throw, which
                // ends creation with false.
                var sessionDate = new DateTime(sessionDTO.Year, sessionDTO.Month, sessionDTO.Day, sessionDTO.Hour, sessionDTO.Minute, 0);
                var bwsSession = new Session
                {
                    ID = sessionCounter,
                    Date = sessionDate,
                    Time = sessionDate,
                    EWReturnHome = sessionDTO.EWReturnHome,
                    GUID = sessionDTO.SessionGuid,
                    Name = sessionDTO.Name,
                    PairsMoveAcrossField = sessionDTO.PairsMoveAccrossField,
                    ShowInApp = sessionDTO.ShowInApp
                };
                connection.Execute(Session.InsertQuery(), bwsSession.PersistableObject());
            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        try
        {
            short sessionCounter = 0;
            // The section counter is not reset per session, so section numbers run on across the
            // event. For example, session 1 with sections B and A gives A=1 and B=2, and session 2
            // with section A gives 3.
            short sectionCounter = 0;
            foreach (var session in sessionGraphs)
            {
                sessionCounter++;
                foreach (var section in SectionDtos(session))
                {
                    sectionCounter++;
                    var bwsSection = new Section
                    {
                        SectionId = sectionCounter,
                        ScoringGroupNumber = (short)section.ScoringGroupNumber,
                        EWMoveBeforePlay = section.EWMoveBeforePlay ? 1 : 0,
                        Letter = section.Letters,
                        MissingPair = section.MissingPair,
                        ScoringType = ConvertToBwsScoringType(section.GameType),
                        Session = sessionCounter,
                        Tables = section.Tables.Count(),
                        Winners = section.Winners
                    };

                    bwsSection.PersistableObject();
                    connection.Execute(Section.InsertQuery(), bwsSection.PersistableObject());
                }
            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        try
        {
            // Recounts sections in exactly the order of the previous stage, so each table row
            // points at the section number written there.
            short sectionCounter = 0;
            foreach (var session in sessionGraphs)
            {
                foreach (var section in SectionDtos(session))
                {
                    sectionCounter++;
                    foreach (var table in section.Tables.OrderBy(t => t.TableNumber))
                    {
                        // The table's Group comes from its section's scoring group number.
                        var bwsTable = new Tables { Section = sectionCounter, Table = table.TableNumber, Group = section.ScoringGroupNumber };
                        connection.Execute(Tables.InsertQuery(), bwsTable.PersistableObject());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        try
        {
            short sectionCounter = 0;
            // Round rows are collected for the whole event and inserted in one Execute call. Given
            // a sequence of parameter objects, Dapper runs the insert once per element.
            var roundDataRecords = new List<RoundData>();
            foreach (var session in sessionGraphs)
            {
                foreach (var section in SectionDtos(session))
                {
                    sectionCounter++;
                    foreach (var table in section.Tables.OrderBy(t => t.TableNumber))
                    {
                        foreach (var round in table.Rounds.OrderBy(r => r.RoundNumber))
                        {
                            var roundData = new RoundData
                            {
                                Section = sectionCounter,
                                Table = round.TableNumber,
                                Round = round.RoundNumber,
                                NSPair = round.PairNS,
                                EWPair = round.PairEW,
                                LowBoard = round.LowBoardNumber,
                                HighBoard = round.HighBoardNumber
                            };
                            roundDataRecords.Add(roundData);
                        }
                    }
                }
            }

            connection.Execute(RoundData.InsertQuery(), roundDataRecords.Select(r => r.PersistableObject()));
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        try
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            var playerNames = new List<PlayerNames>();
            // Sorting is by session and then by the player number as text, so "10" comes before
            // "9".
            foreach (var playerDataDTO in playerData.OrderBy(data => data.SessionGuid).ThenBy(data => data.PlayerNumber))
            {
                // Player numbers that are not integers are skipped here and get no name row. They
                // still reach the seat stage below.
                if (!int.TryParse(playerDataDTO.PlayerNumber, out var playerIntNumber))
                    continue;
                var playerName = new PlayerNames
                {
                    ID = playerIntNumber,
                    strID = playerDataDTO.PlayerNumber,
                    Name = new[] { playerDataDTO.FirstName, playerDataDTO.LastName }.Concatenate(" ")
                };
                playerNames.Add(playerName);
            }
            var query = PlayerNames.Ast_InsertQuery();
            connection.Execute(query, playerNames.Select(pn => pn.Ast_PersistableObject()));
            stopWatch.Stop();
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        try
        {
            // Keyed by session and player number. Two player records with the same pair make
            // ToDictionary throw, which fails this stage and the whole creation.
            var playerNameDictionary = playerData.ToDictionary(pd => (pd.SessionGuid, pd.PlayerNumber));
            sectionNumber = 0;
            // Each group of section letters is resolved against the section numbers actually
            // stored in the database.
            var sectionMapping = GetSectionLettersToSectionNumberMapping(connection);
            // Seats are written grouped by section letters in key order, and within a section by
            // table and then direction.
            var participationGroups = participations.GroupBy(participation => participation.SectionLetters).OrderBy(g => g.Key);
            var players = new List<PlayerNumbers>();
            foreach (var participationGroup in participationGroups)
            {
                sectionNumber = sectionMapping.SafeGet(participationGroup.Key);
                foreach (var participation in participationGroup.OrderBy(el => el.TableNumber).ThenBy(el => el.Direction))
                {
                    var direction = ConvertToBwsDirection(participation.Direction);
                    var seatPlayerData = playerNameDictionary.SafeGet((participation.SessionGuid, participation.PlayerNumber));
                    if (seatPlayerData is null)
                    {
                        CompositeErrorLogger.Warn($"No playerdata was sent that corresponded to participation {participation.TableNumber}-{direction}-{participation.RoundNumber} with id {participation.SessionGuid}-{participation.PlayerNumber}");
                        // A seat without matching player data still gets a row. Its name is built
                        // from an empty PlayerDataDTO.
                        seatPlayerData = new();
                    }
                    var name = new[] { seatPlayerData.FirstName, seatPlayerData.LastName }.Concatenate(" ");

                    var player = new PlayerNumbers(sectionNumber, participation.TableNumber, direction, 0) { Name = name };
                    // A null player number is stored as an empty string.
                    player.SetNumber(participation.PlayerNumber ?? "");
                    players.Add(player);
                }
            }

            var ast_playerQuery = PlayerNumbers.Ast_InsertQuery();
            connection.Execute(ast_playerQuery, players.Select(pn => pn.Ast_PersistableObject()));
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        // Handrecords table
        try
        {
            sectionNumber = 0;
            // Hand records are numbered the same way as participations, by looking up the stored
            // section number for each distinct section letter.
            var sectionMapping = GetSectionLettersToSectionNumberMapping(connection);
            // Hand records are grouped and sorted the same way as participations, so each board is
            // tied to the section number stored for its letters.
            var handrecordGroups = handrecords.GroupBy(hr => hr.SectionLetters).OrderBy(g => g.Key);
            var bwsHandrecords = new List<Handrecord>();
            // The transfer object writes a ten as T (see HandrecordDTO.Validate); the file keeps it as 10.
            static string BwsSuit(string suit) => CardSymbols.PbnSymbols().Parse(suit)
                .Aggregate(CardFlags.None, (holding, card) => holding | card).ToSuitString(CardSymbols.BwsSymbols());
            foreach (var handrecordGroup in handrecordGroups)
            {
                sectionNumber = sectionMapping.SafeGet(handrecordGroup.Key);
                foreach (var handrecord in handrecordGroup.OrderBy(el => el.BoardNumber))
                {
                    var bwsHandrecord = new Handrecord
                    {
                        Section = sectionNumber,
                        Board = handrecord.BoardNumber,
                        NorthClubs = BwsSuit(handrecord.NorthClubs),
                        NorthDiamonds = BwsSuit(handrecord.NorthDiamonds),
                        NorthHearts = BwsSuit(handrecord.NorthHearts),
                        NorthSpades = BwsSuit(handrecord.NorthSpades),
                        EastClubs = BwsSuit(handrecord.EastClubs),
                        EastDiamonds = BwsSuit(handrecord.EastDiamonds),
                        EastHearts = BwsSuit(handrecord.EastHearts),
                        EastSpades = BwsSuit(handrecord.EastSpades),
                        SouthClubs = BwsSuit(handrecord.SouthClubs),
                        SouthDiamonds = BwsSuit(handrecord.SouthDiamonds),
                        SouthHearts = BwsSuit(handrecord.SouthHearts),
                        SouthSpades = BwsSuit(handrecord.SouthSpades),
                        WestClubs = BwsSuit(handrecord.WestClubs),
                        WestDiamonds = BwsSuit(handrecord.WestDiamonds),
                        WestHearts = BwsSuit(handrecord.WestHearts),
                        WestSpades = BwsSuit(handrecord.WestSpades)
                    };
                    bwsHandrecords.Add(bwsHandrecord);
                }
            }

            var ast_handrecordQuery = Handrecord.Ast_InsertQuery();
            connection.Execute(ast_handrecordQuery, bwsHandrecords.Select(hr => hr.Ast_PersistableObject()));
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        // Declared outside the try so the Bridgemate 3 stage can see which sections already
        // received a Bridgemate 2 row.
        var settings = new List<Settings>();
        sectionNumber = 0;
        try
        {
            // Bridgemate 2 settings are numbered by looking up the stored section number for their
            // section letters. The list is kept so the Bridgemate 3 pass can find a section that
            // already has a row.
            var sectionMapping = GetSectionLettersToSectionNumberMapping(connection);
            foreach (var bm2settings in bridgemate2Settings.OrderBy( s => s.SectionLetters))
            {
                sectionNumber = sectionMapping.SafeGet(bm2settings.SectionLetters);
                var setting = new Settings();
                setting.ApplyBridgemate2Settings(bm2settings, sectionNumber);
                settings.Add(setting);
            }

            // The Bridgemate 2 insert runs only when at least one settings row was built.
            if (settings.Any())
            {
                var bm2query = Settings.Ast_Bridgemate2InsertQuery();
                connection.Execute(bm2query, settings.Select(e => e.Ast_PersistableBridgemate2Object()));
            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }

        try
        {
            var settingsToUpdate = new List<Settings>();
            var settingsToInsert = new List<Settings>();

            var sectionMapping = GetSectionLettersToSectionNumberMapping(connection);
            foreach (var bm3settings in bridgemate3Settings.OrderBy(s => s.SectionLetters))
            {
                var sectionId = sectionMapping.SafeGet(bm3settings.SectionLetters);
                // A lookup result of zero is treated as a section that does not exist. The entry
                // is logged and skipped, and creation goes on.
                if (sectionId == 0)
                {
                    CompositeErrorLogger.Error("Bridgemate 3 settings passed for non existing section '" + bm3settings.SectionLetters + "'");
                    continue;
                }
                // SingleOrDefault throws when two Bridgemate 2 rows share a section. That fails
                // the stage and returns false.
                var setting = settings.SingleOrDefault(e => e.Section == sectionId);
                // Decides between updating and inserting. A section that already has a Bridgemate
                // 2 row only has its Bridgemate 3 columns updated. A section without one gets a
                // new row holding default Bridgemate 2 values plus the given Bridgemate 3 values.
                // For example, Bridgemate 2 settings for A and Bridgemate 3 settings for A and B
                // lead to an update for A and an insert for B.
                var customOnly = setting == null;
                setting ??= new Settings { Section = sectionId };
                setting.ApplyBridgemate3Settings(bm3settings, setting.Section!.Value);
                if (customOnly)
                {
                    setting.ApplyBridgemate2Settings(BellaLin.Bridgemate3.Infrastructure.Interfaces.Bridgemate2Settings.DefaultSettings(), setting.Section!.Value);
                    settingsToInsert.Add(setting);
                }
                else
                {
                    settingsToUpdate.Add(setting);
                }
            }

            if (settingsToInsert.Any())
            {
                // New rows are written with the query that fills every column, because their
                // Bridgemate 2 part has not been stored yet.
                var insertAllQuery = Settings.Ast_InsertAllQuery();
                connection.Execute(insertAllQuery, settingsToInsert.Select(e => e.Ast_PersistableFullObject()));
            }

            // Each update runs as its own statement, with a query built for that settings row's
            // section.
            foreach (var settingToUpdate in settingsToUpdate)
            {
                var updateQuery = Settings.Ast_Bridgemate3UpdateQuery(settingToUpdate.Section!.Value);
                connection.Execute(updateQuery, settingToUpdate.Ast_PersistableBridgemate3Object());
            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }
        Stopwatch.Stop();
        PerformanceLogger.Debug($"{nameof(CreateEvent)}: {Stopwatch.ElapsedMilliseconds}ms.");
        return true;
    }
}
