-- The empty .bws scoring file (template.bws) as SQLite schema, for the Access stand-in in stubs/OleDb.
-- Make it with: sqlite3 template.bws < template.bws.sql   (BwsDatabaseUpdater adds the newer columns and tables).
CREATE TABLE [Clients] ([ID] integer PRIMARY KEY AUTOINCREMENT, [Computer] text, [ShutDownBPCNow] integer NOT NULL);
CREATE TABLE [PlayerNames] ([ID] integer, [Name] text, [strID] text);
CREATE TABLE [Session] ([ID] integer PRIMARY KEY, [Name] text, [Date] datetime, [Time] datetime, [GUID] text, [Status] integer, [ShowInApp] bit, [PairsMoveAcrossField] bit, [EWReturnHome] bit);
CREATE TABLE [Section] ([ID] integer PRIMARY KEY, [Letter] text, [Tables] integer, [MissingPair] integer, [EWMoveBeforePlay] smallint, [Session] integer, [ScoringType] integer, [Winners] integer);
CREATE TABLE [Tables] ([Section] integer, [Table] integer, [ComputerID] integer, [Status] integer, [LogOnOff] integer, [CurrentRound] integer, [CurrentBoard] integer, [UpdateFromRound] integer, [Group] integer);
CREATE TABLE [RoundData] ([Section] integer, [Table] integer, [Round] integer, [NSPair] integer, [EWPair] integer, [LowBoard] integer, [HighBoard] integer, [CustomBoards] text);
CREATE TABLE [ReceivedData] ([ID] integer PRIMARY KEY AUTOINCREMENT, [Section] integer, [Table] integer, [Round] integer, [Board] integer, [PairNS] integer, [PairEW] integer,
  [Declarer] integer, [NS/EW] text, [Contract] text, [Result] text, [LeadCard] text, [Remarks] text, [DateLog] datetime, [TimeLog] datetime,
  [Processed] bit DEFAULT 0, [Processed1] bit DEFAULT 0, [Processed2] bit DEFAULT 0, [Processed3] bit DEFAULT 0, [Processed4] bit DEFAULT 0, [Erased] bit DEFAULT 0);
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
  [ShowResults] bit, [VerificationTime] integer);
-- Database properties for the DAO stand-in (stubs/Dao): ServerStatus holds the results checksum.
CREATE TABLE MSysDaoProperties (Name TEXT PRIMARY KEY, Value);
INSERT INTO MSysDaoProperties (Name, Value) VALUES ('ServerStatus', NULL);
