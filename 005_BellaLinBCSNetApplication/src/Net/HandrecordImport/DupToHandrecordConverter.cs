/*
 * Reads the hand blocks after the first 78 characters of the record.
 */
namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
  public class DupToHandrecordConverter : DgeDupToHandrecordConverter
  {
    public DupToHandrecordConverter()
    {
      _firstRelevantPosition = 78;
    }
  }
}
