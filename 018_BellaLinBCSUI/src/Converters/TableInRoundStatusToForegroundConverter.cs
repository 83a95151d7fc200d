/*
 * Chooses a matrix cell text brush by walking the same flag order as the background converter, so
 * each fill has a matching text color. Keys are resolved through that converter's shared Brush
 * helper.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.BCS.UI.Converters;

/// <summary>
/// Maps the same state ladder as the background converter to a theme-resolved foreground brush.
/// Returns a <see cref="Microsoft.UI.Xaml.Media.Brush"/>.
/// </summary>
public class TableInRoundStatusToForegroundConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Null or any other type gives null.
        var cell = value as ObservableTableInRound;
        if (cell == null)
        {
            return null;
        }

        if (cell.IsSitOut)
        {
            return Brush("BcsMatrixSitoutTextBrush");
        }

        if (!cell.IsToBePlayed)
        {
            // A not-scheduled cell and an accepted suspicious result both use the primary text
            // brush.
            return Brush("BcsTextPrimaryBrush");
        }

        if (!cell.IsInProgress)
        {
            return Brush("BcsMatrixNoResultsTextBrush");
        }

        // Irregular cells use the on-dark text brush to pair with the irregular background.
        if (cell.HasIrregularities)
        {
            return Brush("BcsTextOnDarkBrush");
        }

        if (cell.HasAcceptedSuspiciousResult)
        {
            return Brush("BcsTextPrimaryBrush");
        }

        // Nearly finished is tested before finished here too, so foreground and background agree
        // for cells with both flags.
        if (cell.IsNearlyFinished)
        {
            return Brush("BcsMatrixAlmostCompleteTextBrush");
        }

        if (cell.IsFinished)
        {
            return Brush("BcsMatrixCompleteTextBrush");
        }

        if (cell.IsInProgress)
        {
            return Brush("BcsMatrixPartialTextBrush");
        }

        return Brush("BcsMatrixNoResultsTextBrush");
    }

    /// <summary>
    /// Delegating keeps the lookup rule shared: a missing key or a non-brush resource gives null
    /// here as well.
    /// </summary>
    private static Microsoft.UI.Xaml.Media.Brush Brush(string key) =>
        TableInRoundStatusToColorConverter.Brush(key);

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
