using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Syncfusion.UI.Xaml.Core;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Stacks visible ribbon items into columns. It starts a new column when the next item would
    /// exceed the available height.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RibbonItemsPanel : Panel,System.IDisposable
    {
        private int VerticalItemSpacing { get; set; } = 4;

        private int HorizontalItemSpacing { get; set; } = 8;

        public RibbonItemsPanel()
        {
            this.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            this.Loaded += this.RibbonItemsPanelLoaded;
        }

        /// <summary>
        /// Measures the child elements of a <see cref="Panel"/> in anticipation of arranging them during the  method.
        /// </summary>
        /// <param name="availableSize"> An upper limit  that should not be exceeded.</param>
        /// <returns>The size that is required for the <see cref="Panel"/>.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size DesiredSize = new Size();
            double columnWidth = 0;
            double height = 0;
            foreach (var child in this.Children)
            {
                if (child is IRibbonItem)
                {
                    if (!(child is RibbonItemsHost))
                    {
                        // The visibility is recomputed on every measure from the display options
                        // for the current mode. Heights above 40 mean the normal layout.
                        // RibbonItemsHost children keep their own visibility.
                        child.Visibility = GetChildItemVisibility(child as Control, (availableSize.Height > 40));
                    }

                    if (child.Visibility == Visibility.Visible)
                    {
                        child.Measure(new Size(availableSize.Width, availableSize.Height));
                        // For example, at height 90, items of 40 plus 4 spacing fill 84, so a
                        // third item of 40 starts a new column, offset by the column width plus 8.
                        if (height + child.DesiredSize.Height > availableSize.Height)
                        {
                            DesiredSize.Width += columnWidth + this.HorizontalItemSpacing;
                            columnWidth = height = 0;
                        }

                        columnWidth = Math.Max(columnWidth, child.DesiredSize.Width);
                        // Vertical spacing is added only between items, never above the first item
                        // in a column.
                        height += child.DesiredSize.Height + (height > 0 ? this.VerticalItemSpacing : 0);
                    }
                }
            }
            DesiredSize = new Size(DesiredSize.Width + columnWidth, availableSize.Height);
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
            double left = 0;
            double top = 0;
            foreach (var child in this.Children)
            {
                if (child is IRibbonItem && child.Visibility == Visibility.Visible)
                {
                    // Arrange must wrap by the same rule as measure so the columns match. Here
                    // spacing is added only between items, as in measure.
                    if (top + child.DesiredSize.Height > finalSize.Height)
                    {
                        top = 0;
                        left = DesiredSize.Width + this.HorizontalItemSpacing;
                    }

                    double itemTop = top > 0 ? top + this.VerticalItemSpacing : 0;
                    child.Arrange(new Rect(left, itemTop, child.DesiredSize.Width, child.DesiredSize.Height));

                    DesiredSize = new Size(Math.Max(left + child.DesiredSize.Width, DesiredSize.Width), finalSize.Height);
                    top = itemTop + child.DesiredSize.Height;
                }
            }

            return DesiredSize;
        }

        private void RibbonItemsPanelLoaded(object sender, RoutedEventArgs e)
        {
            // Measuring again once loaded applies the visibility and size states after the visual
            // tree and templates exist.
            this.InvalidateMeasure();
        }

        private static Visibility GetChildItemVisibility(Control child, bool IsNormalLayoutMode)
        {
            Visibility visibility = Visibility.Visible;
            var item = child as IRibbonItem;
            if (IsNormalLayoutMode)
            {
                if (item.DisplayOptions.HasFlag(DisplayOptions.Normal))
                {
                    // Large items keep their large look in the normal mode. In the simplified mode
                    // they are drawn in the small state.
                    if ((child as IRibbonElement)?.ActiveSizeMode == SizeMode.Large)
                    {
                        VisualStateManager.GoToState(child, "LargeMode", false);
                    }
                }
                else if (!item.DisplayOptions.HasFlag(DisplayOptions.Normal))
                {
                    visibility = Visibility.Collapsed;
                }
            }
            else if (item.DisplayOptions.HasFlag(DisplayOptions.Simplified))
            {
                if ((child as IRibbonElement)?.ActiveSizeMode == SizeMode.Large)
                {
                    VisualStateManager.GoToState(child, "SmallMode", false);
                }
            }
            else if (!item.DisplayOptions.HasFlag(DisplayOptions.Simplified))
            {
                visibility = Visibility.Collapsed;
            }

            return visibility;
        }

        /// <inheritdoc/>
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDiposing)
        {
            if (isDiposing)
			{
				this.Loaded -= this.RibbonItemsPanelLoaded;
			}
        }
    }
}
