/*
 * Reads the hand blocks from the start of the record, at offset zero.
 */
namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
  public class DgeToHandrecordConverter : DgeDupToHandrecordConverter
  {
    public DgeToHandrecordConverter()
    {
      _firstRelevantPosition = 0;
    }
  }
}
