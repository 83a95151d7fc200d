/*
 * Maps a board's status flags to a brush for binding. Convert tests the flags in a fixed priority
 * order and returns a new SolidColorBrush for the first test that matches. A status carrying
 * several flags therefore gets the colour of the earliest test. A value that is not a
 * BoardOnTableInRoundStatus yields null.
 */
using System;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using static BellaLin.BCS.Net.Application.Common.TableDomainData.BoardResultOnTableInRound;

namespace BellaLin.BCS.UI.Converters;

public class BoardStatusToColorConverter : IValueConverter
{
    public object  Convert( object value, Type targetType, object parameter, string language )
    {
        if (!(value is BoardOnTableInRoundStatus))
        {
            return null;
        }

        var boardStatus = (BoardOnTableInRoundStatus)value;



        // Notes or NoConflict win over every other flag. For example, HasResult together with
        // HasNotes still gives light grey.
        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.HasNotes) || boardStatus.HasFlag(BoardOnTableInRoundStatus.NoConflict) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.LightGray);
           
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.HasResult) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.White);
           
        }

        // A status that reaches this point without HasNoResult is salmon. The Allayed, Suspicious
        // and Assumed tests below therefore only see statuses that have HasNoResult set.
        if ( ! boardStatus.HasFlag(BoardOnTableInRoundStatus.HasNoResult) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.Salmon);
            
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Allayed) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.GreenYellow);
            
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Suspicious) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.Orange);
            
        }

        if ( boardStatus.HasFlag(BoardOnTableInRoundStatus.Assumed) )
        {
            return new SolidColorBrush(Microsoft.UI.Colors.BlueViolet);
           
        }

       // Reached when HasNoResult is set but none of Allayed, Suspicious or Assumed is.
       return new SolidColorBrush(Microsoft.UI.Colors.LightGreen);
       
    }

    public object  ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }
}
