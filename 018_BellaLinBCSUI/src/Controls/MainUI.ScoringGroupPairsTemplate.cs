/*
 * Builds a WinUI item template from a XAML string the first time it is needed and keeps it in a
 * field, so later reads reuse the same object. The template nests lists: a scoring group's pairs,
 * each pair's rounds and each round's boards. Each binding resolves against the item one level up.
 */
using System;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Extensions;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : UserControl
{
    /// <summary>
    /// Null until ScoringGroupPairsTemplate is first read. If the load yields null, the field stays
    /// null and the next read tries the load again.
    /// </summary>
    private DataTemplate scoringGroupPairsTemplate;

    /// <summary>
    /// Template for a scoring group: lists its pairs, each pair expandable to its rounds,
    /// each round showing the table, the pair labels, the pair names and the boards.
    /// </summary>
    private DataTemplate ScoringGroupPairsTemplate => scoringGroupPairsTemplate ??= CreateScoringGroupPairsTemplate();

    /// <summary>
    /// Static and uncached, so each call parses the XAML again and returns a new template.
    /// </summary>
    private static DataTemplate CreateScoringGroupPairsTemplate()
    {
        // Doubled quotes are escaped quotes in this verbatim string. The default namespace is
        // declared because XamlReader.Load needs it. The string declares no resources, so
        // BoolToVisConverter must be found in resources outside it. Grid.Row sets each child's
        // place, so the boards list being written first has no effect on layout. The boards list
        // has no item template.
        const string xaml = @"
<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">
    <ItemsControl ItemsSource=""{Binding Pairs}"">
        <ItemsControl.ItemTemplate>
            <DataTemplate>
                <Expander HorizontalAlignment=""Stretch"" HorizontalContentAlignment=""Stretch"">
                    <Expander.Header>
                        <StackPanel Orientation=""Horizontal"" Spacing=""8"">
                            <TextBlock Text=""{Binding PairLabel}"" />
                            <TextBlock Text=""{Binding Pairname}"" />
                        </StackPanel>
                    </Expander.Header>
                    <ItemsControl ItemsSource=""{Binding Rounds}"">
                        <ItemsControl.ItemTemplate>
                            <DataTemplate>
                                <Grid>
                                    <Grid.RowDefinitions>
                                        <RowDefinition Height=""Auto"" />
                                        <RowDefinition Height=""Auto"" />
                                        <RowDefinition Height=""Auto"" />
                                    </Grid.RowDefinitions>
                                    <ItemsControl Grid.Row=""2"" ItemsSource=""{Binding Boards}"" />
                                    <StackPanel Grid.Row=""1"" Orientation=""Horizontal"" Spacing=""8""
                                                Visibility=""{Binding HasPairNames, Converter={StaticResource BoolToVisConverter}}"">
                                        <TextBlock Text=""{Binding NorthSouthPairNames}"" />
                                        <TextBlock Text=""{Binding EastWestPairNames}"" />
                                    </StackPanel>
                                    <StackPanel Grid.Row=""0"" Orientation=""Horizontal"" Spacing=""8"">
                                        <TextBlock Text=""{Binding RoundNumber}"" />
                                        <TextBlock Text=""{Binding TableNumber}"" />
                                        <TextBlock Text=""{Binding NorthSouthPairLabel}"" />
                                        <TextBlock Text=""{Binding EastWestPairLabel}"" />
                                    </StackPanel>
                                </Grid>
                            </DataTemplate>
                        </ItemsControl.ItemTemplate>
                    </ItemsControl>
                </Expander>
            </DataTemplate>
        </ItemsControl.ItemTemplate>
    </ItemsControl>
</DataTemplate>";
        // The "as" cast gives null if the root element is not a DataTemplate.
        return XamlReader.Load(xaml) as DataTemplate;
    }
}
