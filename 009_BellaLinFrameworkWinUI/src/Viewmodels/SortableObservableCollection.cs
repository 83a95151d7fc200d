/*
 * Keeps an observable collection ordered by a selector key, ascending unless Descending is set.
 * Adds, replaces and moves trigger Sort, while removals and resets do not. Each Sort performs at
 * most one Move, and because Move raises CollectionChanged again, sorting repeats one step at a
 * time until no item is out of place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection(IEnumerable<T> items, Func<T, object> rankableProperty)
            : base(items)
        {
            SortingSelector = rankableProperty;
            // The base constructor copies the items without raising CollectionChanged, so the
            // initial order has to be set here.
            Sort();
        }

        public Func<T, object> SortingSelector { get; set; }

        public bool Descending { get; set; }


        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (SortingSelector == null || e.Action == NotifyCollectionChangedAction.Remove ||
                e.Action == NotifyCollectionChangedAction.Reset)
                return;

            Sort();
        }


        public void Sort()
        {
            // Example with ascending keys 3,1,2: the first misplaced item is at index 1 and moves
            // to 0, giving 1,3,2; the resulting event sorts again and moves index 2 to 1.
            var sorted = this.Select((item, index) => (Item: item, Index: index));
            sorted = Descending
                ? sorted.OrderByDescending(tuple => SortingSelector(tuple.Item))
                : sorted.OrderBy(tuple => SortingSelector(tuple.Item));

            using (var enumerator = sorted.Select((tuple, index) => (origIndex: tuple.Index, shouldBeIndex: index))
                       .Where(o => o.origIndex != o.shouldBeIndex)
                       .GetEnumerator())
            {
                // Find the first change, and do a move (normally 1 move will solve
                // the sorting).
                if (enumerator.MoveNext())
                    Move(enumerator.Current.origIndex, enumerator.Current.shouldBeIndex);
                // Else nothing to be done
            }
        }
    }
}
