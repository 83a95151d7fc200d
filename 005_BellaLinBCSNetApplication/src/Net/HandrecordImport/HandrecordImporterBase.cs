/*
 * Holds the shared workflow for hand record files, with subclasses supplying only
 * ExtractToHandrecords and CreateExportContent. Import extracts the records, optionally calculates
 * optimal contracts, and saves them for a set of sections. Export reads each section's records,
 * renders them through the subclass hook, and writes one file per section that has records.
 * ReadToList and ReadToString are helpers for subclasses that read raw file content.
 */
using System.Text;
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
    public abstract class HandrecordImporterBase
    {
        /// <summary>
        /// The thirteen rank characters, highest first.
        /// </summary>
        protected readonly string _cards = "AKQJT98765432";

        /// <summary>
        /// Static, so every importer instance shares one logger.
        /// </summary>
        protected static readonly ILoggingService Logger = LoggingProvider.GetLogger("ErrLog.log");

        public async Task<HandrecordImportResult> ImportHandrecordsAsync(string importFileName, IBwsReader databaseReader,
            IBwsWriter databaseWriter, OptimalContractCalculationOptions optimalContractCalculationOption,
            List<string>? sectionLetters = null)
        {
            sectionLetters ??= new List<string>();
            var result = new HandrecordImportResult();
            // The records are materialized once, so the same list is both reported and saved.
            // Exceptions from extraction are not caught here and reach the caller.
            var handrecords = ExtractToHandrecords(importFileName).ToList();
            result.ImportedHandrecords = handrecords;

            if (optimalContractCalculationOption is OptimalContractCalculationOptions.OverwriteImported or OptimalContractCalculationOptions.OverwriteImportedAndLocal)
            {
                try
                {
                    // OverwriteImported recalculates every record, while OverwriteImportedAndLocal
                    // only recalculates records without calculated optimal tricks. Any other
                    // option skips the calculation entirely.
                    var handrecordsToCalculate = optimalContractCalculationOption == OptimalContractCalculationOptions.OverwriteImported
                        ? handrecords
                        : handrecords.Where(hr => !hr.HasCalculatedOptimalTricks()).ToList();

                    await HandRecordHelper.CalculateOptimalContracts(handrecordsToCalculate, null, true);
                    result.EvaluationsCalculated = true;
                }
                catch (Exception ex)
                {
                    // A failed calculation is only logged, and EvaluationsCalculated is not set.
                    // The records are still saved below.
                    Logger.Error("Error in calculation of handevaluations.");
                    Logger.Error(ex);
                }
            }

            // A null list and an empty list both mean every section letter from the database
            // mapping.
            if (!sectionLetters.Any())
            {
                sectionLetters = databaseReader.GetSectionMapping().GetSectionLetters().ToList();
            }

            // The same record list is written for every section letter.
            SaveRecordsResult saveResult = databaseWriter.AddOrUpdateHandrecords(sectionLetters, handrecords);
            result.Success = saveResult.Success;
            result.NumberOfInsertedHandrecords = saveResult.NumberOfInsertedRecords;
            result.NumberOfUpdatedHandrecords = saveResult.NumberOfUpdatedRecords;
            return result;
        }

        public async Task<bool> ExportHandrecordAsync(string exportFilepath, IBwsReader databaseReader, List<string>? sectionLetters = null)
        {
            try
            {
                if (sectionLetters == null)
                {
                    // Only null triggers the lookup. An empty list writes no file, yet the method
                    // still returns true.
                    sectionLetters = await Task.Run(() => databaseReader.GetSectionMapping().GetSectionLetters().ToList());
                }

                string extension = Path.GetExtension(exportFilepath);

                foreach (string letter in sectionLetters)
                {
                    var handrecordsResult = await Task.Run(() => databaseReader.GetHandrecordsForSection(letter));

                    if (handrecordsResult.Any())
                    {
                        var handrecords = handrecordsResult.OrderBy(hr => hr.BoardNumberId).ToList();
                        var content = CreateExportContent(handrecords);
                        string sfilepath = exportFilepath;

                        // This checks the number of letters requested, not the number of sections
                        // that have records. With "hands.csv" and letters A and B, the files are
                        // "handsA.csv" and "handsB.csv". A path with no extension simply gets the
                        // letter appended.
                        if (sectionLetters.Count() > 1)
                        {
                            // add sectionletter at the end of the filename, before the extension
                            sfilepath = sfilepath.Substring(0, sfilepath.Length - extension.Length) + letter + extension;
                        }

                        using (var sw = new StreamWriter(sfilepath))
                        {
                            foreach (string? line in content)
                            {
                                // A single line is written with no trailing newline. With more
                                // lines, every line, including the last, ends with a newline.
                                if (content.Count == 1)
                                {
                                    sw.Write(line);
                                }
                                else
                                {
                                    sw.WriteLine(line);
                                }
                            }

                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure stops the loop and returns false. Files already written for earlier
                // sections are left in place.
                Logger.Error(e);
                return false;
            }

            return true;
        }

        protected abstract List<string> CreateExportContent(List<HandRecordModel> handrecords);

        protected IEnumerable<string> ReadToList(string fileName, int chunksize)
        {
            var strings = new List<string>();
            using (var bigBinaryReader = new BinaryReader(File.Open(fileName, FileMode.Open)))
            {
                long fileLength = bigBinaryReader.BaseStream.Length;
                while (bigBinaryReader.BaseStream.Position < fileLength)
                {
                    // Each chunk decodes up to chunksize bytes as ASCII, and the last chunk may be
                    // shorter. For example, a 10-byte file read with a chunksize of 4 gives chunks
                    // of 4, 4 and 2 bytes.
                    string chunk = Encoding.ASCII.GetString(bigBinaryReader.ReadBytes(chunksize));
                    strings.Add(chunk);
                }
            }

            return strings;
        }

        protected string ReadToString(string fileName)
        {
            using (var reader = new StreamReader(File.Open(fileName, FileMode.Open)))
            {
                // Returns only the first line of the file. For an empty file ReadLine returns
                // null, despite the non-null annotation.
                return reader.ReadLine()!;
            }
        }

        protected abstract IEnumerable<BridgeHandrecord> ExtractToHandrecords(string fileName);
    }
}
