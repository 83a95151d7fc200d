using BellaLin.Framework.Net5.Commands;
using Microsoft.UI.Xaml.Data;
using System;
using static BellaLin.Framework.Net5.Commands.BellaLinColours;

namespace BellaLin.Framework.WinUI.Converters.Obsolete
{
    /// <summary>
    /// Internal and memberless. It offers nothing to call or bind.
    /// </summary>
    internal class IdToStatusEnumConverter
    {
    }
}
