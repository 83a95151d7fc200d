using System.Windows.Input;
using BellaLin.BCS.UI.Viewmodels;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>
/// Print commands for the report views, installed by the host window.
/// </summary>
public static class ReportPrinter
{
    /// <summary>Prints one pair's result sheet for the supplied results item.</summary>
    public static ICommand? PrintPairCommand { get; set; }

    /// <summary>Prints the whole rankings list.</summary>
    public static ICommand? PrintPairsCommand { get; set; }

    /// <summary>Prints the whole section for the supplied scoring group.</summary>
    public static ICommand? PrintSectionCommand { get; set; }

    /// <summary>
    /// Only the single-pair command is checked; the other two may still be null when this is true.
    /// </summary>
    public static bool CanPrint => PrintPairCommand != null;
}
