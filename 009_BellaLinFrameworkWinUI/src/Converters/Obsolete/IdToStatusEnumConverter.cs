/*
 * Declares an internal class that has no members, state or behavior.
 */
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.Framework.WinUI.Converters.Obsolete
{
    internal class IdToStatusEnumConverter
    {
    }
}
