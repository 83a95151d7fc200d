/*
 * Reads and writes hand records as comma-separated rows of eighteen fields. The first sixteen are
 * suit holdings in the order North, East, South, West, each as spades, hearts, diamonds and clubs.
 * These are followed by the board number, then dealer and vulnerability joined by a slash or
 * colon. Import parses each row with TextFieldParser, checks the last two fields, and converts
 * every holding with the shared CSV card symbols. Export writes the same column order with every
 * field quoted. Both hooks are driven by the base class's import and export methods.
 */
using System.Text.RegularExpressions;
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using Microsoft.VisualBasic.FileIO;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

// ReSharper disable once InconsistentNaming
public class CsvHandrecordImporterExporter : HandrecordImporterBase, IHandrecordImport
{
    /// <summary>
    /// Column indexes into the array returned by ReadFields. CreateExportContent writes its columns
    /// in this same order, so a change here has to be matched there.
    /// </summary>
    private const int NorthSpadesField = 0;
    private const int NorthHeartsField = 1;
    private const int NorthDiamondsField = 2;
    private const int NorthClubsField = 3;
    private const int EastSpadesField = 4;
    private const int EastHeartsField = 5;
    private const int EastDiamondsField = 6;
    private const int EastClubsField = 7;
    private const int SouthSpadesField = 8;
    private const int SouthHeartsField = 9;
    private const int SouthDiamondsField = 10;
    private const int SouthClubsField = 11;
    private const int WestSpadesField = 12;
    private const int WestHeartsField = 13;
    private const int WestDiamondsField = 14;
    private const int WestClubsField = 15;
    private const int BoardNumberField = 16;
    private const int DealerAndVulnerabilityField = 17;

    /// <summary>
    /// Takes a dealer letter from N, O, E, Z, S or W, then a slash or colon, then one of the listed
    /// vulnerability tokens. The pattern is not anchored and is matched with IgnoreCase, so text
    /// may surround the match and "n:none" is accepted just like "N:None".
    /// </summary>
    private const string DealerAndVulnerabilityRegex = "(?<dealer>[NnOoEeZzSsWw])[\\/:](?<vulnerability>(NZ)|(OW)|(NS)|(EW)|(-)|(None)|(Niem.)|(All(en)?)|(Al))";

    public CsvHandrecordImporterExporter()
    {
    }

    /// <summary>
    /// Builds one record per data row. A single bad row throws and ends the whole import, so no
    /// partial list is ever returned.
    /// </summary>
    protected override IEnumerable<BridgeHandrecord> ExtractToHandrecords(string fileName)
    {
        PlayerDirection dealer = PlayerDirection.North;
        VulnerabilityFlags vuln = VulnerabilityFlags.None;
        var res = new List<BridgeHandrecord>();
        using (var parser = new TextFieldParser(fileName))
        {
            // Lines that begin with "#" are treated as comments and never reach ReadFields.
            parser.CommentTokens = new string[] { "#" };
            parser.SetDelimiters(",");
            // Strips the double quotes that CreateExportContent puts around every field, so
            // exported values come back without quotes.
            parser.HasFieldsEnclosedInQuotes = true;
            CardSymbols symbols = CardSymbols.CsvSymbols();

            while (!parser.EndOfData)
            {
                // Process row
                var record = new BridgeHandrecord();
                var fields = parser.ReadFields()!;
                // The dealer/vulnerability column is read before any other, so a row with fewer
                // than eighteen fields fails here with an index error.
                var match = Regex.Match(fields[DealerAndVulnerabilityField], DealerAndVulnerabilityRegex,
                    RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    // Group values are upper-cased before translation, so a cell "w/all" reaches
                    // the translators as "W" and "ALL".
                    dealer = HandrecordImportSupport.TranslateDealer(
                        match.Groups["dealer"].Value.ToUpper());
                    vuln = HandrecordImportSupport.TranslateVulnerability(
                        match.Groups["vulnerability"].Value.ToUpper());
                }
                else
                {
                    // The message names the column index, 17, and not the row, so it does not
                    // point to which line failed.
                    throw new
                        InvalidOperationException($"The dealer and vulnerability could not be extracted from field {DealerAndVulnerabilityField}");
                }

                string? boardnumber = fields[BoardNumberField];
                try
                {
                    // int.Parse accepts surrounding whitespace and a sign, so " 7 " gives 7 and
                    // "-3" gives -3. Any other failure, such as "" or "7a", is rethrown as
                    // InvalidOperationException without the inner exception.
                    record.BoardNumber = int.Parse(boardnumber);
                }
                catch (Exception)
                {
                    throw new
                        InvalidOperationException("Invalid value for boardnumber");
                }

                // Dealer and vulnerability come from the column text, even if they differ from
                // what the board number would imply.
                record.Vulnerability = vuln;
                record.Dealer = dealer;

                #region north

                // Each suit cell is split into individual cards using the CSV symbol set, and the
                // resulting list is stored through SetCard.
                record.NorthSpades = BridgeHandrecord.SetCard(fields[NorthSpadesField]
                    .ToIndividualCards(symbols)
                    .ToList());


                record.NorthHearts = BridgeHandrecord.SetCard(fields[NorthHeartsField]
                    .ToIndividualCards(symbols).ToList());

                record.NorthDiamonds = BridgeHandrecord.SetCard(fields[NorthDiamondsField]
                    .ToIndividualCards(symbols).ToList());

                record.NorthClubs = BridgeHandrecord.SetCard(fields[NorthClubsField]
                    .ToIndividualCards(symbols).ToList());


                #endregion

                #region east

                record.EastSpades = BridgeHandrecord.SetCard(fields[EastSpadesField]
                    .ToIndividualCards(symbols).ToList());


                record.EastHearts = BridgeHandrecord.SetCard(fields[EastHeartsField]
                    .ToIndividualCards(symbols).ToList());

                record.EastDiamonds = BridgeHandrecord.SetCard(fields[EastDiamondsField]
                    .ToIndividualCards(symbols).ToList());

                record.EastClubs = BridgeHandrecord.SetCard(fields[EastClubsField]
                    .ToIndividualCards(symbols).ToList());


                #endregion

                #region south 

                record.SouthSpades = BridgeHandrecord.SetCard(fields[SouthSpadesField]
                    .ToIndividualCards(symbols).ToList());


                record.SouthHearts = BridgeHandrecord.SetCard(fields[SouthHeartsField]
                    .ToIndividualCards(symbols).ToList());

                record.SouthDiamonds = BridgeHandrecord.SetCard(fields[SouthDiamondsField]
                    .ToIndividualCards(symbols).ToList());

                record.SouthClubs = BridgeHandrecord.SetCard(fields[SouthClubsField]
                    .ToIndividualCards(symbols).ToList());


                #endregion

                #region west 
                record.WestSpades = BridgeHandrecord.SetCard(fields[WestSpadesField]
                    .ToIndividualCards(symbols).ToList());

                record.WestHearts = BridgeHandrecord.SetCard(fields[WestHeartsField]
                    .ToIndividualCards(symbols).ToList());

                record.WestDiamonds = BridgeHandrecord.SetCard(fields[WestDiamondsField]
                    .ToIndividualCards(symbols).ToList());

                record.WestClubs = BridgeHandrecord.SetCard(fields[WestClubsField]
                    .ToIndividualCards(symbols).ToList());
                #endregion

                // A record is added only after all eighteen fields have been converted.
                res.Add(record);
            }
        }

        return res;
    }

    /// <summary>
    /// Converts the database models to hand records and renders one line per record. Every field is
    /// wrapped in double quotes, fields are separated by commas, and there is no comma after the
    /// last field.
    /// </summary>
    protected override List<string> CreateExportContent(List<HandRecordModel> handrecords)
    {
        List<BridgeHandrecord> balRecords = handrecords.ToBridgeHandrecordsList();
        var content = new List<string>();
        foreach (BridgeHandrecord? handrecord in balRecords)
        {
            var line = "";
            // The sixteen suit columns follow the same North, East, South, West and
            // spades-to-clubs order as the import constants.
            line += "\"" + handrecord.NorthSpades.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.NorthHearts.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.NorthDiamonds.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.NorthClubs.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.EastSpades.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.EastHearts.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.EastDiamonds.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.EastClubs.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.SouthSpades.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.SouthHearts.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.SouthDiamonds.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.SouthClubs.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.WestSpades.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.WestHearts.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.WestDiamonds.ToSuitString(CardSymbols.CsvSymbols()) + "\",";
            line += "\"" + handrecord.WestClubs.ToSuitString(CardSymbols.CsvSymbols()) + "\",";

            // The board number is written as a plain decimal in quotes.
            line += "\"";
            line += handrecord.BoardNumber.ToString();
            line += "\",";
            line += "\"";
             // Dealer and vulnerability are derived from the board number through the compact
             // English descriptors, not read from the record's Dealer and Vulnerability
             // properties. A record whose stored values differ is therefore exported with the
             // values implied by its board number.
             line += EnglishCompactPlayerDirectionDescriptor.Instance.GetDescription(handrecord.BoardNumber.ToInteger().GetDealer());
            line += "/";
             line += EnglishCompactVulnerabilityDescriptor.Instance.GetDescription(handrecord.BoardNumber.Vulnerability());
            line += "\"";

            // Lines carry no line break of their own; ExportHandrecordAsync decides how they are
            // separated.
            content.Add(line);
        }

        return content;
    }
}
