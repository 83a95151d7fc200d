/*
 * Picks a matrix cell background by testing the cell's status flags in a fixed priority order and
 * resolving the chosen key from application resources. The first match wins, in this order:
 * sit-out, not scheduled, not in progress, irregularities, accepted suspicious result, nearly
 * finished, finished. The static Brush lookup is shared with the foreground converter.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.BCS.UI.Converters;

/// <summary>
/// Maps a table's matrix-cell status flags to a theme-resolved background brush.
/// Returns a <see cref="Microsoft.UI.Xaml.Media.Brush"/>.
/// </summary>
public class TableInRoundStatusToColorConverter : IValueConverter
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
            return Brush("BcsMatrixSitoutBackgroundBrush");
        }

        if (!cell.IsToBePlayed)
        {
            return Brush("BcsMatrixNotScheduledBackgroundBrush");
        }

        // A cell not in progress returns here before the irregularity or completion flags are
        // read, so such flags never color it.
        if (!cell.IsInProgress)
        {
            return Brush("BcsMatrixNoResultsBackgroundBrush");
        }

        // Irregularities outrank a suspicious result and both completion states.
        if (cell.HasIrregularities)
        {
            return Brush("BcsMatrixIrregularBackgroundBrush");
        }

        if (cell.HasAcceptedSuspiciousResult)
        {
            return Brush("BcsMatrixSuspiciousAcceptedBackgroundBrush");
        }

        // Nearly finished is tested before finished, so a cell with both flags gets the
        // almost-complete brush.
        if (cell.IsNearlyFinished)
        {
            return Brush("BcsMatrixAlmostCompleteBackgroundBrush");
        }

        if (cell.IsFinished)
        {
            return Brush("BcsMatrixCompleteBackgroundBrush");
        }

        if (cell.IsInProgress)
        {
            return Brush("BcsMatrixPartialBackgroundBrush");
        }

        return Brush("BcsMatrixNoResultsBackgroundBrush");
    }

    internal static Microsoft.UI.Xaml.Media.Brush Brush(string key)
    {
        // A missing key and a resource that is not a Brush both yield null, leaving the bound
        // property without a brush.
        if (Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue(key, out var v)
            && v is Microsoft.UI.Xaml.Media.Brush b)
        {
            return b;
        }

        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
