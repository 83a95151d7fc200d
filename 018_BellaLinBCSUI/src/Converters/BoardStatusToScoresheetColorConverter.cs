/*
 * Picks a brush for a scoresheet entry from a board's status flags. It uses the same test order as
 * BoardStatusToColorConverter but different colours for Allayed, Suspicious, Assumed and the
 * fallback. A new brush is allocated on every call, and non-status input yields null.
 */
using System;
using static BellaLin.BCS.Net.Application.Common.TableDomainData.BoardResultOnTableInRound;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters;

public class BoardStatusToScoresheetColorConverter : IValueConverter
{
    public object Convert( object value, Type targetType, object parameter, string language )
    {
        if( value is not BoardOnTableInRoundStatus boardStatus )
        {
            return null;
        }

        // Notes or NoConflict take priority over every other flag and give light grey.
        if (boardStatus.HasFlag(BoardOnTableInRoundStatus.HasNotes) || boardStatus.HasFlag(BoardOnTableInRoundStatus.NoConflict))
        {
            return new SolidColorBrush(Microsoft.UI.Colors.LightGray);
        }

        if (boardStatus.HasFlag(BoardOnTableInRoundStatus.HasResult))
        {
            return new SolidColorBrush(Microsoft.UI.Colors.White);
        }

        // Without HasNoResult the result is salmon, so only statuses with HasNoResult reach the
        // Allayed, Suspicious and Assumed checks.
        if (!boardStatus.HasFlag(BoardOnTableInRoundStatus.HasNoResult))
        {
            return new SolidColorBrush(Microsoft.UI.Colors.Salmon);
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Allayed) )
        {
            return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 46, 125, 50));
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Suspicious) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.Red);
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Assumed) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.Blue);
        }

        // Black is the fallback when HasNoResult is set and none of the three later flags is.
        return new SolidColorBrush(Microsoft.UI.Colors.Black);
    }

    public object ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }
}
