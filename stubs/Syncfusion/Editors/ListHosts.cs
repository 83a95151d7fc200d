// Stands in for the list, token and item hosts of the Syncfusion WinUI editors library (Syncfusion.UI.Xaml.Editors
// SfListView, IListWrapper, TokenContainer, TokenItem, SfComboBoxItem) that 019's drop-down list names; the library
// needs a paid licence and is not served. They are the framework's list view and items with the owner and members
// 019's code uses. Compiled into 019 (see EditorsTypes.cs).
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>The list a drop-down shows its items in.</summary>
    public interface IListWrapper
    {
        object ItemsSource { get; set; }
        ItemCollection Items { get; }
        object SelectedItem { get; set; }
        object SelectedValue { get; set; }
        string SelectedValuePath { get; set; }
        int SelectedIndex { get; set; }
        IList<object> SelectedItems { get; }
        ListViewSelectionMode SelectionMode { get; set; }
        string DisplayMemberPath { get; set; }
        DataTemplate ItemTemplate { get; set; }
        DataTemplateSelector ItemTemplateSelector { get; set; }
        bool IsMultiSelectCheckBoxEnabled { get; set; }
        Style ItemContainerStyle { get; set; }
        StyleSelector ItemContainerStyleSelector { get; set; }
        event SelectionChangedEventHandler SelectionChanged;
        DependencyObject ContainerFromIndex(int index);
        DependencyObject ContainerFromItem(object item);
        void ScrollIntoView(object item);
    }

    /// <summary>The drop-down's list: a list view whose containers are combo box items.</summary>
    public class SfListView : ListView, IListWrapper, IDisposable
    {
        internal DropDownListBase? Owner { get; set; }

        protected override DependencyObject GetContainerForItemOverride() => new SfComboBoxItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is SfComboBoxItem;

        /// <summary>Shows in bold the part of the item text that matches the text typed in the owner.</summary>
        internal void HighlightMatchedCharacters(TextBlock textBlock)
        {
            string text = textBlock.Text, typed = Owner?.Text ?? string.Empty;
            int start = typed.Length == 0 ? -1 : text.IndexOf(typed, StringComparison.CurrentCultureIgnoreCase);
            if (start < 0)
                return;
            textBlock.Inlines.Clear();
            textBlock.Inlines.Add(new Run { Text = text.Substring(0, start) });
            textBlock.Inlines.Add(new Run { Text = text.Substring(start, typed.Length), FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new Run { Text = text.Substring(start + typed.Length) });
        }

        public void Dispose()
        {
            Owner = null;
        }
    }

    public class SfComboBoxItem : ListViewItem
    {
        /// <summary>The border brush of the item the keyboard highlights.</summary>
        public Brush? HighlightBorderBrush { get; set; }
    }

    /// <summary>The selected items of a multi-selection drop-down, shown as tokens.</summary>
    public class TokenContainer : ListView, IDisposable
    {
        internal DropDownListBase? Owner { get; set; }

        /// <summary>The token list the container shows when it was given no items source of its own.</summary>
        internal ObservableCollection<object>? InnerItemsSource { get; set; }

        public void Dispose()
        {
            Owner = null;
            InnerItemsSource = null;
        }
    }

    public class TokenItem : ListViewItem
    {
        public bool ShowEditableTextBox { get; set; }
    }

    public class ComboBoxTokenItem : TokenItem
    {
    }
}
