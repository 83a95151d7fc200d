using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Syncfusion.UI.Xaml.Core;
using System;
using System.ComponentModel;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the Keytip in Ribbon.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    /// <exclude/>
    public class KeyTipControl : ContentControl
    {
        #region Fields

        /// <summary>
        /// Identifies the access text for <see cref="KeyTipControl"/>.
        /// </summary>
        public static readonly DependencyProperty AccessTextProperty =
        DependencyProperty.Register("AccessText", typeof(string), typeof(KeyTipControl), new PropertyMetadata(string.Empty));

        private Microsoft.UI.Xaml.Controls.Primitives.Popup parentPopup;
        private Point position;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTipControl"/> class.
        /// </summary>
        public KeyTipControl()
        {
            DefaultStyleKey = typeof(KeyTipControl);
        }

        #endregion Constructor

        #region DependentProperty

        /// <summary>
        /// Gets or sets the access text for the <see cref="KeyTipControl"/>.
        /// </summary>
        public string AccessText
        {
            get { return (string)this.GetValue(AccessTextProperty); }
            set { this.SetValue(AccessTextProperty, value); }
        }

        #endregion DependentProperty

        #region Properties

        /// <summary>
        /// Gets or sets the parent popup control.
        /// </summary>
        internal Popup ParentPopup
        {
            get
            {
                return this.parentPopup;
            }

            set
            {
                this.parentPopup = value;
                // Setting either the popup or the position reapplies offsets, so the order in
                // which they are assigned does not matter.
                this.SetParentPopupOffsets();
            }
        }

        /// <summary>
        /// Gets or sets the keytip element position.
        /// </summary>
        private Point Position
        {
            get
            {
                return this.position;
            }

            set
            {
                this.position = value;
                this.SetParentPopupOffsets();
            }
        }

        /// <summary>
        /// Gets or sets the visual root element of the <see cref="KeyTipControl"/>.
        /// </summary>
        internal UIElement VisualRoot { get; set; }

        /// <summary>
        /// Gets or sets the current element to which the keytip should be shown.
        /// </summary>
        internal FrameworkElement Element { get; set; }

        /// <summary>
        /// Gets or sets the active element action to be invoked on pressing the accesstext.
        /// </summary>
        internal Action Activated { get; set; }

        /// <summary>
        /// Gets or sets the ribbon item type.
        /// </summary>
        internal RibbonItemType RibbonItemType { get; set; }

        /// <summary>
        /// Gets or sets the keytip line info.
        /// </summary>
        internal KeyTipsLineInfo LineInfo { get; set; }

        #endregion Properties

        #region Methods

        #region Measure Override

        /// <summary>
        /// Measures the space required by the <see cref="KeyTipControl"/>.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        /// <returns>The desired size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            var size = base.MeasureOverride(availableSize);

            // Position is computed from the measured badge size, so it is refreshed on every
            // measure pass and pushed into the popup offsets.
            this.CalculateKeyTipPosition(size);

            return size;
        }

        #endregion Measure Override

        /// <summary>
        /// Positions the keytip element relative to the current ribbon element.
        /// </summary>
        private void CalculateKeyTipPosition(Size size)
        {
            this.Element.InvalidateMeasure();         
            var offset = this.GetOffsetFromRoot(this.Element);
            var dir = this.Element.FlowDirection == FlowDirection.LeftToRight ? 1 : -1;
            switch (this.RibbonItemType)
            {
                case RibbonItemType.BackstageMenu:
                case RibbonItemType.TabItem:
                case RibbonItemType.RightPane:
                    // Centers the badge under the element and overlaps its bottom edge by 8 units;
                    // large buttons and menu items use 5 and 10.
                    offset.X += (this.Element.RenderSize.Width - size.Width) / 2 * dir;
                    offset.Y += this.Element.RenderSize.Height - 8;
                    break;

                case RibbonItemType.LargeButton:
                    offset.X += (this.Element.RenderSize.Width - size.Width) / 2 * dir;
                    offset.Y += this.Element.RenderSize.Height - 5;
                    break;

                case RibbonItemType.SmallButton:
                case RibbonItemType.NormalButton:
                    this.UpdateSmallButtonPosition(ref offset, size);
                    break;

                case RibbonItemType.MenuItem:
                    offset.X += (this.Element.RenderSize.Width - size.Width) / 2 * dir;
                    offset.Y += this.Element.RenderSize.Height - 10;
                    break;

                case RibbonItemType.BackstageItem:
                    var contentPresenter = VisualTree.FindDescendant<ContentPresenter>(this.Element);
                    var pos = this.GetOffsetFromRoot(contentPresenter);
                    // Places the badge just before the content presenter, keeping the element's Y
                    // unchanged.
                    offset.X = pos.X - size.Width;
                    break;

                default:
                    // Unlisted item types center under the element without flow-direction scaling
                    // and sit right at its bottom edge.
                    offset.X += (this.Element.RenderSize.Width - size.Width) / 2;
                    offset.Y += this.Element.RenderSize.Height;
                    break;
            }

            // In right-to-left layout the origin from TransformToVisual is the element's right
            // edge, so the badge is shifted by its own width; a BackstageItem was already placed
            // to the left of its content presenter, so it moves the other way instead.
            if (dir == -1)
            {
                offset.X += this.RibbonItemType != RibbonItemType.BackstageItem ? -size.Width : size.Width;
            }

            this.Position = new Point(offset.X, offset.Y);
        }

        private void UpdateSmallButtonPosition(ref Point keyTipPosition, Size size)
        {
            Microsoft.UI.Xaml.Controls.IconElement icon;
            var imagePos = this.GetImageOffset(out icon);
            var dir = this.Element.FlowDirection == FlowDirection.LeftToRight ? 1 : -1;
            if (icon != null)
            {
                // Centers horizontally between the element's left edge and the icon's center: half
                // the icon width plus half the gap from the element to the icon, so with a 16-wide
                // icon 20 units in, the X offset becomes 8 + 10 = 18.
                keyTipPosition.X += (((icon.ActualWidth / 2) + ((imagePos.X - keyTipPosition.X) / 2)) * dir);
            }
            else
            {
                keyTipPosition.X += (this.Element.RenderSize.Width - size.Width) / 2 * dir;
            }

            // Line2 is shifted down by half the keytip height, so the row test compares against
            // the middle of the badge rather than its top edge.
            double line2 = this.LineInfo.Line2 + size.Height / 2;
            // An element whose bottom edge is still above that threshold belongs to the first row,
            // one whose top is below it belongs to the third row, and anything in between snaps to
            // the second row; Y is replaced, not offset.
            if ((keyTipPosition.Y + this.Element.RenderSize.Height) < line2)
            {
                keyTipPosition.Y = this.LineInfo.Line1;
            }
            else if (keyTipPosition.Y > line2)
            {
                keyTipPosition.Y = this.LineInfo.Line3;
            }
            else
            {
                keyTipPosition.Y = this.LineInfo.Line2;
            }
        }

        private Point GetImageOffset(out Microsoft.UI.Xaml.Controls.IconElement icon)
        {
            icon = null;
            var iconButton = this.Element as IRibbonElement;
            // Only a Button's icon is used; a BackstageView item may also be a ListViewItem, and a
            // later match overrides an earlier one.
            if (iconButton != null && iconButton is Button)
            {
                icon = iconButton.Icon;
            }

            var iconButton2 = this.Element as IBackstageViewItem;
            if (iconButton2 != null)
            {
                if (iconButton2 is ListViewItem || iconButton2 is Button)
                {
                    icon = iconButton2.Icon;
                }
            }

            // With no icon this yields (0, 0), and the caller then falls back to centering on the
            // element.
            return this.GetOffsetFromRoot(icon);
        }

        /// <summary>
        /// Gets the relative position of the specified element from the root.
        /// </summary>
        /// <returns>The offset.</returns>
        internal Point GetOffsetFromRoot(UIElement element)
        {
            Point offset = new Point();
            // A null element yields the root origin (0, 0) rather than throwing.
            if (element != null)
            {
                var trans = element.TransformToVisual(this.VisualRoot);
                offset = trans.TransformPoint(new Point(0, 0));
            }

            return offset;
        }

        /// <summary>
        /// Sets the KeyTip parent popup's horizontal and vertical offset.
        /// </summary>
        private void SetParentPopupOffsets()
        {
            if (this.ParentPopup != null)
            {
                // The popup offsets are in VisualRoot coordinates, since every position comes from
                // GetOffsetFromRoot.
                this.ParentPopup.HorizontalOffset = this.Position.X;
                this.ParentPopup.VerticalOffset = this.Position.Y;
            }
        }
        #endregion Methods

    }

    /// <summary>
    /// Three Y values, top to bottom, where small-button badges are snapped so badges in the same
    /// row line up.
    /// </summary>
    internal class KeyTipsLineInfo
    {
        public double Line1 { get; set; }

        public double Line2 { get; set; }

        public double Line3 { get; set; }
    }
}
