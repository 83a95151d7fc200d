/*
 * Turns Bridgemate event-queue items into fixed-width, readable log lines and passes them to an
 * injected logging service. Each public Log...Event method builds its text from the private
 * padding helpers for table, round, board, contract and result, so columns line up across
 * messages. It then hands the text to Log, which maps a LogLevel onto the matching service method.
 * Some methods also take the outcome of an update and write a warning or error line instead when
 * it failed. Apart from the logger set in the constructor the class keeps no state, so the methods
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Common
{
    public class EventQueueLogger
    {
        #region private fields

        /// <summary>
        /// Every line this class writes goes through this service; it is set once in the
        /// constructor and cannot be null afterwards.
        /// </summary>
        private readonly ILoggingService<B3I_Source, LogCategory> _logger;

        #endregion

        #region constructors       

        public EventQueueLogger(ILoggingService<B3I_Source, LogCategory> logger)
        {
            // A missing logger fails here at construction with ArgumentNullException, not later on
            // the first event.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        #endregion

        #region methods       

        /// <summary>
        /// Logs a connect event.
        /// </summary>
        /// <param name="connectEvent">The connect event to log.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogConnectEvent(ConnectionEventQueueItem connectEvent, LogLevel logLevel = LogLevel.Information)
        {
            // Example: section "A", table 3 gives "A3    " (padded to six), so the message reads
            // "Table A3     logged on." with the tail aligned.
            var table = tabled(connectEvent.SectionLetters, connectEvent.TableNumber);
            var msgLog = "Table " + table + " logged on.";
            Log(logLevel, connectEvent.Source, LogCategory.Bridgemate, msgLog);
        }

        /// <summary>
        /// Logs a disconnect event.
        /// </summary>
        /// <param name="connectEvent">The disconnect event to log.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogDisconnectEvent(DisconnectEventQueueItem connectEvent, LogLevel logLevel = LogLevel.Information)
        {
            var table = tabled(connectEvent.SectionLetters, connectEvent.TableNumber);
            var msgLog = "Table " + table + " logged off.";
            Log(logLevel, connectEvent.Source, LogCategory.Bridgemate, msgLog);
        }

        /// <summary>
        /// Logs a save board result event.
        /// </summary>
        /// <param name="saveEvent">The save event to log.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogBoardSaveBoardResultEvent(SaveBoardResultEventQueueItem saveEvent, LogLevel logLevel = LogLevel.Information)
        {
            var bridgeContract = saveEvent.Contract;
            // NS is right-aligned and EW left-aligned in three characters each, so pairs 5 and 12
            // give "  5-12 ", a seven-character column.
            var pair = $"{saveEvent.PairNS,3}-{saveEvent.PairEW,-3}";
            var table = tabled(saveEvent.SectionLetters, saveEvent.TableNumber);
            var round = "round " + roundd(saveEvent.RoundNumber);
            var board = "board " + boardd(saveEvent.BoardNumber);
            // For a passed-out board (Level is Pass) only the level text is kept and
            // getContractDescription drops denomination and stake; after the result, a semicolon
            // separates the lead suit and lead card.
            var msgLog = $"{getContractDescription(BCSContractLevelDescriptor.Instance.GetDescription(bridgeContract.Level)!, BcsDenominationDescriptor.Instance.GetDescription(bridgeContract.Denomination)!, BcsContractStakeDescriptor.Instance.GetDescription(bridgeContract.Stake), bridgeContract.Level == ContractLevel.Pass)} {getResultDescription(bridgeContract.Result)};" +
                         $" {PbnSuitDescriptor.Instance.GetDescription(bridgeContract.LeadSuit)}{NeutralCardFlagsDescriptor.Instance.GetDescription(bridgeContract.LeadCard)}";
            // The declarer direction is followed by the declaring pair, and a trailing "!" marks a
            // switched event.
            var declarer = $"{BcsDirectionDescriptor.Instance.GetDescription(saveEvent.DeclarerDirection)} {saveEvent.DeclaringPair}{(saveEvent.IsSwitched ? "!" : "")}";
            var msg = $"{table} {pair} {round} {board} {msgLog} {declarer}";
            // The summary line is written at Information whatever logLevel is passed.
            Log(LogLevel.Information, saveEvent.Source, LogCategory.BoardResult, msg);
            // Intermediate results get a second line at Warning level after the summary, showing
            // level, denomination and declarer.
            if (saveEvent.IsIntermediate)
            {
                var message = $"   Intermediate result: {bridgeContract.Level} {bridgeContract.Denomination} by {bridgeContract.Declarer}.{Environment.NewLine}Currently intermediate results are not written tot the .bws file.";
                Log(LogLevel.Warning, saveEvent.Source, LogCategory.BoardResult, message);
            }
        }

        /// <summary>
        /// Logs a delete board result event.
        /// </summary>
        /// <param name="deleteEvent">The delete event to log.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogDeleteBoardResultEvent(DeleteBoardResultEventQueueItem deleteEvent, LogLevel logLevel = LogLevel.Information)
        {
            var table = tabled(deleteEvent.SectionLetters, deleteEvent.TableNumber) ?? "";
            var round = "round " + roundd(deleteEvent.RoundNumber);
            var board = "board " + boardd(deleteEvent.BoardNumber);
            // The nine spaces take the place of the pair column in save lines (space, seven
            // characters, space), so round and board stay aligned with them.
            var msg = $"{table}         {round} {board} Score deleted.";
            Log(logLevel, deleteEvent.Source, LogCategory.BoardResult, msg);
        }

        /// <summary>
        /// Logs a handrecord event.
        /// </summary>
        /// <param name="handrecordEvent">The handrecord event to log.</param>
        /// <param name="updateResult">The result of the update.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogHandrecordEvent(HandrecordBoardEventQueueItem handrecordEvent, (CommunicationResult Result, string Message) updateResult, LogLevel logLevel = LogLevel.Information)
        {
            // Any item other than SetHandRecordBoardEventQueueItem is reported as "deleted".
            var entered = handrecordEvent is SetHandRecordBoardEventQueueItem ? "entered" : "deleted";
            var table = tabled(handrecordEvent.SectionLetters, handrecordEvent.TableNumber) ?? "";
            var board = boardd(handrecordEvent.BoardNumber) ?? "";
            var msg = table + " " + board;
            // A failed update is logged as a warning that quotes the returned message, and the
            // success line is skipped.
            if (updateResult.Result != CommunicationResult.Succeeded)
            {
                Log(LogLevel.Warning, handrecordEvent.Source, LogCategory.Handrecord, $"{msg} handrecord {entered} failed: '{updateResult.Message}'");
                return;
            }
            Log(logLevel, handrecordEvent.Source, LogCategory.Handrecord, msg + " handrecord " + entered );
        }

        /// <summary>
        /// Logs a player swap event.
        /// </summary>
        /// <param name="playerSwapEvent">The player swap event to log.</param>
        /// <param name="results">The results of the update.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogSwapEvent(SwapPlayersEventQueueItem playerSwapEvent, IEnumerable<ServerUpdatedResult> results, LogLevel logLevel = LogLevel.Information)
        {
            // Unlike tabled, this column includes the "Table " prefix and pads to twelve, e.g.
            // "Table A3" becomes "Table A3    ".
            var table = $"Table {playerSwapEvent.SectionLetters}{playerSwapEvent.TableNumber}".PadRight(12);
            var round = $"round {playerSwapEvent.RoundNumber,2}";
            // Any scoring side other than NorthSouth is shown as "EW".
            var msg = $"{table} {round} playerswap: {(playerSwapEvent.ScoringSide == B3I_ScoringSide.NorthSouth ? "NS" : "EW")}";
            foreach (var result in results)
            {
                // Each server whose result is neither Succeeded nor Cached gets its own error line
                // carrying the exception message from that result.
                if( result.ResultCode != ResultCode.Succeeded && result.ResultCode != ResultCode.Cached)
                {
                    _logger.Error(playerSwapEvent.Source, LogCategory.Player, $"{msg} for {result.ServerType} failed with message: '{result.Exception.Message}'");
                }
            }
            // Cached results are joined into one comma-separated list of server types, so two
            // cached servers give a single line naming both.
            var forwarded = string.Join(", ", results.Where(r => r.ResultCode == ResultCode.Cached).ToList().Select(r => r.ServerType));
            // With nothing cached no info line is written; a swap that succeeded on every server
            // therefore produces no log output at all.
            if (!forwarded.IsNullOrEmpty())
            {
                forwarded = $"(forwarded to {forwarded})";
                _logger.Info(playerSwapEvent.Source, LogCategory.Player, $"{msg} {forwarded}");
            }
        }

        /// <summary>
        /// Logs player number events.
        /// </summary>
        /// <param name="playerNumberEvents">The player number events to log.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogPlayerNumberEvents(
            IEnumerable<SetPlayerNumberEventQueueItem> playerNumberEvents, LogLevel logLevel = LogLevel.Information)
        {
            // Writes one line per event; an empty sequence writes nothing.
            foreach (var p in playerNumberEvents)
            {
                var table = $"{p.SectionLetters}{p.TableNumber} {p.Position}".PadRight(12);
                // PadRight(2) left-aligns the round number the same way roundd does.
                var round = "round " + p.RoundNumber.ToString().PadRight(2);
                var msg = $"{table} {round} playernumber: {p.PlayerNumber}";
                Log(logLevel, p.Source, LogCategory.Player, "Processsing " + msg + " succeeded.");
            }
        }

        /// <summary>
        /// Logs a player data event.
        /// </summary>
        /// <param name="playerDataEvent">The player data event to log.</param>
        /// <param name="result">The result of the update.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogPlayerDataEvent(SetPlayerDataEventQueueItem playerDataEvent, (CommunicationResult Result, string Message) result, LogLevel logLevel = LogLevel.Information)
        {
            var table = $"{playerDataEvent.SectionLetters}{playerDataEvent.TableNumber} {playerDataEvent.BridgemateDirection}".PadRight(12);
            var round = "round " + playerDataEvent.RoundNumber.ToString().PadRight(2);
            var msg = $"{table} {round} playername: {playerDataEvent.FullName()}";
            // A failed update is logged at Error level with the returned message, and the normal
            // line is skipped.
            if (result.Result != CommunicationResult.Succeeded)
            {
                Log(LogLevel.Error, playerDataEvent.Source, LogCategory.Player, msg + " failed with message: '" + result.Message + "'");
                return;
            }
            Log(logLevel, playerDataEvent.Source, LogCategory.Player, msg);
        }

        /// <summary>
        /// Logs a TD call event.
        /// </summary>
        /// <param name="callTdEvent">The TD call event to log.</param>
        /// <param name="logLevel">The level to log at.</param>
        public void LogTdCallEvent(CallTDEventQueueItem callTdEvent, LogLevel logLevel = LogLevel.Information)
        {
            var table = tabled(callTdEvent.SectionLetters, callTdEvent.TableNumber) ?? "";
            var round = "round " + roundd(callTdEvent.RoundNumber);
            // The nine spaces again fill the pair column; TD calls have no board column.
            var msg = table + "         " + round + " TD call";
            Log(logLevel, callTdEvent.Source, LogCategory.TDCall, msg);
        }

        /// <summary>
        /// Logs a message to the logging service.
        /// </summary>
        /// <param name="level">The log level to use.</param>
        /// <param name="source">The source of the log message.</param>
        /// <param name="category">The log category.</param>
        /// <param name="message">The message to log.</param>
        public void Log(LogLevel level, B3I_Source source, LogCategory category, string message)
        {
            // Each level calls the service method of the same severity, with Information going to
            // Info, Warning to Warn and Critical to Fatal.
            switch (level)
            {
                case LogLevel.Trace:
                    _logger.Trace(source, category, message);
                    break;

                case LogLevel.Debug:
                    _logger.Debug(source, category, message);
                    break;

                case LogLevel.Information:
                    _logger.Info(source, category, message);
                    break;

                case LogLevel.Warning:
                    _logger.Warn(source, category, message);
                    break;

                case LogLevel.Error:
                    _logger.Error(source, category, message);
                    break;

                case LogLevel.Critical:
                    _logger.Fatal(source, category, message);
                    break;

                // Any other level value writes nothing.
                default:
                    return;
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// Pads to six characters but does not cut longer text, so a long section name shifts the
        /// later columns.
        /// </summary>
        private string tabled(string sectionLetters, int tableNumber)
        {
            return $"{sectionLetters}{tableNumber}".PadRight(6);
        }

        /// <summary>
        /// Left-aligned in two characters: round 7 becomes "7 ", while round 12 fills the width.
        /// </summary>
        private string roundd(int roundNumber)
        {
            return $"{roundNumber,-2}";
        }

        /// <summary>
        /// Left-aligned in three characters: board 12 becomes "12 ".
        /// </summary>
        private string boardd(int boardNumber)
        {
            return $"{boardNumber,-3}";
        }

        /// <summary>
        /// The denomination is left-aligned in two and the stake right-aligned in two, then the
        /// whole text is padded to five; e.g. level text "4", denomination "S" and stake "X" give
        /// "4S  X". With noDenom only the level is kept, padded to five.
        /// </summary>
        private string getContractDescription(string level, string denomination, string stake, bool noDenom)
        {
            return (
                    level +
                    (noDenom ? "" : $"{denomination,-2}") +
                    (noDenom ? "" : $"{stake,2}")
                    ).PadRight(5);
        }

        /// <summary>
        /// A null result is passed to ToSignedString as 0 with "=" as its argument, and the output
        /// is right-aligned in three characters.
        /// </summary>
        private string getResultDescription(int? rslt)
        {
            return $"{(rslt ?? 0).ToSignedString("="),3}";
        }

        #endregion
    }
}
