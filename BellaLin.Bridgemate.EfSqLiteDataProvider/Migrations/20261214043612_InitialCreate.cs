using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BellaLin.Bridgemate.EfSqLiteDataProvider.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "BoardResults",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ScoringGroupId = table.Column<int>(type: "INTEGER", nullable: false),
                    TickId = table.Column<long>(type: "INTEGER", nullable: false),
                    ResultId = table.Column<long>(type: "INTEGER", nullable: false),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    TableNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    RoundNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    BoardNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    ScoringSide = table.Column<int>(type: "INTEGER", nullable: false),
                    Source = table.Column<int>(type: "INTEGER", nullable: false),
                    PairSwitch = table.Column<bool>(type: "INTEGER", nullable: false),
                    Complete = table.Column<int>(type: "INTEGER", nullable: false),
                    PairPlayer = table.Column<int>(type: "INTEGER", nullable: false),
                    Opponent = table.Column<int>(type: "INTEGER", nullable: false),
                    TimeStamp = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsDeleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsBackupScore = table.Column<bool>(type: "INTEGER", nullable: false),
                    Level = table.Column<int>(type: "INTEGER", nullable: false),
                    OpponentArtificialResult = table.Column<int>(type: "INTEGER", nullable: true),
                    Denomination = table.Column<int>(type: "INTEGER", nullable: false),
                    Stake = table.Column<int>(type: "INTEGER", nullable: false),
                    Tricks = table.Column<int>(type: "INTEGER", nullable: false),
                    DeclarerDirection = table.Column<int>(type: "INTEGER", nullable: false),
                    LeadCardSuit = table.Column<int>(type: "INTEGER", nullable: false),
                    LeadCardRank = table.Column<int>(type: "INTEGER", nullable: false),
                    SuspicionLevel = table.Column<int>(type: "INTEGER", nullable: false),
                    IsUpdated = table.Column<bool>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BoardResults", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "HandRecords",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ScoringGroupId = table.Column<int>(type: "INTEGER", nullable: false),
                    BoardNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    Source = table.Column<int>(type: "INTEGER", nullable: false),
                    NorthSpades = table.Column<string>(type: "TEXT", nullable: false),
                    NorthHearts = table.Column<string>(type: "TEXT", nullable: false),
                    NorthDiamonds = table.Column<string>(type: "TEXT", nullable: false),
                    NorthClubs = table.Column<string>(type: "TEXT", nullable: false),
                    EastSpades = table.Column<string>(type: "TEXT", nullable: false),
                    EastHearts = table.Column<string>(type: "TEXT", nullable: false),
                    EastDiamonds = table.Column<string>(type: "TEXT", nullable: false),
                    EastClubs = table.Column<string>(type: "TEXT", nullable: false),
                    SouthSpades = table.Column<string>(type: "TEXT", nullable: false),
                    SouthHearts = table.Column<string>(type: "TEXT", nullable: false),
                    SouthDiamonds = table.Column<string>(type: "TEXT", nullable: false),
                    SouthClubs = table.Column<string>(type: "TEXT", nullable: false),
                    WestSpades = table.Column<string>(type: "TEXT", nullable: false),
                    WestHearts = table.Column<string>(type: "TEXT", nullable: false),
                    WestDiamonds = table.Column<string>(type: "TEXT", nullable: false),
                    WestClubs = table.Column<string>(type: "TEXT", nullable: false),
                    OptimalTricks = table.Column<byte[]>(type: "BLOB", nullable: false),
                    IsUpdated = table.Column<bool>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HandRecords", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Participations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    TableNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    RoundNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    Moment = table.Column<int>(type: "INTEGER", nullable: false),
                    Position = table.Column<int>(type: "INTEGER", nullable: false),
                    PlayerNumber = table.Column<string>(type: "TEXT", nullable: false),
                    FirstName = table.Column<string>(type: "TEXT", nullable: false),
                    LastName = table.Column<string>(type: "TEXT", nullable: false),
                    CountryCode = table.Column<string>(type: "TEXT", nullable: false),
                    Source = table.Column<int>(type: "INTEGER", nullable: false),
                    PlayerInPairDirection = table.Column<int>(type: "INTEGER", nullable: false),
                    IsCombiTableParticipation = table.Column<bool>(type: "INTEGER", nullable: true),
                    IsUpdated = table.Column<bool>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Participations", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Players",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SessionGuid = table.Column<string>(type: "TEXT", nullable: true),
                    PlayerNumber = table.Column<string>(type: "TEXT", nullable: false),
                    FirstName = table.Column<string>(type: "TEXT", nullable: false),
                    LastName = table.Column<string>(type: "TEXT", nullable: false),
                    CountryCode = table.Column<string>(type: "TEXT", nullable: false),
                    Source = table.Column<int>(type: "INTEGER", nullable: false),
                    IsUpdated = table.Column<bool>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Players", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Rounds",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    TableNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    RoundNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    BoardNumbers = table.Column<string>(type: "TEXT", nullable: false),
                    HasMovement = table.Column<bool>(type: "INTEGER", nullable: false),
                    Moment = table.Column<int>(type: "INTEGER", nullable: false),
                    PairNorthSouth = table.Column<int>(type: "INTEGER", nullable: false),
                    PairEastWest = table.Column<int>(type: "INTEGER", nullable: false),
                    North = table.Column<int>(type: "INTEGER", nullable: true),
                    East = table.Column<int>(type: "INTEGER", nullable: true),
                    South = table.Column<int>(type: "INTEGER", nullable: true),
                    West = table.Column<int>(type: "INTEGER", nullable: true),
                    TeamNS = table.Column<int>(type: "INTEGER", nullable: false),
                    TeamEW = table.Column<int>(type: "INTEGER", nullable: false),
                    TeamOpponentSection = table.Column<string>(type: "TEXT", nullable: true),
                    TeamOpponentTable = table.Column<int>(type: "INTEGER", nullable: true),
                    TeamOpponentRound = table.Column<int>(type: "INTEGER", nullable: true),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Rounds", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ScoringGroups",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ScoringGroupId = table.Column<int>(type: "INTEGER", nullable: false),
                    ScoringMethod = table.Column<int>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ScoringGroups", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Sections",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SessionGuid = table.Column<string>(type: "TEXT", nullable: false),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    SectionName = table.Column<string>(type: "TEXT", nullable: false),
                    ScoringGroupId = table.Column<int>(type: "INTEGER", nullable: false),
                    MovingGroupId = table.Column<int>(type: "INTEGER", nullable: false),
                    Winners = table.Column<int>(type: "INTEGER", nullable: false),
                    GameType = table.Column<int>(type: "INTEGER", nullable: false),
                    IntendedScoringType = table.Column<int>(type: "INTEGER", nullable: false),
                    IsCombiSection = table.Column<bool>(type: "INTEGER", nullable: false),
                    UsesCombiSection = table.Column<string>(type: "TEXT", nullable: false),
                    HideCombiForBridgemate3 = table.Column<bool>(type: "INTEGER", nullable: false),
                    CombinedSectionDirection = table.Column<int>(type: "INTEGER", nullable: false),
                    OnlineEventGuid = table.Column<string>(type: "TEXT", nullable: false),
                    OnlineEventRoundDuration = table.Column<int>(type: "INTEGER", nullable: false),
                    MissingPair = table.Column<int>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sections", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Sessions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SessionGuid = table.Column<string>(type: "TEXT", nullable: false),
                    SessionId = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    EventDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ShowInApp = table.Column<bool>(type: "INTEGER", nullable: false),
                    EventName = table.Column<string>(type: "TEXT", nullable: false),
                    EventRound = table.Column<int>(type: "INTEGER", nullable: false),
                    ClubName = table.Column<string>(type: "TEXT", nullable: false),
                    BrowserySessionName = table.Column<string>(type: "TEXT", nullable: false),
                    LastOpened = table.Column<DateTime>(type: "TEXT", nullable: false),
                    MarkedForCloudUpload = table.Column<bool>(type: "INTEGER", nullable: false),
                    CloseRequested = table.Column<bool>(type: "INTEGER", nullable: false),
                    AutoShutDownBPC = table.Column<bool>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Sessions", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Kind = table.Column<int>(type: "INTEGER", nullable: false),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Settings", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Tables",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    TableNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    GroupNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    KeepBridgematesAlive = table.Column<bool>(type: "INTEGER", nullable: false),
                    HasClientUpdate = table.Column<bool>(type: "INTEGER", nullable: false),
                    HasServerUpdate = table.Column<bool>(type: "INTEGER", nullable: false),
                    HasNamesChangesOnly = table.Column<bool>(type: "INTEGER", nullable: false),
                    DeletionRequested = table.Column<bool>(type: "INTEGER", nullable: false),
                    SettingsUpdateRequested = table.Column<bool>(type: "INTEGER", nullable: false),
                    ResetRequested = table.Column<bool>(type: "INTEGER", nullable: false),
                    KeepAliveUpdateRequested = table.Column<bool>(type: "INTEGER", nullable: false),
                    HandrecordRequested = table.Column<bool>(type: "INTEGER", nullable: false),
                    UpdateFromRound = table.Column<int>(type: "INTEGER", nullable: false),
                    DeleteMovementFromRound = table.Column<int>(type: "INTEGER", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tables", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TDCalls",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SectionLetters = table.Column<string>(type: "TEXT", nullable: false),
                    TableNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    RoundNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    Direction = table.Column<int>(type: "INTEGER", nullable: false),
                    TimeStamp = table.Column<DateTime>(type: "TEXT", nullable: false),
                    EventGuid = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TDCalls", x => x.Id);
                });

            migrationBuilder.CreateIndex(
                name: "IX_BoardResults_EventGuid_SectionLetters_BoardNumber",
                table: "BoardResults",
                columns: new[] { "EventGuid", "SectionLetters", "BoardNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_HandRecords_EventGuid_ScoringGroupId_BoardNumber",
                table: "HandRecords",
                columns: new[] { "EventGuid", "ScoringGroupId", "BoardNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_Participations_EventGuid_SectionLetters_TableNumber_RoundNumber",
                table: "Participations",
                columns: new[] { "EventGuid", "SectionLetters", "TableNumber", "RoundNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_Players_EventGuid_PlayerNumber",
                table: "Players",
                columns: new[] { "EventGuid", "PlayerNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_Rounds_EventGuid_SectionLetters_TableNumber_RoundNumber",
                table: "Rounds",
                columns: new[] { "EventGuid", "SectionLetters", "TableNumber", "RoundNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_ScoringGroups_EventGuid_ScoringGroupId",
                table: "ScoringGroups",
                columns: new[] { "EventGuid", "ScoringGroupId" });

            migrationBuilder.CreateIndex(
                name: "IX_Sections_EventGuid_SectionLetters",
                table: "Sections",
                columns: new[] { "EventGuid", "SectionLetters" });

            migrationBuilder.CreateIndex(
                name: "IX_Sessions_EventGuid_SessionGuid",
                table: "Sessions",
                columns: new[] { "EventGuid", "SessionGuid" });

            migrationBuilder.CreateIndex(
                name: "IX_Settings_EventGuid_Kind_SectionLetters",
                table: "Settings",
                columns: new[] { "EventGuid", "Kind", "SectionLetters" });

            migrationBuilder.CreateIndex(
                name: "IX_Tables_EventGuid_SectionLetters_TableNumber",
                table: "Tables",
                columns: new[] { "EventGuid", "SectionLetters", "TableNumber" });

            migrationBuilder.CreateIndex(
                name: "IX_TDCalls_EventGuid",
                table: "TDCalls",
                column: "EventGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "BoardResults");

            migrationBuilder.DropTable(
                name: "HandRecords");

            migrationBuilder.DropTable(
                name: "Participations");

            migrationBuilder.DropTable(
                name: "Players");

            migrationBuilder.DropTable(
                name: "Rounds");

            migrationBuilder.DropTable(
                name: "ScoringGroups");

            migrationBuilder.DropTable(
                name: "Sections");

            migrationBuilder.DropTable(
                name: "Sessions");

            migrationBuilder.DropTable(
                name: "Settings");

            migrationBuilder.DropTable(
                name: "Tables");

            migrationBuilder.DropTable(
                name: "TDCalls");
        }
    }
}
