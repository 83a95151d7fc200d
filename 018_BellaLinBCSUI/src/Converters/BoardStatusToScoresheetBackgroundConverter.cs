/*
 * Picks a background brush for a scoresheet row from a board's status flags. The three brushes are
 * static, so every row shares the same instances and no brush is allocated per call.
 */
using System;
using static BellaLin.BCS.Net.Application.Common.TableDomainData.BoardResultOnTableInRound;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Converters;

public class BoardStatusToScoresheetBackgroundConverter : IValueConverter
{
    private static readonly SolidColorBrush Transparent = new(Colors.Transparent);
        
    // SolidColorBrush with a whiteish pink
    private static readonly SolidColorBrush SuspiciousFill = new(Windows.UI.Color.FromArgb(255, 252, 228, 228));
    private static readonly SolidColorBrush AllayedFill = new(Windows.UI.Color.FromArgb(255, 231, 243, 215));

    public object Convert( object value, Type targetType, object parameter, string language )
    {
        // Non-status values, including null, get Transparent rather than null.
        if ( value is not BoardOnTableInRoundStatus boardStatus )
        {
            return Transparent;
        }

        // Allayed is tested before Suspicious, so a status carrying both gets AllayedFill.
        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Allayed) )
        {
            return AllayedFill;
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Suspicious) )
        {
            return SuspiciousFill;
        }

        return Transparent;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
