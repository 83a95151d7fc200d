/*
 * A Pager that adds no behaviour, so it has only the base launch bookkeeping.
 */
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net.Pagers;

public class MockPager:Pager
{
  public MockPager(string id) : base(id)
  {
   
  }
}
