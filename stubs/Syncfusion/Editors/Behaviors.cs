// Stands in for the default search and filter behaviours of the Syncfusion WinUI combo box (Syncfusion.UI.Xaml.Editors
// ComboBoxSearchBehavior, ComboBoxFilterBehavior) and the auto-complete type its code names; the library needs a paid
// licence and is not served. Compiled into 019 (see EditorsTypes.cs).
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>Finds the item to highlight for the typed text: the first whose text matches by the combo box's search mode.</summary>
    public class ComboBoxSearchBehavior : IComboBoxSearchBehavior
    {
        public int GetHighlightIndex(SfComboBox source, ComboBoxSearchInfo searchInfo) =>
            FindFullMatchIndex(source, searchInfo.FilteredItems ?? (IList<object>)Array.Empty<object>(), searchInfo.Text, null);

        /// <summary>The index of the first item whose text matches the search text, or -1.</summary>
        public int FindFullMatchIndex(SfComboBox source, IList<object> items, string? searchText, string? previousSearchText)
        {
            if (string.IsNullOrEmpty(searchText))
                return -1;
            for (int i = 0; i < items.Count; i++)
            {
                if (Matches(source, source.GetMemberValue(items[i]), searchText))
                    return i;
            }
            return -1;
        }

        internal static bool Matches(SfComboBox source, string? itemText, string searchText) =>
            itemText != null && (source.TextSearchMode == ComboBoxTextSearchMode.Contains
                ? itemText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase)
                : itemText.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>Filters the items by the typed text: the indexes of those whose text matches by the search mode.</summary>
    public class ComboBoxFilterBehavior : IComboBoxFilterBehavior
    {
        public List<int> GetMatchingIndexes(SfComboBox source, ComboBoxFilterInfo filterInfo)
        {
            var indexes = new List<int>();
            if (source.Items is null)
                return indexes;
            for (int i = 0; i < source.Items.Count; i++)
            {
                if (string.IsNullOrEmpty(filterInfo.Text) || ComboBoxSearchBehavior.Matches(source, source.GetMemberValue(source.Items[i]), filterInfo.Text))
                    indexes.Add(i);
            }
            return indexes;
        }
    }

    /// <summary>Named by the combo box as the owner of its auto-append setting.</summary>
    public class SfAutoComplete : Control
    {
    }
}
