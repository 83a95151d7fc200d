using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents a host for controls on the <see cref="RibbonGroup"/>.
    /// </summary>
    /// <remarks>
    /// The Ribbon items host is used as controls group panel inside the RibbonGroup. All controls (<see cref="IRibbonItem"/> implemented) in the RibbonGroup are arranged in up to <see cref="MaxRowCount"/> rows by this control.
    /// You should not use this control outside the <see cref="RibbonGroup">group</see> controls collection.
    /// <para>This control renders all the RibbonGroup controls to present the items in single row or multiple rows.</para>
    /// </remarks>
    public class RibbonItemsHost : Panel, IRibbonItem
    {
        #region Fields

        /// <summary>
        /// Min height of the Item (button)
        /// </summary>
        private const int ITEMHEIGHT = 32;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="MaxRowCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxRowCountProperty =
            DependencyProperty.Register("MaxRowCount", typeof(int), typeof(RibbonItemsHost),
            new PropertyMetadata(3, OnMaxRowCountPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ScreenTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScreenTipProperty =
            DependencyProperty.Register("ScreenTip", typeof(ScreenTip), typeof(RibbonItemsHost),
            new PropertyMetadata(null, OnScreenTipChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the height between the items in vertical
        /// </summary>
        /// <value>
        /// The vertical item spacing.
        /// </value>
        private int VerticalItemSpacing { get; set; } = 4;

        /// <summary>
        /// Gets or sets the width between the items in horizontal
        /// </summary>
        /// <value>
        /// The horizontal item spacing.
        /// </value>
        private int HorizontalItemSpacing { get; set; } = 8;

        /// <summary>
        /// Gets the icon used to represent this Item.
        /// </summary>
        /// <value></value>
        public IconElement Icon { get; set; }

        /// <summary>
        /// Gets or sets the display options for the <see cref="SizeMode"/>.
        /// </summary>
        /// <value>
        /// The display options.
        /// </value>
        public DisplayOptions DisplayOptions { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of rows to which this <see cref="RibbonItemsHost"/> collapses the Ribbon item(s).
        /// </summary>
        /// <value>The maximum number of rows to which the item(s) is collapsed.</value>
        public int MaxRowCount
        {
            get { return (int)this.GetValue(MaxRowCountProperty); }
            set { this.SetValue(MaxRowCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ScreenTip to display descriptive text about the control, it's a tooltip which is customized with 
        /// a description and an image.
        /// </summary>
        ///<remarks>
        /// The <see cref="ScreenTip"/> class extends the ToolTip class.
        /// </remarks> 
        public ScreenTip ScreenTip
        {
            get { return (ScreenTip)GetValue(ScreenTipProperty); }
            set { SetValue(ScreenTipProperty, value); }
        }

        #endregion

        #region IRibbonItem Implementation

        /// <summary>
        /// When overridden in a derived class, measures the size in layout
        /// required for child elements and determines a size for the
        /// <see cref="RibbonItemsHost"/>-derived class.
        /// </summary>
        ///
        /// <returns>
        /// The size that this element determines it needs during layout, based
        /// on its calculations of child element sizes.
        /// </returns>
        ///
        /// <param name="availableSize">
        /// The available size that parent elements can give to the child
        /// elements.
        /// </param>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size measuredSize = new Size();
            double itemWidth = 0.0;
            double itemHeight = 0.0;

            double totalItemWidth = 0.0;
            // A height above 40 selects the normal layout of up to MaxRowCount rows; 40 or less
            // selects the compact layout, which stacks children into columns.
            if (availableSize.Height > 40)
            {
                foreach (UIElement child in this.Children)
                {
                    // Visibility is set here, before measuring, so both this pass and
                    // ArrangeOverride skip the items that the current layout hides.
                    child.Visibility = GetChildItemVisibility(child as Control, true);
                    if (child is IRibbonItem && child.Visibility == Visibility.Visible)
                    {
                        child.Measure(new Size(availableSize.Width, availableSize.Height));

                        totalItemWidth += child.DesiredSize.Width;
                    }
                }

                // Spacing is counted for every child, hidden or not, less one gap per row after
                // the first. Example: 6 children and 3 rows give 8 * (6 - 1 - 2) = 24.
                totalItemWidth += HorizontalItemSpacing * (this.Children.Count - 1 - (this.MaxRowCount - 1));
                // The total is divided by the row count to get an ideal row width. Example: widths
                // of 300 plus 24 of spacing over 3 rows give 108.
                totalItemWidth = totalItemWidth / MaxRowCount;

                // The ideal width is rounded (100.5 becomes 101) and then widened by
                // CalculateMinWidth so that no child is wider than its row and no extra row is
                // needed.
                measuredSize = new Size(
                    CalculateMinWidth(Math.Round(totalItemWidth, MidpointRounding.AwayFromZero)),
                    availableSize.Height);
            }
            else
            {
                // calculate for single row 

                foreach (UIElement child in this.Children)
                {
                    child.Visibility = GetChildItemVisibility(child as Control, false);
                    if (child is IRibbonItem && child.Visibility == Visibility.Visible)
                    {
                        child.Measure(new Size(availableSize.Width, availableSize.Height));

                        // A column is closed when adding the next child would pass the available
                        // height; its widest child and one spacing are then added to the width.
                        if (itemHeight + child.DesiredSize.Height > availableSize.Height)
                        {
                            measuredSize.Width += itemWidth + HorizontalItemSpacing;
                            itemWidth = itemHeight = 0;
                        }

                        itemWidth = Math.Max(itemWidth, child.DesiredSize.Width);
                        // Vertical spacing is added only between stacked children, never above the
                        // first one in a column.
                        itemHeight += child.DesiredSize.Height + (itemHeight > 0 ? VerticalItemSpacing : 0);
                    }
                }

                // The last column is still open when the loop ends, so its width is added here.
                measuredSize = new Size(measuredSize.Width + itemWidth, availableSize.Height);
            }

            return measuredSize;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines
        /// a size for the <see cref="RibbonItemsHost"/>-derived
        /// class.
        /// </summary>
        ///
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        ///
        /// <param name="finalSize">
        /// The final area within the parent that this object should use to
        /// arrange itself and its children.
        /// </param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size size = new Size();

            double x = 0.0;
            double y = 0.0;
            // The first row is counted before any child is placed, so a wrap moves the count to 2,
            // 3 and so on.
            int numOfRows = 1;
            if (finalSize.Height > 40)
            {
                // With three rows the first row starts at the top; with one or two rows it starts
                // one CalculateSpacing step down, so the rows sit centred in the band.
                size.Height = (double)(MaxRowCount == 3 ? 0 : CalculateSpacing());
                foreach (UIElement child in this.Children)
                {
                    if (child is IRibbonItem && child.Visibility == Visibility.Visible)
                    {
                        // Both sides are rounded to two decimals so that fractional widths from
                        // measuring do not wrap a child that fits exactly.
                        if (Math.Round(x + child.DesiredSize.Width, 2) > Math.Round(finalSize.Width, 2))
                        {
                            size.Width = Math.Max(size.Width, x);
                            x = 0;
                            numOfRows++;

                            // Only the first MaxRowCount rows move the next row down; y holds the
                            // tallest child seen so far, not just the tallest in the row that
                            // ended.
                            if (numOfRows <= MaxRowCount)
                            {
                                size.Height += y + CalculateSpacing();
                            }
                            else
                            {
                                // Once every row is used, a later wrap starts again on the last
                                // row at the widest width so far, so it never overlaps what is
                                // already placed.
                                x = size.Width;
                            }
                        }

                        child.Arrange(new Rect(x, size.Height, child.DesiredSize.Width, child.DesiredSize.Height));
                        // x always carries a trailing HorizontalItemSpacing after the last child,
                        // and the returned width includes it.
                        x += child.DesiredSize.Width + HorizontalItemSpacing;

                        y = Math.Max(child.DesiredSize.Height, y);
                    }
                }

                size = new Size(Math.Max(x, size.Width), finalSize.Height);
            }
            else
            {
                // arrange for single row
                foreach (UIElement child in this.Children)
                {
                    if (child is IRibbonItem && child.Visibility == Visibility.Visible)
                    {
                        // In the compact layout children stack downwards and a new column starts
                        // when the next child would pass the bottom edge.
                        if (y + child.DesiredSize.Height > finalSize.Height)
                        {
                            y = 0;
                            // The next column starts after the widest right edge so far plus one
                            // horizontal spacing.
                            x = size.Width + HorizontalItemSpacing;
                        }

                        child.Arrange(new Rect(x, y, child.DesiredSize.Width, child.DesiredSize.Height));
                        // size.Width tracks the largest right edge of any arranged child, so a
                        // narrow child in a later column cannot shrink it.
                        size = new Size(Math.Max(x + child.DesiredSize.Width, size.Width), finalSize.Height); // we will use the max width later on

                        y += child.DesiredSize.Height + VerticalItemSpacing;
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Creates clone of itself.
        /// </summary>
        /// <returns></returns>
        FrameworkElement IRibbonItem.Clone()
        {
            // Clone gives null, so callers get no copy of this panel.
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the item visibility.
        /// </summary>
        /// <param name="child">The child control.</param>
        /// <param name="IsNormalLayoutMode">if set to <c>true</c> [is normal layout mode].</param>
        private static Visibility GetChildItemVisibility(Control child, bool IsNormalLayoutMode)
        {
            // Children that are not Controls, and Controls that are not IRibbonItem, stay Visible
            // and keep no layout rule from DisplayOptions.
            Visibility visibility = Visibility.Visible;

            if (child != null)
            {
                var item = child as IRibbonItem;

                if (item == null)
                {
                    return visibility;
                }

                if (IsNormalLayoutMode)
                {
                    if (item.DisplayOptions.HasFlag(Ribbon.DisplayOptions.Normal))
                    {
                        // A Large item that is shown in normal layout is moved to its "LargeMode"
                        // visual state without a transition.
                        if ((child as IRibbonElement)?.ActiveSizeMode == SizeMode.Large)
                        {
                            VisualStateManager.GoToState(child, "LargeMode", false);
                            return visibility;
                        }
                    }

                    // An item without the Normal flag is collapsed in the multi-row layout;
                    // likewise, without Simplified it is collapsed in the compact layout.
                    if (!item.DisplayOptions.HasFlag(Ribbon.DisplayOptions.Normal))
                    {
                        visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (item.DisplayOptions.HasFlag(Ribbon.DisplayOptions.Simplified))
                    {
                        // A Large item that is shown in the compact layout is moved to
                        // "SmallMode", so it draws small without changing its ActiveSizeMode.
                        if ((child as IRibbonElement)?.ActiveSizeMode == SizeMode.Large)
                        {
                            VisualStateManager.GoToState(child, "SmallMode", false);
                            return visibility;
                        }
                    }

                    if (!item.DisplayOptions.HasFlag(Ribbon.DisplayOptions.Simplified))
                    {
                        visibility = Visibility.Collapsed;
                    }
                }
            }

            return visibility;
        }

        /// <summary>
        /// Calculates the minimum width.
        /// </summary>
        /// <param name="minWidth">The minimum width.</param>
        /// <returns></returns>
        private double CalculateMinWidth(double minWidth)
        {
            double size = minWidth;
            double width = 0.0;

            int numOfRows = 1;
            foreach (UIElement uIElement in this.Children)
            {
                if (uIElement is IRibbonItem && uIElement.Visibility == Visibility.Visible)
                {
                    // This pass repeats the row wrapping that ArrangeOverride will do at the trial
                    // width; when there are too many rows, minWidth grows until the children fit
                    // in MaxRowCount rows.
                    if (width + uIElement.DesiredSize.Width > minWidth)
                    {
                        // A row that holds one child wider than the trial width raises the width
                        // to that child's width; otherwise the finished row width without its
                        // trailing spacing is used.
                        size = Math.Max(width == 0 ? uIElement.DesiredSize.Width : width - HorizontalItemSpacing, size);
                        if (width == 0)
                        {
                            minWidth = uIElement.DesiredSize.Width;
                        }
                        else
                        {
                            numOfRows++;
                        }

                        if (numOfRows > MaxRowCount)
                        {
                            // When the rows overflow, the width is widened by the child, or the
                            // row, that did not fit, so a later row can take it.
                            if (uIElement.DesiredSize.Width > minWidth)
                            {
                                minWidth = uIElement.DesiredSize.Width;
                            }
                            else if (minWidth < width)
                            {
                                minWidth += width - minWidth;
                            }
                            else
                            {
                                minWidth += uIElement.DesiredSize.Width - (minWidth - width);
                                minWidth -= HorizontalItemSpacing;
                            }
                        }

                        width = 0.0;
                    }

                    width += uIElement.DesiredSize.Width + HorizontalItemSpacing;
                }
            }

            // The result covers the last open row, the widest finished row and the grown trial
            // width, so every child fits.
            size = Math.Max(width - HorizontalItemSpacing, Math.Max(size, minWidth));
            return size;
        }

        /// <summary>
        /// Calculates the space.
        /// </summary>
        private int CalculateSpacing()
        {
            if (MaxRowCount == 3)
            {
                return VerticalItemSpacing;
            }

            // The rows are spread over a band of 108: the leftover height after rows of ITEMHEIGHT
            // 32 is split into MaxRowCount + 1 gaps. Example: 2 rows give (108 - 64) / 3 = 14 by
            // integer division; 1 row gives 19.
            return (108 - (ITEMHEIGHT * MaxRowCount)) / (MaxRowCount + 1);
        }

        /// <summary>
        /// Called when [max row count property changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">MaxRowCount value should fall between 1 and 3.</exception>
        private static void OnMaxRowCountPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Values are limited to 1 through 3 because CalculateSpacing and the layout passes
            // assume a 108-high band. The check runs after the value is stored, so the exception
            // reaches whoever sets the value.
            if ((int)e.NewValue < 1 || (int)e.NewValue > 3)
            {
                throw new ArgumentOutOfRangeException("MaxRowCount", "MaxRowCount value should fall between 1 and 3.");
            }
        }

        /// <summary>
        /// Called when the ScreenTip property has changed.
        /// </summary>
        private void OnScreenTipCalled()
        {
            // Setting ScreenTip to null does not remove a tooltip that is already set.
            if (this.ScreenTip != null)
            {
                ToolTipService.SetToolTip(this, this.ScreenTip);
            }
        }

        /// <summary>
        /// Called when RibbonItemsHost’s ScreenTip property has changed.
        /// </summary>
        /// <param name="d">DependencyObject </param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RibbonItemsHost).OnScreenTipCalled();
        }
        #endregion
    }
}
