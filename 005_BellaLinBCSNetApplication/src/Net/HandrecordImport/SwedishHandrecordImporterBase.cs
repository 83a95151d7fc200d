/*
 * Shared base for the fixed-record handrecord formats. Import calls ReadToList with _chunksize,
 * converts each record with the converter passed to the constructor, and numbers the boards by
 * their position. Export turns each board into one record and pads it to _chunksize. The record
 * holds a card-code part, then a hands part, then a trailer, and all records are joined into a
 * single string. Subclasses choose the record size and which of these three parts are written by
 * setting the protected fields in their constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BM3Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    public abstract class SwedishHandrecordImporterBase : HandrecordImporterBase
    {
        /// <summary>
        /// _chunksize is used both as the record size given to ReadToList and as the width each
        /// exported record is padded to. Left at 0, padding adds nothing.
        /// </summary>
        protected int _chunksize;
        /// <summary>
        /// The converter is fixed at construction and parses one record into one BridgeHandrecord.
        /// </summary>
        private readonly IToHandrecordConverter _converter;
        /// <summary>
        /// When one of these three flags is false, the matching part is left out of every exported
        /// record.
        /// </summary>
        protected bool _exportCardcodesPart;
        protected bool _exportHandrecordsPart;
        protected bool _exportDupPart;

        protected SwedishHandrecordImporterBase(IToHandrecordConverter converter)
        {
            // A null converter fails at construction, not at the first import.
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));
        }

        protected override IEnumerable<BridgeHandrecord> ExtractToHandrecords(string fileName)
        {
            var handrecords = new List<BridgeHandrecord>();
            // ToList reads the whole file before any record is converted.
            var hands = ReadToList(fileName, _chunksize).ToList();
            var boardCounter = 0;
            foreach (var handrecordLine in hands)
            {
                // The counter is incremented before use, so the first record becomes board 1, the
                // second board 2, and so on.
                boardCounter++;
                var handrecord = _converter.ProcessSingleHand(handrecordLine);
                // Board numbers come from each record's position, starting at 1. Vulnerability
                // and dealer follow from that number, so any value in the file is overwritten.
                handrecord.BoardNumber = boardCounter;
                handrecord.Dealer = boardCounter.GetDealer();
                handrecord.Vulnerability = HandRecordExtensions.Vulnerability(boardCounter);
                handrecords.Add(handrecord);
            }
            return handrecords;
        }

        protected override List<string> CreateExportContent(List<HandRecordModel> handrecords)
        {
            var resultLines = new List<string>();
            var resultString = "";

            var brdRecords = handrecords.ToBridgeHandrecordsList();
            if (brdRecords.Any())
            {
                // The lowest and highest board numbers are taken over the whole list. The same
                // pair is then written into the trailer of every record.
                var firstBoardNumber = brdRecords.Select(h => h.BoardNumber.ToInteger()).Min();
                var lastBoardNumber = brdRecords.Select(h => h.BoardNumber.ToInteger()).Max();

                foreach (var handrecord in brdRecords)
                {
                    var part1Cardcodes = CreateCardcodesPart(handrecord);
                    var part2Hands = CreateHandsPart(handrecord);
                    var resultLineForHand = "";
                    // The card-code part always comes first and the hands part second. A part
                    // whose flag is off contributes an empty string.
                    resultLineForHand += part1Cardcodes + part2Hands;

                    if (_exportDupPart)
                    {
                        // After "YN1", each board number is left-padded to three characters. For
                        // boards 1 to 24 the trailer reads "YN1  1 24".
                        resultLineForHand += "YN1";
                        resultLineForHand += firstBoardNumber.ToString().PadLeft(3, ' ');
                        resultLineForHand += lastBoardNumber.ToString().PadLeft(3, ' ');
                    }

                    // PadRight never shortens the text, so a record longer than _chunksize keeps
                    // its full length.
                    resultLineForHand = resultLineForHand.PadRight(_chunksize, ' ');
                    // Records are joined with no separator between them.
                    resultString += resultLineForHand;
                }
            }

            // The result always has exactly one element. An empty input list gives a single empty
            // string.
            resultLines.Add(resultString);
            return resultLines;
        }

        #region DUP-specific methods

        protected string CreateHandsPart(BridgeHandrecord bridgeHandrecord)
        {
            if (_exportHandrecordsPart == false) return "";

            // Each suit is preceded by one fixed control character. The same four characters are
            // used before the suits of all four hands, which are written in the order N, E, S, W.
            var delimiterForNorthSpades = '\u0006'.ToString();
            var delimiterForNorthHearts = '\u0003'.ToString();
            var delimiterForNorthDiamonds = '\u0004'.ToString();
            var delimiterForNorthClubs = '\u0005'.ToString();

            var resultLine = "";

            resultLine += delimiterForNorthSpades + bridgeHandrecord.NorthSpades.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthHearts + bridgeHandrecord.NorthHearts.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthDiamonds + bridgeHandrecord.NorthDiamonds.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthClubs + bridgeHandrecord.NorthClubs.ToSuitString(CardSymbols.DupSymbols());
            resultLine += delimiterForNorthSpades + bridgeHandrecord.EastSpades.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthHearts + bridgeHandrecord.EastHearts.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthDiamonds + bridgeHandrecord.EastDiamonds.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthClubs + bridgeHandrecord.EastClubs.ToSuitString(CardSymbols.DupSymbols());
            resultLine += delimiterForNorthSpades + bridgeHandrecord.SouthSpades.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthHearts + bridgeHandrecord.SouthHearts.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthDiamonds + bridgeHandrecord.SouthDiamonds.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthClubs + bridgeHandrecord.SouthClubs.ToSuitString(CardSymbols.DupSymbols());
            resultLine += delimiterForNorthSpades + bridgeHandrecord.WestSpades.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthHearts + bridgeHandrecord.WestHearts.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthDiamonds + bridgeHandrecord.WestDiamonds.ToSuitString(CardSymbols.DupSymbols())
                          + delimiterForNorthClubs + bridgeHandrecord.WestClubs.ToSuitString(CardSymbols.DupSymbols());
            return resultLine;
        }

        protected string CreateCardcodesPart(BridgeHandrecord bridgeHandrecord)
        {
            if (_exportCardcodesPart == false) return "";

            var cardnumbers = new List<int>();
            string resultLine = "";

            // Cards are collected for North, East and South only, each in suit order spades,
            // hearts, diamonds, clubs. West's cards do not appear in this part.
            cardnumbers.AddRange(GetCardnumbersList(Suit.Spades, bridgeHandrecord.NorthSpades.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Hearts, bridgeHandrecord.NorthHearts.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Diamonds, bridgeHandrecord.NorthDiamonds.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Clubs, bridgeHandrecord.NorthClubs.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Spades, bridgeHandrecord.EastSpades.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Hearts, bridgeHandrecord.EastHearts.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Diamonds, bridgeHandrecord.EastDiamonds.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Clubs, bridgeHandrecord.EastClubs.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Spades, bridgeHandrecord.SouthSpades.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Hearts, bridgeHandrecord.SouthHearts.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Diamonds, bridgeHandrecord.SouthDiamonds.ToSuitString(CardSymbols.DupSymbols())));
            cardnumbers.AddRange(GetCardnumbersList(Suit.Clubs, bridgeHandrecord.SouthClubs.ToSuitString(CardSymbols.DupSymbols())));

            // Each card number is written as two zero-padded digits, e.g. 5 gives "05". With 13
            // cards per hand this gives 39 numbers, or 78 characters.
            foreach (var cardnumber in cardnumbers)
            {
                resultLine += cardnumber.ToString().PadLeft(2, '0');
            }
            return resultLine;
        }

        private List<int> GetCardnumbersList(Suit suit, string cardsInSuit)
        {
            var cardnumberList = new List<int>();
            // Each piece that SplitString yields becomes one card number. The list is then sorted
            // ascending, so the order of cards within the suit string does not matter.
            foreach (var cardInSuit in cardsInSuit.SplitString())
            {
                cardnumberList.Add(GetSingleCardNumber(suit, cardInSuit));
            }
            cardnumberList.Sort();
            return cardnumberList;
        }

        private int GetSingleCardNumber(Suit suit, string strCard)
        {
            // The suit picks a block of 13 numbers, starting at 13 × (4 − suit value). The card's
            // position in _cards plus 1 picks the number within that block. The results therefore
            // depend on the Suit enum values and on the order of _cards.
            return 13 * (4 - (int) suit) + _cards.IndexOf(strCard) + 1;
        }

        #endregion
    }
}
