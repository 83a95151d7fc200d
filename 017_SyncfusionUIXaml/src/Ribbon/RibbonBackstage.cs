using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Syncfusion.UI.Xaml.Core;
using System;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the backstage container of the <see cref="SfRibbon"/>.
    /// </summary>
    public sealed class RibbonBackstage : ContentControl, IDisposable
    {
        /// <summary>
        /// Registers the <see cref="Target"/> property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
        DependencyProperty.Register(
        "Target", typeof(FrameworkElement), typeof(RibbonBackstage),
        new PropertyMetadata(null, OnTargetPropertyChanged));

        /// <summary>
        /// Shown at the target's origin and resized to the target, so the backstage covers the
        /// whole host area.
        /// </summary>
        Popup? backstagePopup;

        Grid? backstageContentGrid;

        /// <summary>
        /// Kept on its own so a value set before the template is applied is not lost; the popup
        /// picks it up when the template is applied.
        /// </summary>
        bool isOpen;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonBackstage"/> class.
        /// </summary>
        public RibbonBackstage()
        {
            this.DefaultStyleKey = typeof(RibbonBackstage);
        }

        internal SfRibbon? Ribbon { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="FrameworkElement"/> that is used to find the size of the <see cref="RibbonBackstage"/>.
        /// </summary>
        public FrameworkElement? Target
        {
            get => (FrameworkElement)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        internal bool IsOpen
        {
            get
            {
                return isOpen;
            }

            set
            {
                isOpen = value;
                if (this.backstagePopup != null)
                {
                    this.backstagePopup.IsOpen = this.isOpen;
                }
            }
        }

        void OnBackstagePopupLoaded(object sender, RoutedEventArgs e)
        {
            if (Target == null)
            {
                // Without an explicit target, the ribbon's nearest FrameworkElement parent
                // supplies the size, so Ribbon must be set before the popup loads.
                Target = this.Ribbon.FindParent<FrameworkElement>();
            }

            this.PlaceRibbonBackstage();
        }

        void TargetSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A zero width or height comes from a collapsed or unmeasured host; placing against it
            // would shrink the backstage to nothing.
            if (e.NewSize.Width > 0 && e.NewSize.Height > 0)
            {
                this.PlaceRibbonBackstage();
            }
        }

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            this.backstageContentGrid = GetTemplateChild("BackstageContentGrid") as Grid;
            this.backstagePopup = GetTemplateChild("BackstagePopup") as Popup;
            // Hooked before opening so placement runs once the popup is in the tree and the target
            // can be measured.
            this.backstagePopup.Loaded += this.OnBackstagePopupLoaded;
            // Follows the stored open state; the popup loads and fires Loaded once it is first
            // opened.
            this.backstagePopup.IsOpen = this.isOpen;
            base.OnApplyTemplate();
        }

        private static void OnTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonBackstage? backstage = d as RibbonBackstage;

            // Unhooks the old target so a replaced host no longer repositions this backstage.
            if (e.OldValue != null)
            {
                (e.OldValue as FrameworkElement).SizeChanged -= backstage.TargetSizeChanged;
            }

            if (e.NewValue != null)
            {
                (e.NewValue as FrameworkElement).SizeChanged += backstage.TargetSizeChanged;
            }

            // Runs on every target change, including when Target becomes null, in which case
            // nothing is placed.
            backstage.PlaceRibbonBackstage();
        }

        private void PlaceRibbonBackstage()
        {
            if (this.Target != null)
            {
                // Copies the ribbon's direction, when set, so the popup offset and content mirror together.
                this.FlowDirection = this.Ribbon?.FlowDirection ?? this.FlowDirection;
                // In right-to-left layout the origin is the target's right edge; for a 800 wide
                // target the point is (800, 0) before transform.
                double position = this.FlowDirection == FlowDirection.LeftToRight ? 0 : this.Target.RenderSize.Width;
                // Offsets are relative to this control, so the target's origin is converted into
                // this control's coordinates.
                Windows.Foundation.Point elementLocation = this.Target
                    .TransformToVisual(this)
                    .TransformPoint(new Windows.Foundation.Point(position, 0));
                if (this.backstagePopup != null)
                {
                    this.backstagePopup.HorizontalOffset = elementLocation.X;
                    this.backstagePopup.VerticalOffset = elementLocation.Y;
                }

                if (this.backstageContentGrid != null)
                {
                    this.backstageContentGrid.Width = this.Target.RenderSize.Width;
                    this.backstageContentGrid.Height = this.Target.RenderSize.Height;
                }
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            if (this.Ribbon != null)
            {
                this.Ribbon = null;
            }

            if (backstagePopup != null)
            {
                this.backstagePopup.Loaded -= this.OnBackstagePopupLoaded;
                this.backstagePopup = null;
            }

            this.backstageContentGrid = null;
            if (this.Target != null)
            {
                this.Target.SizeChanged -= this.TargetSizeChanged;
                Target = null;
            }
        }
    }
}
