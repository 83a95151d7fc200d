/*
 * Turns the PBN lines of one game into a BridgeHandrecord. ProcessHand matches each line's tag
 * name and quoted value and remembers the event name, board, deal, dealer and vulnerability. Once
 * board, deal and vulnerability have all been seen, it hands the collected values to
 * FillBoardProperties and FillHands. An OptimumResultTable tag takes its twenty rows from the
 * lines that follow it, and FillOptimalResults checks the headers and rows before setting tricks
 * per declarer and denomination.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using System.Text.RegularExpressions;

using static BellaLin.Framework.Net5.Extensions.TextExtensions;
using static BellaLin.Framework.Net5.Extensions.NumberExtensions;
using ILoggingService = BellaLin.Framework.Net5.Interfaces.ILoggingService;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

public partial class PbnToHandrecordConverter
{
    private readonly CardSymbols _cSymbols;
    private static readonly ILoggingService Logger = LoggingProvider.GetClassLogger(typeof(PbnToHandrecordConverter));

    public PbnToHandrecordConverter()
    {
        _cSymbols = CardSymbols.PbnSymbols();
    }

    /// <summary>
    /// ProcessHand sets this as a side effect and it keeps the last Event value, so a later hand
    /// without an Event tag still reports the earlier name.
    /// </summary>
    public string EventName { get; set; }


    public BridgeHandrecord ProcessHand(List<string> pbnHandList)
    {
        var bridgeHandrecord = new BridgeHandrecord();

        var hasBoardStart = false;
        var hasDealStart = false;
        var hasStartVulnerability = false;

        var boardNumber = 0;
        var dealerString = string.Empty;
        var dealStartString = string.Empty;
        string vulnerabilityString = string.Empty;

        bool hasOptimumResultTableStart = false;
        var optimumResultsHeaders = new string[0];
        var optimumResultRows = new List<string>();

        // The name is the text between '[' and the first space, and the value is the first
        // double-quoted text, with backslash escapes allowed; for [Board "7"] that gives Board and
        // 7. A line with no match falls through the switch with an empty name.
        var tagNameRegex = new Regex(@"(?<=\[)(.*?)(?=\ )");
        var tagValueRegex = new Regex("(?<=\")(?:\\\\.|[^\"\\\\])*(?=\")");
        var firstRow = new string[0];
        var secondRow = new string[0];
        for (var i = 0; i <= pbnHandList.Count - 1; i++)
        {
            var line = pbnHandList[i];
            var tagNameMatch = tagNameRegex.Match(line);
            var tagValueMatch = tagValueRegex.Match(line);

            switch (tagNameMatch.Value)
            {
                case "Event":

                    EventName = tagValueMatch.Value;
                    break;

                case "Board":
                    hasBoardStart = true;
                    // A non-numeric or empty value makes Convert.ToInt32 throw, and the exception
                    // leaves ProcessHand.
                    boardNumber = Convert.ToInt32(tagValueMatch.Value);
                    break;

                case "Deal":
                    hasDealStart = true;
                    // A value such as "E:h1 h2 h3 h4" gives start seat E and four hands split on
                    // spaces. More than one colon leaves the previous start seat and hands in
                    // place.
                    var deals = tagValueMatch.Value.Split(":");
                    if (deals.Length == 2)
                    {
                        dealStartString = deals[0];

                        firstRow = deals[1].Split(" ");
                    }
                    else if (deals.Length == 1)
                    {
                        // This is not technically conform to the PBN specification (at least the 2.1 version), but some sources produce the second character as a space
                        dealStartString = "N"; 
                        firstRow = deals[0].Split(" ");
                    }

                    break;

                case "Dealer":
                    dealerString = tagValueMatch.Value;
                    break;

                case "Vulnerable":
                    hasStartVulnerability = true;
                    vulnerabilityString = tagValueMatch.Value;
                    break;

                case "OptimumResultTable":
                    hasOptimumResultTableStart = true;
                    optimumResultsHeaders = tagValueMatch.Value.Split(";");
                    // Twenty rows, one per declarer and denomination pair, must follow the tag.
                    // With the tag at index 5, the list needs at least 26 lines so that rows 6 to
                    // 25 can be read.
                    if (i + 20 <= pbnHandList.Count - 1)
                    {
                        for (int j = i + 1; j <= i + 20; j++)
                        {
                            optimumResultRows.Add(pbnHandList[j]);
                        }
                    }
                    else
                    {
                        // An incomplete table is not filled, on this line or on any later one.
                        hasOptimumResultTableStart = false;
                        continue;
                    }
                    break;
            }

            // Dealer is not part of this check, so a Dealer tag that comes after the other three
            // is not applied. The flags are reset, so a repeated set of all three fills again.
            if (hasBoardStart & hasDealStart & hasStartVulnerability)
            {
                FillBoardProperties(bridgeHandrecord, vulnerabilityString, dealerString, boardNumber);
                FillHands(bridgeHandrecord, firstRow, secondRow, dealStartString);

                hasStartVulnerability = false;
                hasBoardStart = false;
                hasDealStart = false;
            }

            // The flag stays true after a complete table, so the same rows are applied again on
            // every later line.
            if (hasOptimumResultTableStart)
            {
                FillOptimalResults(bridgeHandrecord, optimumResultsHeaders, optimumResultRows);
            }
        }

        return bridgeHandrecord;
    }

    private void FillBoardProperties(BridgeHandrecord hr, string vulnerabilityString, string dealerString, int boardNumber)
    {
        hr.BoardNumber = boardNumber.ToNullable();


        hr.Vulnerability = HandrecordImportSupport.TranslateVulnerability(vulnerabilityString);
        hr.Dealer = HandrecordImportSupport.TranslateDealer(dealerString);
    }
    
    /// <summary>
    /// All row and header checks run before any tricks are set. A bad row or a wrong header order
    /// leaves the record without optimal tricks, while wrong counts or null arguments throw.
    /// </summary>
    private void FillOptimalResults(BridgeHandrecord hr, string[] optimumResultsHeaders, List<string> optimumResultRows)
    {
        if (optimumResultsHeaders == null)
        {
            throw new ArgumentNullException(nameof(optimumResultsHeaders));
        }
        if (optimumResultsHeaders.Length != 3)
        {
            throw new ArgumentException($"Three headers for the optimum results must be specified but there are {optimumResultsHeaders.Length}.");
        }
        if (optimumResultRows == null)
        {
            throw new ArgumentNullException(nameof(optimumResultRows));
        }
        if (optimumResultRows.Count != 20)
        {
            throw new ArgumentException($"There must be twenty optimum result rows but there are {optimumResultRows.Count}.");
        }

        List<string[]> optimumResultRowsArrays = new List<string[]>();

        foreach (var optimumResultRow in optimumResultRows)
        {
            // After RemoveUnnecessarySpaces, a row such as "N NT 9" splits into declarer,
            // denomination and tricks.
            var columns = optimumResultRow.RemoveUnnecessarySpaces().Split(" ");

            if (columns.Count() != 3)
            {
                Logger.Warn($"The row '{optimumResultRow}' does not contain three elements.");
                return;
            }

            optimumResultRowsArrays.Add(columns);
        }

        // Only the part before a backslash counts, and case is ignored, so a header like Result\2R
        // compares as RESULT.
        var usedHeaders = optimumResultsHeaders.Select(header => header.Split('\\')[0].Trim().ToUpper()).ToArray();

        if (usedHeaders[0] != "DECLARER" || usedHeaders[1] != "DENOMINATION" || usedHeaders[2] != "RESULT")
        {
            Logger.Error("Invalid order of table headers:  '" + string.Join(";", optimumResultsHeaders) + "'");
            return;
        }

        foreach (var strings in optimumResultRowsArrays)
        {
            // Declarer letters go through the dealer translator. A non-numeric tricks column makes
            // int.Parse throw after earlier rows have already been set.
            PlayerDirection declarer = HandrecordImportSupport.TranslateDealer(strings[0]);
            Denomination denomination = HandrecordImportSupport.TranslateDenomination(strings[1]);
            var tricks = int.Parse(strings[2]);

            hr.SetOptimalTricks(declarer, denomination, tricks);
        }
    }
}
