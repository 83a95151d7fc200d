/*
 * Maps short text codes found in handrecord files onto the bridge domain enums for dealer,
 * denomination and vulnerability, and picks the importer/exporter class that matches a file
 * extension. The methods are static, share no state and can be called in any order. The extension
 * constants are the keys the factory switch compares against once it has normalised its input.
 */
using System;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    /// <summary>
    /// Static helper class for Handrecord Import/Export
    /// </summary>
    public static class HandrecordImportSupport
    {
        

        /// <summary>
        /// The extension for CSV files
        /// </summary>
        public const string Extension_Csv = ".csv";

        /// <summary>
        /// The extension for PBN files
        /// </summary>
        public const string Extension_Pbn = ".pbn";

        /// <summary>
        /// The extension for BRI files
        /// </summary>
        public const string Extension_Bri = ".bri";

        /// <summary>
        /// The extension for DGE files
        /// </summary>
        public const string Extension_Dge = ".dge";

        /// <summary>
        /// The extension for DUP files
        /// </summary>
        public const string Extension_Dup = ".dup";

        /// <summary>
        /// Translates the directionstring to the player direction.
        /// </summary>
        /// <param name="dealerString">The dealerstring.</param>
        /// <exception cref="System.InvalidOperationException">Invalid directionstring</exception>
        public static PlayerDirection TranslateDealer(string dealerString)
        {
            // Matching is case-sensitive. "N", "E", "S" and "W" are accepted, plus "O" as an
            // alternative letter for East and "Z" for South. Lowercase letters, an empty string,
            // null or any other text reach the default branch and throw InvalidOperationException.
            PlayerDirection playerDirection;
            switch (dealerString)
            {
                case "N":
                    playerDirection = PlayerDirection.North;
                    break;
                case "E":
                case "O":
                    playerDirection = PlayerDirection.East;
                    break;
                case "S":
                case "Z":
                    playerDirection = PlayerDirection.South;
                    break;
                case "W":
                    playerDirection = PlayerDirection.West;
                    break;
                default:
                    throw new InvalidOperationException("Invalid directionstring");
            }
            return playerDirection;
        }

        /// <summary>
        /// Translates the denomination to the desired value.
        /// </summary>
        /// <param name="denominationString">The denomination string.</param>
        public static Denomination TranslateDenomination(string denominationString)
        {
            // Unlike TranslateDealer, unknown text here does not throw. It falls out of the switch
            // and returns default(Denomination), the enum's zero value, so a bad code cannot be
            // told apart from whichever member has that value. Null takes the same path.
            Denomination denomination = default;
            // Each suit accepts upper and lower case, and diamonds and clubs also accept the
            // alternative letters R and K.
            switch (denominationString)
            {
                case "S":
                case "s":
                    denomination = Denomination.Spades;
                    break;
                case "H":
                case "h":
                    denomination = Denomination.Hearts;
                    break;
                case "D":
                case "R":
                case "d":
                case "r":
                    denomination = Denomination.Diamonds;
                    break;
                case "C":
                case "K":
                case "c":
                case "k":
                    denomination = Denomination.Clubs;
                    break;
                case "NT":
                case "nt":
                // In this method "N" means no trump, while TranslateDealer reads the same letter
                // as North. Only the choice of method decides the meaning.
                case "N":
                case "n":
                    denomination = Denomination.NoTrump;
                    break;
            }
            return denomination;
        }

        /// <summary>
        /// Translates the vulnerability string to the correct combination of vulnerability flags.
        /// </summary>
        /// <param name="vulnerabilityString">The vulnerability string.</param>
        public static VulnerabilityFlags TranslateVulnerability(string vulnerabilityString)
        {
            // Upper-casing first makes the match case-insensitive, so "ns", "Ns" and "NS" all give
            // North-South. A null string throws NullReferenceException at ToUpper. Unknown text
            // returns default(VulnerabilityFlags).
            VulnerabilityFlags vulnerabilityFlags = default;
            switch (vulnerabilityString.ToUpper())
            {
                case "-":
                case "NIEM.":
                case "NONE":
                case "LOVE":
                    vulnerabilityFlags = VulnerabilityFlags.None;
                    break;
                case "NZ":
                case "NS":
                    vulnerabilityFlags = VulnerabilityFlags.VulnerableNorthSouth;
                    break;
                case "OW":
                case "EW":
                    vulnerabilityFlags = VulnerabilityFlags.VulnerableEastWest;
                    break;
                case "ALLEN":
                case "ALL":
                case "AL":
                case "BOTH":
                    // There is no single member for both sides vulnerable, so both sides is built
                    // by OR-ing the North-South and East-West flags.
                    vulnerabilityFlags = VulnerabilityFlags.VulnerableNorthSouth | VulnerabilityFlags.VulnerableEastWest;
                    break;
            }
            return vulnerabilityFlags;
        }

        /// <summary>
        /// Gets the handrecord import exporter by extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <exception cref="System.ArgumentException">Unknown handrecordfile extension.</exception>
        public static IHandrecordImport GetHandrecordImporterExporterByExtension(string extension)
        {
            // Lower-casing makes ".PBN" and ".pbn" select the same importer. A null extension
            // throws NullReferenceException here.
            extension = extension.ToLower();
            // EnsurePrefix(".") is applied so the value is compared in the dotted form that the
            // Extension_ constants use.
            extension = extension.EnsurePrefix(".");
            // Each call returns a new instance. Any extension outside the five constants throws
            // ArgumentException.
            switch (extension)
            {
                case Extension_Csv:
                    return new CsvHandrecordImporterExporter();
                case Extension_Pbn:
                    return new PbnHandrecordImporterExporter();
                case Extension_Dup:
                    return new DupHandrecordImporterExporter();
                case Extension_Bri:
                    return new BriHandrecordImporterExporter();
                case Extension_Dge:
                    return new DgeHandrecordImporterExporter();
                default:
                    throw new ArgumentException("Unknown handrecordfile extension.");
            }
        }
    }
}
