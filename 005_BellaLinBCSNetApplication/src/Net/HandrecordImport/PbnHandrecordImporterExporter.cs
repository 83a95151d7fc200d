/*
 * Reads and writes handrecords as PBN text. On import the file is cut into blocks at blank lines,
 * and each block of lines is handed to a single PbnToHandrecordConverter. On export each
 * HandRecordModel becomes a block of bracketed tag lines, followed by an optimum-result table and
 * two empty lines. Dealer and vulnerability for export are derived from the board number, and the
 * two private helpers format the table cells. Both overrides plug into HandrecordImporterBase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using Microsoft.VisualBasic;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    /// <summary>
    ///   Classe voor het importeren vanuit PBN files
    /// </summary>
    public class PbnHandrecordImporterExporter: HandrecordImporterBase, IHandrecordImport
    {
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PbnHandrecordImporterExporter"/> class.
        /// </summary>
        public PbnHandrecordImporterExporter()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        ///   Converteert de gevonden inhoud van de file naar een re cordlist
        /// </summary>
        /// <param name="fileName">
        ///   File waaruit de inhoud is gelezen
        /// </param>
        protected override IEnumerable<BridgeHandrecord> ExtractToHandrecords(string fileName)
        {
            BridgeHandrecord handrecord;
            using var reader = new StreamReader(fileName);
            var s = string.Empty;
            var hand = new List<string>();

            // One converter serves every block in the file.
            var converter = new PbnToHandrecordConverter();

            var handrecords = new List<BridgeHandrecord>();
            var stillMoreData = true;

            do
            {
                // Peek is checked before the read. On the last line Peek is still non-negative, so
                // the loop makes one more pass. In that pass ReadLine returns null, which counts
                // as blank below, so the final block is flushed even when the file has no trailing
                // empty line.
                if (reader.Peek() < 0)
                {
                    stillMoreData = false;
                }

                s = reader.ReadLine();
                // A blank or null line ends the current block. Several blank lines in a row pass
                // an empty list to the converter.
                if (s.IsNullOrWhiteSpace())
                {
                    // lege regel; processeer de eerder opgebouwde lijst
                    handrecord = converter.ProcessHand(hand);
                    // A record whose BoardNumber is null is dropped rather than added.
                    if (handrecord.BoardNumber != null)
                    {
                        handrecords.Add(handrecord);
                    }
                    // A new list is started so lines never carry over into the next block.
                    hand = new List<string>();
                }
                else
                {
                    hand.Add(s);
                }
            } while (stillMoreData);

            return handrecords;
        }

        /// <summary>
        /// Creates the export content.
        /// </summary>
        /// <param name="handrecords">The handrecords.</param>
        protected override List<string> CreateExportContent(List<HandRecordModel> handrecords)
        {
            // Every tag line has the form [Tag "value"], e.g. [Board "7"].
            var resultLines = new List<string>();
            var firstBoard = true;
            var format = "[{0} \"{1}\"]";
            foreach (var hrbs in handrecords)
            {
                // De eerste hand bevat alle in te vullen recordnumbers
                if (firstBoard)
                {
                    resultLines.Add(string.Format(format, "Event", "BridgemateEvent"));
                    resultLines.Add(string.Format(format, "Site", "BridgemateLocation"));
                    // The date is the current local date, written with dots between year, month
                    // and day.
                    resultLines.Add(string.Format(format, "Date", DateAndTime.Now.ToString("yyyy.MM.dd")));
                    firstBoard = false;
                }
                else
                {
                    resultLines.Add(string.Format(format, "Event", "#"));
                    resultLines.Add(string.Format(format, "Site", "#"));
                    resultLines.Add(string.Format(format, "Date", "#"));
                }

                resultLines.Add(string.Format(format, "Board", hrbs.BoardNumberId.ToString()));
                resultLines.Add(string.Format(format, "North", "?"));
                resultLines.Add(string.Format(format, "East", "?"));
                resultLines.Add(string.Format(format, "South", "?"));
                resultLines.Add(string.Format(format, "West", "?"));

                var handrecord = hrbs.GetHandrecord();
                // Dealer and vulnerability are computed from BoardNumberId through
                // HandRecordExtensions, not read from the handrecord, so they always agree with
                // the board number that is written.
                resultLines.Add(string.Format(format, "Dealer", EnglishCompactPlayerDirectionDescriptor.Instance.GetDescription(HandRecordExtensions.GetDealer(hrbs.BoardNumberId))));
                resultLines.Add(string.Format(format, "Vulnerable", PbnVulnerabilityDescriptor.Instance.GetDescription(HandRecordExtensions.Vulnerability(hrbs.BoardNumberId))));

                // Each hand lists spades, hearts, diamonds and clubs joined by dots, using the PBN
                // card symbols.
                var strNorth = handrecord.NorthSpades.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.NorthHearts.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.NorthDiamonds.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.NorthClubs.ToSuitString(CardSymbols.PbnSymbols());
                var strEast = handrecord.EastSpades.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.EastHearts.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.EastDiamonds.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.EastClubs.ToSuitString(CardSymbols.PbnSymbols());
                var strSouth = handrecord.SouthSpades.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.SouthHearts.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.SouthDiamonds.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.SouthClubs.ToSuitString(CardSymbols.PbnSymbols());
                var strWest = handrecord.WestSpades.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.WestHearts.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.WestDiamonds.ToSuitString(CardSymbols.PbnSymbols())+"."+handrecord.WestClubs.ToSuitString(CardSymbols.PbnSymbols());
                
                // "N:" marks North as the first hand. The other three follow clockwise (East,
                // South, West), separated by spaces.
                var strDeal = "N:" + strNorth + " " + strEast + " " + strSouth + " " + strWest;
                resultLines.Add(string.Format(format, "Deal", strDeal));

                // No play is exported: players, scoring and auction get "?" and declarer, contract
                // and result stay empty.
                resultLines.Add(string.Format(format, "Scoring", "?"));
                resultLines.Add(string.Format(format, "Declarer", ""));
                resultLines.Add(string.Format(format, "Contract", ""));
                resultLines.Add(string.Format(format, "Result", ""));
                resultLines.Add(string.Format(format, "Auction", "?"));

                string strDoubleDummy = "";
                // When evaluation data exists, the value holds 20 characters: five per hand in the
                // order N, E, S, W, and within each hand NT, S, H, D, C. Each trick count is
                // written as lowercase hex, so 7 gives "7", 10 gives "a" and 13 gives "d". Without
                // evaluation data the tag is still written, with an empty value.
                if (hrbs.HasHandEvaluationData)
                {
                    strDoubleDummy += hrbs.dd_NorthNoTrump.ToString("X").ToLower() + hrbs.dd_NorthSpades.ToString("X").ToLower() + hrbs.dd_NorthHearts.ToString("X").ToLower() + hrbs.dd_NorthDiamonds.ToString("X").ToLower() + hrbs.dd_NorthClubs.ToString("X").ToLower();
                    strDoubleDummy += hrbs.dd_EastNoTrump.ToString("X").ToLower() + hrbs.dd_EastSpades.ToString("X").ToLower() + hrbs.dd_EastHearts.ToString("X").ToLower() + hrbs.dd_EastDiamonds.ToString("X").ToLower() + hrbs.dd_EastClubs.ToString("X").ToLower();
                    strDoubleDummy += hrbs.dd_SouthNoTrump.ToString("X").ToLower() + hrbs.dd_SouthSpades.ToString("X").ToLower() + hrbs.dd_SouthHearts.ToString("X").ToLower() + hrbs.dd_SouthDiamonds.ToString("X").ToLower() + hrbs.dd_SouthClubs.ToString("X").ToLower();
                    strDoubleDummy += hrbs.dd_WestNoTrump.ToString("X").ToLower() + hrbs.dd_WestSpades.ToString("X").ToLower() + hrbs.dd_WestHearts.ToString("X").ToLower() + hrbs.dd_WestDiamonds.ToString("X").ToLower() + hrbs.dd_WestClubs.ToString("X").ToLower();
                }
                resultLines.Add(string.Format(format, "DoubleDummyTricks", strDoubleDummy));
                // This line is the column header for the rows that the loop below writes.
                resultLines.Add(string.Format(format, "OptimumResultTable", "Declarer;Denomination\\2R;Result\\2R"));

                // The loop writes 20 rows, ordered by direction N, E, S, W and then by S, H, D, C,
                // NT. That differs from the NT-first order of the hex string above. These values
                // come from GetOptimalTricks on the handrecord, not from the dd_ fields.
                foreach (var direction in new List<PlayerDirection> { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West })
                {
                    foreach (var denomination in new List<Denomination> { Denomination.Spades, Denomination.Hearts, Denomination.Diamonds, Denomination.Clubs, Denomination.NoTrump })
                    {
                        resultLines.Add($"{EnglishCompactPlayerDirectionDescriptor.Instance.GetDescription(direction)} {DenominationLabel(denomination)} {DisplayValueDD(handrecord.GetOptimalTricks(direction, denomination))}");
                    }
                }

                // Two empty lines end each board. The import side uses blank lines to split
                // blocks.
                resultLines.Add("");
                resultLines.Add("");
            }
            return resultLines;
        }

        /// <summary>
        /// NT is spelled out, while the other denominations come from the PBN descriptor. Each
        /// label is left-padded to width 2 so the table columns line up.
        /// </summary>
        private static string DenominationLabel(Denomination denomination)
        {
            return (denomination == Denomination.NoTrump ? "NT" : PbnDenominationDescriptor.Instance.GetDescription(denomination)).PadLeft(2);
        }

        /// <summary>
        /// Null or 255 is shown as blank. The text is left-padded to width 2, so 9 gives " 9", 13
        /// gives "13" and null gives two spaces.
        /// </summary>
        private string DisplayValueDD(int? doubleDummyValue)
        {
            var optimalTricks = (doubleDummyValue == null || doubleDummyValue == 255 ? "" : doubleDummyValue.ToString());
            return optimalTricks.PadLeft(2);
        }
        #endregion
    }
}
