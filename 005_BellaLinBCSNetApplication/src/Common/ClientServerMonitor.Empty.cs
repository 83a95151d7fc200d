using System.Collections.Concurrent;
using System.Text.Json;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Common
{
  public partial class ClientServerMonitor
  {
  }
}
