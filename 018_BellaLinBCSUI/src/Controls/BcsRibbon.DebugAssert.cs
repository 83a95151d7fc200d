using System.CodeDom;
using System.Diagnostics;

using BellaLin.BCS.UI.Viewmodels;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using WinRT;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// Ribbon-bar for navigation
/// </summary>
public sealed partial class BcsRibbon : UserControl
{
    /// <summary>
    /// Issue debug output if <paramref name="condition"/> evaluates to <c>False</c>
    /// </summary>
    /// <param name="condition">condition that must be <c>True</c></param>
    /// <param name="message">debug message</param>
    [Conditional("DEBUG")]
    [StackTraceHidden]
    private static void _Assert(bool condition, string message = "")
    {
        // The check and break are compiled only in DEBUG builds; release builds drop every call,
        // so the condition must not carry side effects.
        if (!condition)
        {
            // Breaks even without an attached debugger, which may prompt to attach one.
            Debugger.Break();
        }
    }
}
