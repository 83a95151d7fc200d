/*
 * Saves and restores a mock event queue per event as JSON, and lets a later run resume dispatch
 * where it stopped. Save and Append turn runtime queue items into flat DTOs through ToDto,
 * dropping any item type it does not handle. HandrecordCodec turns each deal into a 52-digit
 * string. TryLoad reverses this through FromDto and RebuildContract. A separate cursor file holds
 * an integer dispatch position: Save resets it to 0, Append leaves it alone, and SaveCursor writes
 * it. Read and parse failures are swallowed and reported as "nothing saved".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

namespace BellaLin.BCS.UI.Mocking
{
    /// <summary>
    /// Persists the in-memory mock event queue between app runs. The queue is flattened
    /// into <see cref="MockQueueItemDto"/>, with <see cref="HandrecordCodec"/> encoding
    /// the deals, because the runtime queue items carry rich domain objects we have no
    /// reason to serialise directly.
    ///
    /// Events live in a per-event JSON file (<c>MockEvents\{eventGuid}.json</c> in the
    /// app's local data folder). A small companion <c>{eventGuid}.cursor</c> file tracks
    /// the dispatch position in the mock queue.
    /// </summary>
    public static class MockEventStateStore
    {
        /// <summary>
        /// One options instance is shared by every serialize and deserialize call, so writing and
        /// reading use the same settings.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new()
        {
            WriteIndented = false,
        };

        /// <summary>
        /// Recomputed on each access. The writers create the folder before writing; the readers
        /// only check whether a file exists.
        /// </summary>
        private static string Folder => Path.Combine(App.LocalAppDataFolder, "MockEvents");

        /// <summary>
        /// The event guid is used as the file name unchanged, so an event "abc" maps to
        /// MockEvents\abc.json and MockEvents\abc.cursor.
        /// </summary>
        private static string QueueFile(string eventGuid) => Path.Combine(Folder, eventGuid + ".json");
        private static string CursorFile(string eventGuid) => Path.Combine(Folder, eventGuid + ".cursor");

        /// <summary>
        /// Only the queue file counts. A missing cursor file still counts as saved, and TryLoad
        /// then uses cursor 0.
        /// </summary>
        public static bool Exists(string eventGuid) => File.Exists(QueueFile(eventGuid));

        /// <summary>
        /// Replaces any previously saved mock queue for this event and
        /// resets the dispatch cursor to the start.
        /// </summary>
        public static void Save(string eventGuid, MockFillOptions options, IEnumerable<EventQueueItem> queue)
        {
            Directory.CreateDirectory(Folder);
            // Items for which ToDto returns null are filtered out, so the saved queue can be
            // shorter than the input sequence.
            var state = new MockEventState
            {
                IncludePlayers = options.Players,
                IncludeHandRecords = options.HandRecords,
                IncludeBoardResults = options.BoardResults,
                Queue = queue.Select(ToDto).Where(dto => dto != null).ToList(),
            };
            // WriteAllText overwrites the whole file, so nothing from an earlier save survives.
            File.WriteAllText(QueueFile(eventGuid), JsonSerializer.Serialize(state, JsonOptions));
            // The reset goes through SaveCursor, so a failed cursor write is swallowed even though
            // the queue file has already been replaced.
            SaveCursor(eventGuid, 0);
        }

        /// <summary>
        /// Appends freshly generated mock items to the event's persisted queue — creating
        /// the file if it doesn't exist yet. The dispatch cursor is deliberately left
        /// untouched here.
        /// </summary>
        public static void Append(string eventGuid, MockFillOptions options, IEnumerable<EventQueueItem> queue)
        {
            // Conversion happens before any file access, so an empty batch, or one with only
            // unhandled item types, returns without touching disk.
            var items = queue.Select(ToDto).Where(dto => dto != null).ToList();
            if (items.Count == 0) return;

            Directory.CreateDirectory(Folder);
            MockEventState state = null;
            if (Exists(eventGuid))
            {
                // A file that cannot be read or parsed yields null. It is then replaced by a fresh
                // state below, so its earlier items are not carried over.
                try { state = JsonSerializer.Deserialize<MockEventState>(File.ReadAllText(QueueFile(eventGuid)), JsonOptions); }
                catch { state = null; }
            }

            // The options are used only when no readable state exists. An existing file keeps the
            // flags it was first saved with.
            state ??= new MockEventState
            {
                IncludePlayers = options.Players,
                IncludeHandRecords = options.HandRecords,
                IncludeBoardResults = options.BoardResults,
            };

            // New items go after the existing ones, so a stored cursor still points at the same
            // items it pointed at before.
            state.Queue.AddRange(items);
            File.WriteAllText(QueueFile(eventGuid), JsonSerializer.Serialize(state, JsonOptions));
        }

        /// <summary>
        /// The cursor is stored as plain decimal text; for example, 5 is written as "5".
        /// </summary>
        public static void SaveCursor(string eventGuid, int cursor)
        {
            // A failed cursor write is not surfaced; any IO error is swallowed.
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(CursorFile(eventGuid), cursor.ToString());
            }
            catch { /* ignore */ }
        }

        /// <summary>Loads the saved mock queue and dispatch cursor, if any. Returns false when nothing is saved.</summary>
        public static bool TryLoad(string eventGuid, out List<EventQueueItem> queue, out int cursor)
        {
            // The out values are assigned first, so every false return hands back an empty list
            // and cursor 0.
            queue = new List<EventQueueItem>();
            cursor = 0;
            if (!Exists(eventGuid)) return false;

            try
            {
                var state = JsonSerializer.Deserialize<MockEventState>(File.ReadAllText(QueueFile(eventGuid)), JsonOptions);
                // A file whose JSON content is the literal null deserializes to null.
                if (state == null) return false;

                // DTOs with a Kind that FromDto does not recognise become null and are dropped.
                queue = state.Queue.Select(FromDto).Where(item => item != null).ToList();

                // A missing or unreadable cursor file gives an empty string. TryParse then fails
                // and the cursor stays 0.
                var cursorText = SafeRead(CursorFile(eventGuid));
                if (int.TryParse(cursorText, out int parsedCursor)) cursor = parsedCursor;

                // A file holding an empty queue reports false, the same as having no file at all.
                return queue.Count > 0;
            }
            catch
            {
                // A corrupt state file shouldn't take down the app — treat as "no saved mock".
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string instead of throwing, both when the file is missing and when it
        /// cannot be read.
        /// </summary>
        private static string SafeRead(string path)
        {
            try { return File.Exists(path) ? File.ReadAllText(path) : string.Empty; }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Only the four types below are mapped, and each keeps only the fields that FromDto reads
        /// back.
        /// </summary>
        private static MockQueueItemDto ToDto(EventQueueItem item)
        {
            switch (item)
            {
                case SetPlayerDataEventQueueItem player:
                    return new MockQueueItemDto
                    {
                        Kind = MockItemKind.SetPlayerData,
                        SessionGuid = player.SessionGuid,
                        SectionLetters = player.SectionLetters,
                        TableNumber = player.TableNumber,
                        RoundNumber = player.RoundNumber,
                        Position = (int)player.Position,
                        PlayerNumber = player.PlayerNumber,
                        FirstName = player.FirstName,
                        LastName = player.LastName,
                    };

                // A null ScoringGroupId is stored as 0, so it comes back as 0 rather than null.
                case SetHandRecordBoardEventQueueItem hand:
                    return new MockQueueItemDto
                    {
                        Kind = MockItemKind.SetHandRecord,
                        SessionGuid = hand.SessionGuid,
                        ScoringGroupId = hand.ScoringGroupId ?? 0,
                        BoardNumber = hand.BoardNumber,
                        Hand = HandrecordCodec.Encode(hand.HandRecord),
                    };

                // Null pair numbers are stored as -1, and FromDto turns negative values back into
                // null.
                case SaveBoardResultEventQueueItem result:
                    var dto = new MockQueueItemDto
                    {
                        Kind = MockItemKind.SaveBoardResult,
                        SessionGuid = result.SessionGuid,
                        SectionLetters = result.SectionLetters,
                        TableNumber = result.TableNumber,
                        RoundNumber = result.RoundNumber,
                        BoardNumber = result.BoardNumber,
                        PairNS = result.PairNS ?? -1,
                        PairEW = result.PairEW ?? -1,
                    };
                    FlattenContract(result.Contract, dto);
                    return dto;

                case DeleteBoardResultEventQueueItem delete:
                    return new MockQueueItemDto
                    {
                        Kind = MockItemKind.DeleteBoardResult,
                        SessionGuid = delete.SessionGuid,
                        SectionLetters = delete.SectionLetters,
                        TableNumber = delete.TableNumber,
                        RoundNumber = delete.RoundNumber,
                        BoardNumber = delete.BoardNumber,
                    };

                default:
                    return null;
            }
        }

        /// <summary>
        /// Constructor arguments that are not stored are filled with fixed values: -1,
        /// B3I_Source.Synthetic, B3I_Direction.NorthSouth and, for players,
        /// B3I_Moment.StartOfRound. A round trip therefore does not restore the originals of these
        /// fields.
        /// </summary>
        private static EventQueueItem FromDto(MockQueueItemDto dto)
        {
            switch (dto.Kind)
            {
                // Position is cast back to B3I_Direction, the inverse of the int cast in ToDto.
                case MockItemKind.SetPlayerData:
                    return new SetPlayerDataEventQueueItem(
                        dto.SessionGuid,
                        -1,
                        B3I_Source.Synthetic,
                        dto.SectionLetters,
                        dto.TableNumber,
                        B3I_Direction.NorthSouth,
                        dto.RoundNumber,
                        B3I_Moment.StartOfRound,
                        dto.PlayerNumber,
                        (B3I_Direction)dto.Position,
                        dto.FirstName,
                        dto.LastName);

                case MockItemKind.SetHandRecord:
                    return new SetHandRecordBoardEventQueueItem(
                        dto.SessionGuid,
                        -1,
                        B3I_Source.Synthetic,
                        dto.ScoringGroupId,
                        dto.BoardNumber,
                        HandrecordCodec.Decode(dto.Hand));

                // A stored PairNS of 3 comes back as 3; a stored -1 comes back as null.
                case MockItemKind.SaveBoardResult:
                    return new SaveBoardResultEventQueueItem(
                        dto.SessionGuid,
                        -1,
                        B3I_Source.Synthetic,
                        dto.SectionLetters,
                        dto.TableNumber,
                        B3I_Direction.NorthSouth,
                        dto.RoundNumber,
                        dto.BoardNumber,
                        RebuildContract(dto),
                        false,
                        false,
                        dto.PairNS >= 0 ? dto.PairNS : null,
                        dto.PairEW >= 0 ? dto.PairEW : null);

                case MockItemKind.DeleteBoardResult:
                    return new DeleteBoardResultEventQueueItem(
                        dto.SessionGuid,
                        -1,
                        B3I_Source.Synthetic,
                        dto.SectionLetters,
                        dto.TableNumber,
                        B3I_Direction.NorthSouth,
                        dto.RoundNumber,
                        dto.BoardNumber);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Each contract field is stored as the integer value of its enum. A missing opponent
        /// artificial level is stored as -1.
        /// </summary>
        private static void FlattenContract(BridgeContract contract, MockQueueItemDto dto)
        {
            dto.Level = (int)contract.Level;
            dto.Denomination = (int)contract.Denomination;
            dto.Stake = (int)contract.Stake;
            dto.TricksMade = (int)contract.TricksMade;
            dto.Declarer = (int)contract.Declarer;
            dto.DeclaringSide = (int)contract.DeclaringSide;
            dto.Artificial = (int)contract.ArtificialResultLevel;
            dto.OpponentArtificial = contract.OpponentArtificialResultLevel.HasValue
                ? (int)contract.OpponentArtificialResultLevel.Value
                : -1;
        }

        /// <summary>
        /// Level picks how the contract is rebuilt: cancelled and artificially scored boards go
        /// through their factories, and every other level goes through the constructor. The
        /// constructor's last three arguments are fixed, because they are not stored.
        /// </summary>
        private static BridgeContract RebuildContract(MockQueueItemDto dto)
        {
            var level = (ContractLevel)dto.Level;
            if (level == ContractLevel.CancelledBoard)
                return BridgeContract.CancelledBoard();
            // An OpponentArtificial of -1 becomes null; any value of 0 or more is cast back to its
            // enum.
            if (level == ContractLevel.ArtificialScore)
                return BridgeContract.ArtificiallyScoredBoard(
                    (ArtificialScoreType)dto.Artificial,
                    (PairDirection)dto.DeclaringSide,
                    dto.OpponentArtificial >= 0 ? (ArtificialScoreType?)dto.OpponentArtificial : null);

            return new BridgeContract(
                level,
                (Denomination)dto.Denomination,
                (ContractStake)dto.Stake,
                (ContractTricksMade)dto.TricksMade,
                (PairDirection)dto.DeclaringSide,
                (PlayerDirection)dto.Declarer,
                false,
                Suit.NoSuit,
                CardFlags.NoCard);
        }
    }

    /// <summary>
    /// 52-card deal codec: 52 characters, each '0'..'3' indexing the player
    /// owning that card (grouped by rank from deuce to ace, and within each rank
    /// by suit from clubs to spades).
    /// </summary>
    internal static class HandrecordCodec
    {
        /// <summary>
        /// The order of these arrays fixes the encoding. A card's position is rank index × 4 + suit
        /// index; for example, the queen of hearts is 10 × 4 + 2 = 42. Reordering them would make
        /// existing files decode to different deals.
        /// </summary>
        private static readonly CardFlags[] Cards =
        [
            CardFlags.Deuce, CardFlags.Three, CardFlags.Four, CardFlags.Five, CardFlags.Six, CardFlags.Seven, CardFlags.Eight,
            CardFlags.Nine, CardFlags.Ten, CardFlags.Jack, CardFlags.Queen, CardFlags.King, CardFlags.Ace
        ];

        private static readonly Suit[] Suits = [Suit.Club, Suit.Diamond, Suit.Heart, Suit.Spade];

        /// <summary>
        /// A digit's value is an index into this array: '0' is Declarer, '1' LeftHandDefender, '2'
        /// Dummy and '3' RightHandDefender.
        /// </summary>
        private static readonly PlayerDirection[] Players =
        [
            PlayerDirection.Declarer, PlayerDirection.LeftHandDefender, PlayerDirection.Dummy, PlayerDirection.RightHandDefender
        ];

        /// <summary>
        /// For each rank and suit, the players are searched in array order and the first one
        /// holding the card wins. A card that no player holds keeps owner 0 and is written as '0'.
        /// The result is always 52 characters.
        /// </summary>
        public static string Encode(BridgeHandrecord handrecord)
        {
            var sb = new StringBuilder(52);
            foreach (var card in Cards)
            {
                foreach (var suit in Suits)
                {
                    var owner = 0;
                    for (var i = 0; i < Players.Length; i++)
                    {
                        // A null suit holding is treated as holding no cards.
                        var holding = handrecord.GetSuit(Players[i], suit) ?? CardFlags.NoCard;
                        if ((holding & card) == card)
                        {
                            owner = i;
                            break;
                        }
                    }
                    sb.Append((char)('0' + owner));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Starts every player and suit at NoCard, so a player who is given no cards of a suit
        /// still gets an explicit empty holding.
        /// </summary>
        public static BridgeHandrecord Decode(string deal)
        {
            var holdings = new Dictionary<(PlayerDirection player, Suit suit), CardFlags>();
            foreach (var player in Players)
                foreach (var suit in Suits)
                    holdings[(player, suit)] = CardFlags.NoCard;

            var index = 0;
            foreach (var card in Cards)
            {
                foreach (var suit in Suits)
                {
                    // Positions past the end of the string, and characters other than '0' to '3',
                    // go to index 0. An empty string therefore gives all 52 cards to Declarer.
                    var owner = index < deal.Length ? deal[index] - '0' : 0;
                    if (owner < 0 || owner > 3) owner = 0;
                    var player = Players[owner];
                    holdings[(player, suit)] |= card;
                    index++;
                }
            }

            // All 16 player and suit holdings are written, including the empty ones.
            var handrecord = new BridgeHandrecord();
            foreach (var holding in holdings)
            {
                handrecord.SetSuit(holding.Key.player, holding.Key.suit, holding.Value);
            }
            return handrecord;
        }
    }
}
