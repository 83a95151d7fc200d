/*
 * Carries the outcome of a hand record import: a success flag, insert and update counts, whether
 * evaluations were calculated, and the imported records.
 */
using System.Collections.Generic;
using BellaLin.Bridge.Net5.Domain;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
  public struct HandrecordImportResult
  {
    public bool Success;
    public int NumberOfInsertedHandrecords;
    public int NumberOfUpdatedHandrecords;
    public bool EvaluationsCalculated;
    public List<BridgeHandrecord> ImportedHandrecords;

    /// <summary>
    /// default(HandrecordImportResult) and array elements skip this constructor, which leaves
    /// ImportedHandrecords null.
    /// </summary>
    public HandrecordImportResult()
    {
      Success = false;
      NumberOfInsertedHandrecords = 0;
      NumberOfUpdatedHandrecords = 0;
      EvaluationsCalculated = false;
      ImportedHandrecords = new List<BridgeHandrecord>();
    }
  }
}
