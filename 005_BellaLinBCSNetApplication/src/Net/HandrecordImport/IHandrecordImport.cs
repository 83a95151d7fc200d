/*
 * Contracts for importing hand records from a file into the database and exporting them again,
 * optionally limited to the given section letters, and for turning one text element into a hand.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

public interface IHandrecordImport
{
  Task<HandrecordImportResult> ImportHandrecordsAsync(string importFileName,
      IBwsReader databaseReader, IBwsWriter databaseWriter,
      OptimalContractCalculationOptions optimalContractCalculationOption,
      List<string> sectionLetters = null);
  Task<bool> ExportHandrecordAsync(string exportFilename, IBwsReader databaseReader, List<string> sectionLetters = null);
}

public interface IToHandrecordConverter
{
  BridgeHandrecord ProcessSingleHand(string element);
}
