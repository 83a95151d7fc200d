using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BM3Infrastructure.Extensions;

public static class HandRecordListExtensions
{
    public static List<BridgeHandrecord> ToBridgeHandrecordsList(this IEnumerable<HandRecordModel> handrecords)
        => handrecords.Select(hr => hr.GetHandrecord()).ToList();
}
