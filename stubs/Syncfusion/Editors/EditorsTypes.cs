// Stands in for the parts of the Syncfusion WinUI editors library (Syncfusion.UI.Xaml.Editors) that the combo box,
// drop-down and colour-palette sources of 019 name and no folder holds: option enums, event arguments, the list and
// token hosts, the drop-down flyout, the colour palette and the search and filter behaviours. The library needs a
// paid licence and is not served. These files are compiled into 019 itself, since they and 019's controls name each
// other.
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Syncfusion.UI.Xaml.Editors
{
    public enum DropDownMode { Split, DropDown }
    public enum ComboBoxTextSearchMode { StartsWith, Contains }
    public enum ComboBoxTextHighlightMode { None }
    public enum ComboBoxSelectionMode { Single, Multiple }
    public enum ComboBoxSelectionChangeTrigger { Committed, Always }
    public enum ComboBoxMultiSelectionDisplayMode { Delimiter, Token }
    public enum ComboBoxAutoAppendType { TextWithSelection }

    public class ComboBoxSelectionChangingEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; set; } = new List<object>();
        public IList<object> RemovedItems { get; set; } = new List<object>();
        public bool AllowDetachedSelection { get; set; }
        public bool Cancel { get; set; }
    }

    public class ComboBoxSelectionChangedEventArgs : EventArgs
    {
        public IList<object> AddedItems { get; set; } = new List<object>();
        public IList<object> RemovedItems { get; set; } = new List<object>();
    }

    public class ComboBoxInputSubmittedEventArgs : EventArgs
    {
        public string? Text { get; set; }
        public object? Item { get; set; }
        public bool Handled { get; set; }
    }

    public class SelectedBrushChangedEventArgs : EventArgs
    {
        public SelectedBrushChangedEventArgs(Brush? oldBrush, Brush? newBrush)
        {
            OldBrush = oldBrush;
            NewBrush = newBrush;
        }

        public Brush? OldBrush { get; }
        public Brush? NewBrush { get; }
    }

    /// <summary>What a filter behaviour filters by.</summary>
    public class ComboBoxFilterInfo
    {
        public string? Text { get; set; }
    }

    /// <summary>What a search behaviour searches: the items shown and the text typed.</summary>
    public class ComboBoxSearchInfo
    {
        public ReadOnlyCollection<object>? FilteredItems { get; set; }
        public string? Text { get; set; }
    }

    public interface IComboBoxFilterBehavior
    {
        List<int> GetMatchingIndexes(SfComboBox source, ComboBoxFilterInfo filterInfo);
    }

    public interface IComboBoxSearchBehavior
    {
        int GetHighlightIndex(SfComboBox source, ComboBoxSearchInfo searchInfo);
    }
}

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>The editors' localized texts (see the core LocalizationResourceAccessor stand-in).</summary>
    public sealed class EditorsLocalizationResourceAccessor : Syncfusion.UI.Xaml.Core.LocalizationResourceAccessor
    {
        public static readonly EditorsLocalizationResourceAccessor Instance = new();

        private EditorsLocalizationResourceAccessor()
        {
            GetSourceSubTree("Syncfusion.Editors.WinUI");
        }
    }
}
