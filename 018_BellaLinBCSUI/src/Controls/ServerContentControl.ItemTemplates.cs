/*
 * Builds the item templates for the server content lists by parsing XAML text at runtime. Each
 * Create method passes its markup body to LoadTemplate, which wraps it in a DataTemplate root and
 * parses it. All bindings are one-way, so the shown text follows property changes on the bound
 * item.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using WinRT;
using Windows.UI;
using BellaLin.BCS.UI.Viewmodels;
using Tables = BellaLin.BCS.UI.Viewmodels.ObservableTable;
using Windows.ApplicationModel.DataTransfer;
using BellaLin.BCS;

namespace BellaLin.BCS.UI.Controls
{
   public sealed partial class ServerContentControl : UserControl
   {
        /// <summary>
        /// XamlReader.Load needs the default presentation namespace declared on the root element,
        /// or the markup will not parse.
        /// </summary>
        private const string TemplateNamespaces =
            "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
            "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"";

        // Item layout for an ObservablePair: the pair label followed by the pair name.
        private static DataTemplate CreatePairTemplate()
        {
            return LoadTemplate(
                "<Grid>" +
                    "<Grid.ColumnDefinitions>" +
                        "<ColumnDefinition Width=\"Auto\"/>" +
                        "<ColumnDefinition Width=\"*\"/>" +
                    "</Grid.ColumnDefinitions>" +
                    "<TextBlock Grid.Column=\"0\" Text=\"{Binding PairLabel, Mode=OneWay}\"/>" +
                    "<TextBlock Grid.Column=\"1\" Text=\"{Binding Pairname, Mode=OneWay}\"/>" +
                "</Grid>");
        }

        // Item layout for an ObservableSection: a marker shown while the section is selected, and its letter.
        private static DataTemplate CreateSectionTemplate()
        {
            // The button has no content. Only its visibility changes, following
            // IsParticipantSectionSelected.
            return LoadTemplate(
                "<StackPanel Orientation=\"Horizontal\">" +
                    "<Button Visibility=\"{Binding IsParticipantSectionSelected, Mode=OneWay, Converter={StaticResource BoolToVisConverter}}\"/>" +
                    "<TextBlock Text=\"{Binding Letter, Mode=OneWay}\"/>" +
                "</StackPanel>");
        }

        // Item layout for an ObservableSession: its name.
        private static DataTemplate CreateSessionTemplate()
        {
            return LoadTemplate(
                "<TextBlock Text=\"{Binding Name, Mode=OneWay}\"/>");
        }

        private static DataTemplate LoadTemplate(string content)
        {
            // For the session template this parses "<DataTemplate xmlns=... xmlns:x=...><TextBlock
            // .../></DataTemplate>". Markup that is not well formed throws when parsed.
            return (DataTemplate)XamlReader.Load("<DataTemplate " + TemplateNamespaces + ">" + content + "</DataTemplate>");
        }
   }
}
