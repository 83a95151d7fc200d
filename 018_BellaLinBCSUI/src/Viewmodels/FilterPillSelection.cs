using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.BCS.UI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Explorer-style selection for filter pill lists (players, scoring groups, etc.).
/// The list may hold one "All" item, which is selected whenever no other item is selected.
/// </summary>
public static class FilterPillSelection
{
    /// <summary>
    /// Applies one click to the list. anchorIndex is the start point for a later Shift click; it is
    /// read and updated here.
    /// </summary>
    public static void Apply(
        IList<IFilterPill> items,
        IFilterPill item,
        bool ctrl,
        bool shift,
        ref int anchorIndex)
    {
        var index = items.IndexOf(item);
        // An item not in the list is ignored and the anchor stays as it was.
        if (index < 0) return;
        var allPill = items.FirstOrDefault(f => f.IsAll);
        if (item.IsAll)
        {
            // Clicking All selects the All item and deselects all others
            foreach (var filter in items)
            {
                filter.IsSelected = filter.IsAll;
            }

            anchorIndex = index;
        }
        else if (shift)
        {
            // Shift selects the items between anchor and clicked item (inclusive), ignoring the All item.
            var anchor = anchorIndex;
            // A missing, out-of-range or All anchor turns the Shift click into a one-item range.
            // Example: anchor 2, click 5 selects items 2 to 5.
            if (anchor < 0 || anchor >= items.Count || items[anchor].IsAll)
            {
                anchor = index;
            }

            var start = Math.Min(anchor, index);
            var end = Math.Max(anchor, index);
            // Deselect all items, including the All item:
            foreach (var filter in items)
            {
                filter.IsSelected = false;
            }

            // Reselect specified range of items that are not All items
            for (var i = start; i <= end; i++)
            {
                if (items[i].IsAll) continue;
                items[i].IsSelected = true;
            }
        }
        else if (ctrl)
        {
            // Ctrl toggles the selection of this item
            item.IsSelected = !item.IsSelected;
            // Reset the All item
            if (allPill != null) allPill.IsSelected = false;

            // A Ctrl click moves the anchor even when it deselects the item.
            anchorIndex = index;
        }
        else
        {
            // Plain click selects only this item; anchor resets too.
            foreach (var f in items)
                f.IsSelected = false;

            item.IsSelected = true;
            anchorIndex = index;
        }

        // Safety: never allow zero selection — fall back to All.
        if (!items.Any(f => f.IsSelected) && allPill != null)
        {
            allPill.IsSelected = true;
        }
    }
}
