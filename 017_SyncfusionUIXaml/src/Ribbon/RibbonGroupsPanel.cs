/*
 * Lays ribbon groups out in a single row and fits them to the width that RibbonGroupsView stores
 * in AvailableSize. It does this during measure by collapsing or expanding one group per pass.
 * MeasureOverride measures every child, compares the summed width with AvailableSize.Width, calls
 * CollapseGroup or ExpandGroup, and then remeasures. In priority mode, groups expand in rising
 * Preference order and are pushed onto a stack kept on the Tab; collapsing pops the most recently
 * expanded group. Otherwise the widest collapsible group or the narrowest expandable group is
 * picked. Separate stacks are kept for the normal and simplified layouts, which are told apart by
 * an available height above 40.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.Core;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Ribbon
{
    public class RibbonGroupsPanel : Panel
    {
        /// <summary>
        /// Spare width recorded after the last collapse. A later pass whose leftover width differs
        /// from it is treated as a size change and triggers an expand.
        /// </summary>
        private double remainingWidth;

        /// <summary>
        /// True when the stored available height exceeds 40. It selects which of the tab's two
        /// stacks GetStack uses.
        /// </summary>
        private bool IsNormalLayout { get; set; }

        /// <summary>
        /// Owns the per-layout stacks. RibbonGroupsView sets it, and it must be non-null before
        /// priority grouping collapses or expands anything.
        /// </summary>
        internal RibbonTab Tab { get; set; }

        /// <summary>
        /// Set by RibbonGroupsView before each measure. While it is still the default empty size,
        /// no group is collapsed or expanded.
        /// </summary>
        internal Size AvailableSize { get; set; }

        internal bool IsPriorityGrouping { get; set; }

        /// <summary>
        /// Measures the child elements of a <see cref="Panel"/> in anticipation of arranging them during the  method.
        /// </summary>
        /// <param name="availableSize"> An upper limit  that should not be exceeded.</param>
        /// <returns>The size that is required for the <see cref="Panel"/>.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size DesiredSize = this.MeasureSize(availableSize);
            this.IsNormalLayout = this.AvailableSize.Height > 40;
            if (this.AvailableSize != new Size())
            {
                // Example: with 800 available, suppose a collapse leaves 700 desired, so
                // remainingWidth becomes 100. The next pass sees a leftover of 100 again and
                // expands nothing. If the width grows to 900, the leftover is 200, which differs,
                // so one group is expanded.
                var gettingCollapsed = this.remainingWidth != (this.AvailableSize.Width) - DesiredSize.Width;
                if (DesiredSize.Width >= this.AvailableSize.Width)
                {
                    // Only one group is collapsed here. The remeasure makes the returned size
                    // reflect that change.
                    this.CollapseGroup();
                    DesiredSize = this.MeasureSize(availableSize);
                    this.remainingWidth = this.AvailableSize.Width - DesiredSize.Width;
                }
                else if (DesiredSize.Width < this.AvailableSize.Width && gettingCollapsed)
                {
                    this.ExpandGroup();
                    DesiredSize = this.MeasureSize(availableSize);
                }
            }

            return DesiredSize;
        }

        /// <summary>
        /// Called to arrange and size the content of a <see cref="Panel"/> object.
        /// </summary>
        /// <param name="finalSize">The  object that is used to determine the final size of the parent <see cref="Panel"/> object.</param>
        /// <returns>The actual size that is used after the  element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size DesiredSize = new Size();
            var left = 0.0;
            var top = 0.0;
            foreach (var child in Children)
            {
                child.Arrange(new Rect(left, top, child.DesiredSize.Width, child.DesiredSize.Height));
                // Each child sits at the right edge of the previous one, and the reported height
                // is always the final height. With no children, the result is an empty size.
                DesiredSize = new Size(left + child.DesiredSize.Width, finalSize.Height);
                left = DesiredSize.Width;
            }

            return DesiredSize;
        }

        private Size MeasureSize(Size availableSize)
        {
            Size DesiredSize = default(Size);
            foreach (var child in Children)
            {
                // Each child is offered the whole available size, not what earlier children left.
                // Widths add up, and the tallest child sets the height.
                child.Measure(new Size(availableSize.Width, availableSize.Height));
                DesiredSize.Width = DesiredSize.Width + child.DesiredSize.Width;
                DesiredSize.Height = Math.Max(child.DesiredSize.Height, DesiredSize.Height);
            }
            return DesiredSize;
        }

        private void CollapseGroup()
        {
            if (this.IsPriorityGrouping)
            {
                RibbonGroup group = null;
                (this.GetStack())?.TryPop(out group);
                if (group != null)
                {
                    group.CollapseItems();
                }
            }
            else
            {
                var item = this.GetLargestGroup();
                if (item != null)
                {
                    item.CollapseItems();
                }
            }
        }

        private void ExpandGroup()
        {
            if (this.IsPriorityGrouping)
            {
                var group = this.GetPriorityGroup();
                if (group != null)
                {
                    group.ExpandItems();
                    // Recording the group lets CollapseGroup undo expansions in reverse order.
                    this.GetStack().Push(group);
                }
            }
            else
            {
                var item = this.GetSmallestGroup();
                if (item != null)
                {
                    item.ExpandItems();
                }
            }
        }

        private RibbonGroup GetLargestGroup()
        {
            var groups = this.GetCollapsibleGroups();
            var group = groups.FirstOrDefault();
            foreach (var item in groups)
            {
                // The strict comparison keeps the first of equally wide groups. With no
                // collapsible groups the loop is skipped and null is returned.
                if (item.DesiredSize.Width > group.DesiredSize.Width)
                {
                    group = item;
                }
            }

            return group;
        }

        private RibbonGroup GetSmallestGroup()
        {
            var groups = this.GetExpandableGroups();
            var group = groups.FirstOrDefault();
            foreach (var item in groups)
            {
                if (item.DesiredSize.Width < group.DesiredSize.Width)
                {
                    group = item;
                }
            }

            return group;
        }

        private RibbonGroup GetPriorityGroup()
        {
            var stack = this.GetStack();
            RibbonGroup group = null;
            var groups = this.GetExpandableGroups();
            // Ascending Preference, so lower numbers expand first.
            groups = (from item in groups orderby item.Preference select item).ToList();
            if (stack.Any())
            {
                // First() on a Stack yields the top, the last pushed group. Example: with top
                // preference 2 and expandable preferences 1, 3 and 5, the pick is 3. If only 1
                // remains, it falls back to 1.
                var preference = stack.First().Preference;
                foreach (var item in groups)
                {
                    if (item.Preference > preference)
                    {
                        group = item;
                        break;
                    }
                }

                if (group == null)
                {
                    group = groups.FirstOrDefault();
                }
            }
            else
            {
                group = groups.FirstOrDefault();
            }

            return group;
        }

        private List<RibbonGroup> GetCollapsibleGroups()
        {
            var groups = new List<RibbonGroup>();
            foreach (var child in this.Children)
            {
                // Every child is expected to be a RibbonGroup.
                if ((child as RibbonGroup).IsCollapsible())
                {
                    groups.Add(child as RibbonGroup);
                }
            }

            return groups;
        }

        private List<RibbonGroup> GetExpandableGroups()
        {
            var groups = new List<RibbonGroup>();
            foreach (var child in this.Children)
            {
                if ((child as RibbonGroup).IsExpandable())
                {
                    groups.Add(child as RibbonGroup);
                }
            }

            return groups;
        }

        private System.Collections.Generic.Stack<RibbonGroup> GetStack()
        {
            // The stacks live on the tab and are created on first use. This keeps expansion
            // history across remeasures and keeps the normal and simplified layouts apart.
            return this.IsNormalLayout ? (this.Tab.NormalStack ?? (this.Tab.NormalStack = new System.Collections.Generic.Stack<RibbonGroup>())) :
                this.Tab.SimplifiedStack ?? (this.Tab.SimplifiedStack = new System.Collections.Generic.Stack<RibbonGroup>());
        }
    }
}
