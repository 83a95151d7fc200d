// Stands in for the data layer of the Syncfusion WinUI data grid (Syncfusion.UI.Xaml.Data): the grid's view of its
// items, filter predicates, sort comparers and the enums the main program and its XAML type info name. The library
// needs a paid licence and is not served.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.UI.Xaml.Data
{
    public enum SortDirection
    {
        Ascending,
    }

    public enum ColumnFilter
    {
    }

    public enum DataReflectionMode
    {
    }

    public enum FilterBehavior
    {
    }

    public enum FilterType
    {
    }

    public enum PredicateType
    {
    }

    public enum LiveDataUpdateMode
    {
    }

    public enum NewItemPlaceholderPosition
    {
    }

    public enum NotificationSubscriptionMode
    {
    }

    public enum SummaryCalculationModes
    {
    }

    public enum SummaryCalculationUnit
    {
    }

    public enum SummaryType
    {
    }

    public interface ISummaryAggregate
    {
    }

    public interface ISummaryColumn
    {
    }

    /// <summary>One filter condition of a column.</summary>
    public class FilterPredicate
    {
        public object? FilterValue { get; set; }
        public FilterType FilterType { get; set; }
        public PredicateType PredicateType { get; set; }
        public FilterBehavior FilterBehavior { get; set; }
        public ColumnFilter FilterMode { get; set; }
        public bool IsCaseSensitive { get; set; }
    }

    /// <summary>A comparer used to sort the column of the given property.</summary>
    public class SortComparer
    {
        public string? PropertyName { get; set; }
        public IComparer<object?>? Comparer { get; set; }
    }

    public class SortComparers : ObservableCollection<SortComparer>
    {
    }

    /// <summary>A record of the grid's view: one item of its source.</summary>
    public class RecordEntry
    {
        internal RecordEntry(object? data)
        {
            Data = data;
        }

        public object? Data { get; }
    }

    /// <summary>The grid's view of its items source: the records that pass <see cref="Filter"/>, in source order.</summary>
    public interface ICollectionViewAdv
    {
        IReadOnlyList<RecordEntry> Records { get; }
        Predicate<object?>? Filter { get; set; }
        void RefreshFilter(bool updateFilterPredicates = true);
    }

    internal sealed class GridCollectionView : ICollectionViewAdv, IDisposable
    {
        private readonly IEnumerable _source;
        private readonly List<RecordEntry> _records = new();

        internal GridCollectionView(IEnumerable source)
        {
            _source = source;
            if (_source is INotifyCollectionChanged changing)
                changing.CollectionChanged += Source_CollectionChanged;
            Rebuild();
        }

        public IReadOnlyList<RecordEntry> Records => _records;

        public Predicate<object?>? Filter { get; set; }

        public void RefreshFilter(bool updateFilterPredicates = true) => Rebuild();

        public void Dispose()
        {
            if (_source is INotifyCollectionChanged changing)
                changing.CollectionChanged -= Source_CollectionChanged;
        }

        private void Source_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            _records.Clear();
            foreach (var item in _source)
            {
                if (Filter is null || Filter(item))
                    _records.Add(new RecordEntry(item));
            }
        }
    }
}
