using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class ServerContentControl
    {
        // Layout of a table in a round, with the boards played at that table.
        private const string TableInRoundTemplateXaml = @"
<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
              xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
              xmlns:controls=""using:BellaLin.BCS.UI.Controls""
              xmlns:framework=""using:BellaLin.Framework.WinUI.Controls"">
    <StackPanel>
        <ItemsControl ItemsSource=""{Binding Boards}"">
            <ItemsControl.ItemTemplate>
                <DataTemplate>
                    <Grid Background=""{Binding Status, Converter={StaticResource ScoresheetBgConverter}}"">
                        <Grid.ColumnDefinitions>
                            <ColumnDefinition Width=""Auto""/>
                            <ColumnDefinition Width=""Auto""/>
                            <ColumnDefinition Width=""Auto""/>
                            <ColumnDefinition Width=""Auto""/>
                        </Grid.ColumnDefinitions>
                        <FlyoutBase.AttachedFlyout>
                            <framework:CloseableFlyout>
                                <controls:BoardDetailControl x:Name=""tableRowBoardDetail""
                                                             Viewmodel=""{Binding SelectedBoardDetail}""
                                                             Visibility=""{Binding ShowBoardDetail, Converter={StaticResource BoolToVisConverter}}""/>
                            </framework:CloseableFlyout>
                        </FlyoutBase.AttachedFlyout>
                        <TextBlock Grid.Column=""0""
                                   Text=""{Binding BoardLabel}""
                                   Foreground=""{Binding Status, Converter={StaticResource ScoresheetFgConverter}}""/>
                        <TextBlock Grid.Column=""1""
                                   Text=""{Binding Contract}""
                                   Foreground=""{Binding Status, Converter={StaticResource ScoresheetFgConverter}}""/>
                        <TextBlock Grid.Column=""2""
                                   Text=""{Binding ResultDescription}""
                                   Foreground=""{Binding Status, Converter={StaticResource ScoresheetFgConverter}}""/>
                        <TextBlock Grid.Column=""3""/>
                    </Grid>
                </DataTemplate>
            </ItemsControl.ItemTemplate>
        </ItemsControl>
        <TextBlock Visibility=""{Binding HasPairNames, Converter={StaticResource BoolToVisConverter}}"">
            <Run Text=""{Binding NorthSouthPairNames}""/>
            <Run Text=""{Binding EastWestPairNames}""/>
        </TextBlock>
        <TextBlock>
            <Run Text=""{Binding NorthSouthPairLabel}""/>
            <Run Text=""{Binding EastWestPairLabel}""/>
        </TextBlock>
        <TextBlock>
            <Run Text=""{Binding RoundNumber}""/>
            <Run Text=""{Binding TableNumber}""/>
        </TextBlock>
    </StackPanel>
</DataTemplate>";

        private DataTemplate tableInRoundTemplate;

        private DataTemplate TableInRoundTemplate =>
            tableInRoundTemplate ??= (DataTemplate)XamlReader.Load(TableInRoundTemplateXaml);
    }
}
