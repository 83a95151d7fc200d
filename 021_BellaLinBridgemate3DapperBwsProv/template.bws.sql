-- The empty .bws scoring file (template.bws) as SQLite schema, for the Access stand-in in stubs/OleDb.
-- Make it with: sqlite3 template.bws < template.bws.sql
-- It holds every column, table and index BwsDatabaseUpdater adds to an older file, and no rows: CreateEvent and
-- SaveFullSessions write into a fresh copy of it.
CREATE TABLE [Clients] ([ID] integer PRIMARY KEY AUTOINCREMENT, [Computer] text, [ShutDownBPCNow] integer NOT NULL);
CREATE TABLE [PlayerNames] ([ID] integer, [Name] text, [strID] text);
CREATE TABLE [Session] ([ID] integer PRIMARY KEY, [Name] text, [Date] datetime, [Time] datetime, [GUID] text, [Status] integer, [ShowInApp] bit, [PairsMoveAcrossField] bit, [EWReturnHome] bit);
CREATE TABLE [Section] ([ID] integer PRIMARY KEY, [Letter] text, [Tables] integer, [MissingPair] integer, [EWMoveBeforePlay] smallint, [Session] integer, [ScoringType] integer, [Winners] integer,
  [OnlineEventGUID] text, [OnlineEventRoundDuration] smallint Not Null Default 0);
CREATE TABLE [Tables] ([Section] integer, [Table] integer, [ComputerID] integer Default 0, [Status] integer Default 0, [LogOnOff] integer Default 0,
  [CurrentRound] integer Default 0, [CurrentBoard] integer Default 0, [UpdateFromRound] integer Default 0, [Group] integer, [OfflineMode] bit Not Null DEFAULT 0);
CREATE TABLE [RoundData] ([Section] integer, [Table] integer, [Round] integer, [NSPair] integer, [EWPair] integer, [LowBoard] integer, [HighBoard] integer, [CustomBoards] text);
CREATE TABLE [ReceivedData] ([ID] integer PRIMARY KEY AUTOINCREMENT, [Section] integer, [Table] integer, [Round] integer, [Board] integer, [PairNS] integer, [PairEW] integer,
  [Declarer] integer, [NS/EW] text, [Contract] text, [Result] text, [LeadCard] text, [Remarks] text, [DateLog] datetime, [TimeLog] datetime,
  [Processed] bit DEFAULT 0, [Processed1] bit DEFAULT 0, [Processed2] bit DEFAULT 0, [Processed3] bit DEFAULT 0, [Processed4] bit DEFAULT 0, [Erased] bit DEFAULT 0, [ExternalUpdate] bit, [SuspiciousContract] smallint);
CREATE TABLE [PlayerNumbers] ([Section] integer, [Table] integer, [Direction] text, [Number] text, [Name] text, [Round] integer, [Updated] bit DEFAULT 0, [Processed] bit DEFAULT 0, [TimeLog] datetime);
CREATE TABLE [HandRecord] ([Section] integer, [Board] integer,
  [NorthSpades] text, [NorthHearts] text, [NorthDiamonds] text, [NorthClubs] text, [EastSpades] text, [EastHearts] text, [EastDiamonds] text, [EastClubs] text,
  [SouthSpades] text, [SouthHearts] text, [SouthDiamonds] text, [SouthClubs] text, [WestSpades] text, [WestHearts] text, [WestDiamonds] text, [WestClubs] text);
CREATE TABLE [Settings] ([Section] integer, [AutopoweroffTime] integer, [AutoShutDownBPC] bit, [BM2AutoBoardNumber] bit, [BM2AutoShowScoreRecap] bit, [BM2ConfirmNP] bit,
  [BM2EnterHandRecord] bit, [BM2EnterHandRecordWhen] integer, [BM2FirstBoardManually] bit, [BM2GameSummary] bit, [BM2NameSource] integer, [BM2NextSeatings] bit,
  [BM2NumberEntryEachRound] bit, [BM2NumberEntryPreloadValues] bit, [BM2PairNumberEntry] integer, [BM2PINcode] text, [BM2Ranking] integer, [BM2RecordBidding] bit,
  [BM2RecordPlay] bit, [BM2RemainingBoards] bit, [BM2ResetFunctionKey] bit, [BM2ResultsOverview] integer, [BM2ScoreCorrection] bit, [BM2ScoreRecap] bit, [BM2ShowHands] bit,
  [BM2ShowPlayerNames] integer, [BM2SummaryPoints] integer, [BM2TDCall] bit, [BM2TextBasedNumber] bit, [BM2ValidateLeadCard] bit, [BM2ViewHandRecord] bit,
  [BoardOrderVerification] bit, [EnterResultsMethod] integer, [HandRecordValidation] bit, [LeadCard] bit, [MaximumResults] integer, [MemberNumbers] bit,
  [MemberNumbersNoBlankEntry] bit, [RepeatResults] bit, [ScorePoints] integer, [ShowContract] integer, [ShowOwnResult] bit, [ShowPairNumbers] bit, [ShowPercentage] bit,
  [ShowResults] bit, [VerificationTime] integer, [BM3ScreenBrightness] integer Default 6, [BM3ScreenDimMode] integer Default 2, [BM3ScreenOffMode] integer Default 0,
  [BM3SleepMode] integer Default 2, [BM3AudioVolume] integer Default 4, [BM3ResultMethod] integer Default 0, [BM3LeadCardEntry] integer Default 1, [BM3BoardResultReentry] bit Default True,
  [BM3PINcode] text Default '0000', [BM3ConfirmNP] bit Default True, [BM3TDCall] bit Default True, [BM3PlayerNumberEntry] integer Default 1, [BM3PlayerNumberEntryDuringPlay] bit Default True,
  [BM3PlayerView] integer Default 0, [BM3StartingPositions] integer Default 0, [BM3Ranking] integer Default 1, [BM3NextSeatings] bit Default True, [BM3ViewResults] integer Default 2,
  [BM3ScoreColumn] integer Default 0, [BM3ViewPercentages] bit Default True, [BM3ScoreRecap] integer Default 2, [BM3Language] integer Default 0, [BM3EnterHandrecord] integer Default 0,
  [BM3ViewHandrecord] bit Default False, [BM3ConnectionMode] integer Default 0, [BM3PlayerNumberEntryMandatory] bit Default False, [BM3SessionSummary] bit Default True);
CREATE TABLE [HandEvaluation] ([Section] integer, [Board] integer, [NorthSpades] integer, [NorthHearts] integer, [NorthDiamonds] integer, [NorthClubs] integer, [NorthNoTrump] integer,
  [EastSpades] smallint, [EastHearts] integer, [EastDiamonds] integer, [EastClubs] integer, [EastNoTrump] integer, [SouthSpades] smallint, [SouthHearts] integer, [SouthDiamonds] integer,
  [SouthClubs] integer, [SouthNoTrump] integer, [WestSpades] smallint, [WestHearts] integer, [WestDiamonds] integer, [WestClubs] integer, [WestNoTrump] integer,
  [NorthHCP] integer, [EastHCP] integer, [SouthHCP] integer, [WestHCP] integer, [OptimumTricks] integer);
CREATE INDEX PlayerNameId On PlayerNames (ID);
CREATE INDEX ReceivedDataIndex On ReceivedData ([Section],[Table],Round);
-- Database properties for the DAO stand-in (stubs/Dao): ServerStatus holds the results checksum.
CREATE TABLE MSysDaoProperties (Name TEXT PRIMARY KEY, Value);
INSERT INTO MSysDaoProperties (Name, Value) VALUES ('ServerStatus', NULL);
