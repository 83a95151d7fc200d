/*
 * Shows a skeleton placeholder with a moving highlight while the real content is hidden. The
 * Loaded handler and the property-change callbacks pick a template grid and store it in
 * shimmerContainer. That grid is a preset chosen by Type, a grid holding CustomLayout, or a grid
 * stacking RepeatCount clones of a preset. CreateAnimation then masks each Shape in that grid with
 * a composition gradient whose Offset is animated forever, so a highlight band sweeps across the
 * shapes. SetVisibilityForShimmer shows or hides the Viewbox around whatever grid the field holds
 * at that moment, so the field must be switched in the right order around each call. While
 * IsActive is true, Content is kept at zero opacity.
 */
using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Syncfusion.Core.WinUI;
using System;
using System.Linq;
using System.Numerics;
using Windows.Foundation;
using Windows.UI;

namespace Syncfusion.UI.Xaml.Core
{
    /// <summary>
    ///  The SfShimmer control allows you to create a circle persona, square persona, Article, Feed and profile layout that looks very similar to the real UI that you want to load. This control bridges the gap by providing a placeholder Skeleton UI until the actual UI is loaded. So that it offers a great user experience.
    /// </summary>
    public class SfShimmer : ContentControl
    {
        /// <summary>
        /// Grid being animated: either a preset grid from the template or Grid_CustomLayout.
        /// Several methods reassign it partway through, and SetVisibilityForShimmer acts on
        /// whichever grid it holds when called.
        /// </summary>
        private Grid shimmerContainer;

        /// <summary>
        ///  Specify the duration of wave to move the entire length of the shimmer layout.
        /// </summary>
        public static readonly DependencyProperty WaveDurationProperty =
            DependencyProperty.Register("WaveDuration", typeof(double), typeof(SfShimmer), new PropertyMetadata(1000.0, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// Specify the duration of wave to move the entire length of the shimmer layout.
        /// </summary>
        public double WaveDuration
        {
            // Milliseconds for one sweep of the band, used directly as the composition animation
            // duration. A change rebuilds the animations only once shimmerContainer has been set.
            get { return (double)GetValue(WaveDurationProperty); }
            set { SetValue(WaveDurationProperty, value); }
        }

        /// <summary>
        /// specify the direction of the wave to flow across the shimmer layout.
        /// </summary>
        internal static readonly DependencyProperty WaveDirectionProperty =
            DependencyProperty.Register("WaveDirection", typeof(ShimmerWaveDirection), typeof(SfShimmer), new PropertyMetadata(ShimmerWaveDirection.Default, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// specify the direction of the wave to flow across the shimmer layout.
        /// </summary>
        internal ShimmerWaveDirection WaveDirection
        {
            // Decides which Offset component is animated and whether the animation runs reversed.
            // TopToBottom and BottomToTop lay the gradient out vertically. Every other value,
            // Default included, lays it out horizontally, and Default also tilts it by 10 degrees.
            get { return (ShimmerWaveDirection)GetValue(WaveDirectionProperty); }
            set { SetValue(WaveDirectionProperty, value); }
        }

        /// <summary>
        /// context width of the wave.
        /// </summary>
        public static readonly DependencyProperty WaveWidthProperty =
            DependencyProperty.Register("WaveWidth", typeof(double), typeof(SfShimmer), new PropertyMetadata(200.0, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// Context width of the wave.
        /// </summary>
        public double WaveWidth
        {
            // Measured in pixels along the sweep. CreateAnimation divides it by the container's
            // width or height to get the fraction of the gradient that the band covers.
            get { return (double)GetValue(WaveWidthProperty); }
            set { SetValue(WaveWidthProperty, value); }
        }

        /// <summary>
        /// The color of the wave cross across the shimmer layout.
        /// </summary>
        public static readonly DependencyProperty WaveColorProperty =
            DependencyProperty.Register("WaveColor", typeof(Color), typeof(SfShimmer), new PropertyMetadata(Color.FromArgb((byte)153, (byte)158, (byte)255, (byte)255), new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// The color of the wave cross across the shimmer layout.
        /// </summary>
        public Color WaveColor
        {
            // Used as the middle gradient stop, placed between two stops taken from Fill.
            get { return (Color)GetValue(WaveColorProperty); }
            set { SetValue(WaveColorProperty, value); }
        }

        /// <summary>
        /// Enables or disable the shimmer animation.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(SfShimmer), new PropertyMetadata(true, new PropertyChangedCallback(OnIsActiveChanged)));

        /// <summary>
        /// Enables or disable the shimmer animation.
        /// </summary>
        public bool IsActive
        {
            // Drives both the animation and the opacity of Content (0 while active, 1 otherwise).
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Specifies the predefined shimmer types that can be displayed in your app. You can also NOT set a value for the Type property and instead can set a custom shimmer layout to the CustomLayout property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(ShimmerType), typeof(SfShimmer), new PropertyMetadata(ShimmerType.CirclePersona, new PropertyChangedCallback(OnTypeChanged)));

        /// <summary>
        /// Specifies the predefined shimmer types that can be displayed in your app. You can also NOT set a value for the Type property and instead can set a custom shimmer layout to the CustomLayout property.
        /// </summary>
        public ShimmerType Type
        {
            // OnTypeChanged ignores changes while CustomLayout is set, so the preset only matters
            // when no custom layout is given.
            get { return (ShimmerType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        ///  The background color of the shimmer type.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(SfShimmer), new PropertyMetadata(new SolidColorBrush(Color.FromArgb((byte)1, (byte)220, (byte)220, (byte)220)), new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// The background color of the shimmer type.
        /// </summary>
        public Brush Fill
        {
            // CreateAnimation reads a single color from this brush through GetColorFromBrush.
            // Cloned and replacement shapes are given the brush object itself.
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Gets or sets an object that contains data for the shimmer loading state.
        /// </summary>
        public FrameworkElement CustomLayout
        {
            // When set, the layout is placed into Grid_CustomLayout and altered in place: any leaf
            // that is neither a Panel nor a Shape is swapped for a Rectangle.
            get { return (FrameworkElement)GetValue(CustomLayoutProperty); }
            set { SetValue(CustomLayoutProperty, value); }
        }

        /// <summary>
        /// Identifies the CustomLayout dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomLayoutProperty =
            DependencyProperty.Register("CustomLayout", typeof(FrameworkElement), typeof(SfShimmer), new PropertyMetadata(null, new PropertyChangedCallback(OnCustomLayoutChanged)));

        /// <summary>
        /// Gets or sets the RepeatCount value.
        /// </summary>
        public int RepeatCount
        {
            // Values above 1 stack that many clones of the preset into equal rows. Ignored while
            // CustomLayout is set.
            get { return (int)GetValue(RepeatCountProperty); }
            set { SetValue(RepeatCountProperty, value); }
        }

        /// <summary>
        /// Identifies the RepeatCount dependency property.
        /// </summary>
        public static readonly DependencyProperty RepeatCountProperty =
            DependencyProperty.Register("RepeatCount", typeof(int), typeof(SfShimmer), new PropertyMetadata(1, new PropertyChangedCallback(OnRepeatCountChanged)));

        /// <summary>
        /// Initializes a new instance of the <see cref="SfShimmer"/> class.
        /// </summary>
        public SfShimmer()
        {
            // The style key lets the default template supply the named grids this class looks up.
            // Animation waits for Loaded because it needs template parts and measured sizes.
            this.DefaultStyleKey = typeof(SfShimmer);
            this.Loaded += SfShimmer_Loaded;
        }

        /// <summary>
        /// Called before the ContentChanged event occurs.
        /// </summary>
        /// <param name="oldValue">The old content value.</param>
        /// <param name="newValue">The new content value.</param>
        protected override void OnContentChanged(object oldValue, object newValue)
        {
            // Content is hidden by opacity, not removed, so it still takes part in layout while
            // the shimmer runs. Content that is not a UIElement is left as it is.
            if (newValue is UIElement newElement)
            {
                newElement.Opacity = this.IsActive ? 0 : 1;
            }
        }

        /// <summary>
        /// Sender as a shimmer for the wave and fill properties.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Skipped until a container has been found, so wave or fill values set before loading
            // simply take effect on the first UpdateAnimation.
            SfShimmer shimmer = sender as SfShimmer;
            if (shimmer != null && shimmer.shimmerContainer != null)
                shimmer.OnPropertyChanged();
        }

        /// <summary>
        /// Sender as a shimmer for IsActive.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private static void OnIsActiveChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // No container check here, because the instance method handles both the active and
            // inactive paths itself.
            SfShimmer shimmer = sender as SfShimmer;
            if (shimmer != null)
                shimmer.OnIsActiveChanged();
        }

        /// <summary>
        /// Sender as a shimmer for Type.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private static void OnTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SfShimmer shimmer = sender as SfShimmer;
            // Ignored while a custom layout is shown or before any grid has been found. This keeps
            // Type changes from replacing the custom layout.
            if (shimmer != null && shimmer.CustomLayout == null && shimmer.shimmerContainer != null)
                shimmer.OnTypeChanged(e);
        }

        /// <summary>
        /// Sender as a shimmer for CustomLayout.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private static void OnCustomLayoutChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SfShimmer shimmer = sender as SfShimmer;
            if (shimmer != null)
                shimmer.OnCustomLayoutChanged();
        }

        /// <summary>
        /// Sender as a shimmer for RepeatCount.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private static void OnRepeatCountChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SfShimmer shimmer = sender as SfShimmer;
            // Only the custom-layout case is filtered out here. The instance method looks up its
            // own grid through GetShimmerContainer.
            if (shimmer != null && shimmer.CustomLayout == null)
                shimmer.OnRepeatCountChanged();
        }

        private void OnPropertyChanged()
        {
            // Custom and repeated layouts both live in Grid_CustomLayout, so the field is pointed
            // there and CustomAnimation walks its nested panels. With a custom layout, this pass
            // also reapplies Fill to the shapes.
            if (this.CustomLayout != null || this.RepeatCount > 1)
            {
                shimmerContainer = (Grid)GetTemplateChild("Grid_CustomLayout");
                CustomAnimation(shimmerContainer.Children, shimmerContainer);
            }
            else
            {
                // A preset is animated directly. SetElementChildVisual replaces each shape's
                // earlier mask visual, so the rebuilt animation does not stack on top of the old
                // one.
                CreateAnimation(this.shimmerContainer.Children, this.shimmerContainer);
            }
        }

        private void OnIsActiveChanged()
        {
            // Reactivating goes through the same path as loading. Deactivating only collapses the
            // Viewbox around the current grid and leaves the composition animations attached.
            if (IsActive)
            {
                UpdateAnimation();
            }
            else if(this.shimmerContainer!=null)
            {
                this.SetVisibilityForShimmer(Visibility.Collapsed);
            }
            if(Content is UIElement contentElement)
            {
                contentElement.Opacity = this.IsActive ? 0 : 1;
            }
        }

        private void OnTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Collapses the old preset's Viewbox before the field moves to the new preset. With
            // repeats, RepeatCountGrid does its own hiding instead.
            if ((e.NewValue != e.OldValue) && (RepeatCount <= 1))
                SetVisibilityForShimmer(Visibility.Collapsed);

            // Must run before either branch, because both read shimmerContainer as the newly
            // selected preset.
            GetShimmerContainer();
            if (RepeatCount > 1)
            {
                RepeatCountGrid();
            }
            else
            {
                StartAnimation();
            }
        }

        private void OnRepeatCountChanged()
        {
            // The field may still hold Grid_CustomLayout from an earlier repeat pass, so that
            // grid's Viewbox is hidden first. Then the field switches back to the preset, whose
            // Viewbox is shown and animated.
            if (RepeatCount == 1 && IsActive)
            {
                SetVisibilityForShimmer(Visibility.Collapsed);
                GetShimmerContainer();
                SetVisibilityForShimmer(Visibility.Visible);
                StartAnimation();
                return;
            }
            // Every other case ends here. RepeatCountGrid returns early when inactive. A count of
            // zero or below leaves the stacking grid shown but empty, because neither loop runs.
            GetShimmerContainer();
            RepeatCountGrid();
        }

        private void OnCustomLayoutChanged()
        {
            // The field is pointed at the custom grid in both branches, because the else branch
            // first needs it to hide that grid.
            shimmerContainer = (Grid)GetTemplateChild("Grid_CustomLayout");

            // The grid is cleared before the layout is added, so setting a new CustomLayout
            // replaces the previous one rather than adding beside it.
            if (CustomLayout != null && shimmerContainer != null)
            {
                shimmerContainer.Visibility = Visibility.Visible;
                shimmerContainer.Children.Clear();
                shimmerContainer.Children.Add(CustomLayout);
                CustomAnimation(shimmerContainer.Children, shimmerContainer);
            }
            else
            {
                if (shimmerContainer != null)
                {
                    // Clearing CustomLayout hides the custom grid and falls back to the preset.
                    // StartAnimation does nothing while inactive.
                    shimmerContainer.Visibility = Visibility.Collapsed;
                    GetShimmerContainer();
                    StartAnimation();
                }
            }
        }

        /// <summary>
        /// Builds one masked composition sprite per Shape directly in the collection. Other
        /// elements are skipped, and nested panels are not entered; CustomAnimation recurses into
        /// them. Gradient geometry is expressed relative to container, so shapes in the same
        /// container share one continuous band.
        /// </summary>
        private void CreateAnimation(UIElementCollection animatableElements, FrameworkElement container)
        {
            
            foreach (var element in animatableElements)
            {
                if (element is Shape)
                {
                    var shapeElement = (Shape)element;
                    // The shape's top-left corner in container coordinates, which places its slice
                    // of the shared gradient.
                    Point relativePosition = (shapeElement).TransformToVisual(container).TransformPoint(new Point());
                    Compositor compositor = ElementCompositionPreview.GetElementVisual(container).Compositor;
                    var maskVisual = compositor.CreateSpriteVisual();
                    // The alpha mask limits the sprite to the shape's outline, so the highlight
                    // only appears where the shape is drawn.
                    var mask = (CompositionSurfaceBrush)((Shape)shapeElement).GetAlphaMask();

                    var maskBrush = compositor.CreateMaskBrush();

                    maskBrush.Mask = mask;

                    maskVisual.Brush = maskBrush;
                    // Sized to the shape's current layout size, which is why callers force layout
                    // before calling this method.
                    maskVisual.Size = new System.Numerics.Vector2((float)shapeElement.ActualWidth, (float)shapeElement.ActualHeight);
                    ElementCompositionPreview.SetElementChildVisual(shapeElement, maskVisual);
                    var animation = compositor.CreateScalarKeyFrameAnimation();
                    CompositionLinearGradientBrush gradientBrush = compositor.CreateLinearGradientBrush();

                    float relativeX, containerEndX, relativeSize;
                    float waveWidth;

                    if (WaveDirection == ShimmerWaveDirection.TopToBottom || WaveDirection == ShimmerWaveDirection.BottomToTop)
                    {
                        float relativeY = (float)relativePosition.Y;
                        float containerHeight = (float)container.ActualHeight;
                        float elementHeight = (float)shapeElement.ActualHeight;
                        // Vertical case, in units of the element's height. Example: a shape at
                        // y=40 and 80 tall in a 320-high container gives relativeX 0.5 and
                        // relativeSize 4, so the gradient runs from -0.5 to 3.5.
                        relativeX = (1.0f / elementHeight) * relativeY;
                        relativeSize = (float)containerHeight / elementHeight;
                        containerEndX = relativeSize - relativeX;
                        gradientBrush.StartPoint = new System.Numerics.Vector2(0, -relativeX);
                        gradientBrush.EndPoint = new System.Numerics.Vector2(0, containerEndX);
                        // The single-argument Vector2 constructor sets both X and Y, so the start
                        // offset is -(height + WaveWidth/2) on both axes.
                        gradientBrush.Offset = new System.Numerics.Vector2(-(float)(container.ActualHeight + WaveWidth / 2));
                        waveWidth = (float)(WaveWidth / container.ActualHeight);
                    }
                    else
                    {
                        float relativeX1 = (float)relativePosition.X;
                        float containerWidth = (float)container.ActualWidth;
                        float elementWidth = (float)shapeElement.ActualWidth;
                        // Example: a shape at x=50, 100 wide, in a 400-wide container gives
                        // relativeX 0.5, relativeSize 4 and containerEndX 3.5. The gradient
                        // therefore spans from the container's left edge to its right edge,
                        // whatever the shape's position.
                        relativeX = (1.0f / elementWidth) * relativeX1;
                        relativeSize = (float)containerWidth / elementWidth;
                        containerEndX = relativeSize - relativeX;
                        gradientBrush.StartPoint = new System.Numerics.Vector2(-relativeX, 0);
                        gradientBrush.EndPoint = new System.Numerics.Vector2(containerEndX, 0);
                        // Starts the band a quarter of the container width before its left edge,
                        // on both axes.
                        gradientBrush.Offset = new System.Numerics.Vector2(-(float)(container.ActualWidth / 4));
                        // Band width as a fraction of the container. For example, WaveWidth 200
                        // over a 400-wide container gives 0.5, so the stops sit at 0, 0.25 and
                        // 0.5.
                        waveWidth = (float)(WaveWidth / container.ActualWidth);
                    }
                                    

                    // Fill color at both edges, with WaveColor in the middle, gives a band that
                    // fades in and out.
                    gradientBrush.ColorStops.Add(compositor.CreateColorGradientStop(0.0f, GetColorFromBrush(Fill)));
                    gradientBrush.ColorStops.Add(compositor.CreateColorGradientStop(waveWidth / 2, WaveColor));
                    gradientBrush.ColorStops.Add(compositor.CreateColorGradientStop(waveWidth, GetColorFromBrush(Fill)));
                    
                    // The gradient is shown only through the shape's alpha mask set above.
                    maskBrush.Source = gradientBrush;

                    animation.Duration = TimeSpan.FromMilliseconds(WaveDuration);
                    // Repeats without end. Deactivating hides the Viewbox and does not stop the
                    // animation.
                    animation.IterationBehavior = AnimationIterationBehavior.Forever;
                    switch(WaveDirection)
                    {
                        case ShimmerWaveDirection.LeftToRight:
                            // With the only key frame at progress 1, the sweep runs from the
                            // Offset set above to the container width plus WaveWidth, so the band
                            // leaves the container completely.
                            animation.InsertKeyFrame(1, (float)(container.ActualWidth + WaveWidth), compositor.CreateLinearEasingFunction());
                            gradientBrush.StartAnimation("Offset.X", animation);
                            break;
                        case ShimmerWaveDirection.TopToBottom:
                            animation.InsertKeyFrame(1, (float)(container.ActualHeight + WaveWidth), compositor.CreateLinearEasingFunction());
                            gradientBrush.StartAnimation("Offset.Y", animation);
                            break;
                        case ShimmerWaveDirection.RightToLeft:
                            animation.InsertKeyFrame(1, (float)(container.ActualWidth + WaveWidth), compositor.CreateLinearEasingFunction());
                            // Reverse plays the key frames backward on each iteration, so the band
                            // moves the other way over the same range.
                            animation.Direction = AnimationDirection.Reverse;
                            gradientBrush.StartAnimation("Offset.X", animation);
                            break;
                        case ShimmerWaveDirection.BottomToTop:
                            animation.InsertKeyFrame(1, (float)(container.ActualHeight + WaveWidth), compositor.CreateLinearEasingFunction());
                            animation.Direction = AnimationDirection.Reverse;
                            gradientBrush.StartAnimation("Offset.Y", animation);
                            break;
                        case ShimmerWaveDirection.Default:
                        default:
                            // Example: for a 400x200 container and a shape at y=60, the offset
                            // starts at -(100 + 10) = -110 and Offset.X animates to 400 + 200 - 10
                            // = 590. The y/6 term shifts each shape's range by its height in the
                            // container, alongside the 10 degree tilt.
                            gradientBrush.Offset = new System.Numerics.Vector2(-(float)(container.ActualWidth / 4 + relativePosition.Y / 6));
                            gradientBrush.RotationAngleInDegrees = 10.0f;
                            animation.InsertKeyFrame(1, (float)(container.ActualWidth + container.ActualHeight - relativePosition.Y / 6), compositor.CreateLinearEasingFunction());
                            gradientBrush.StartAnimation("Offset.X", animation);
                            break;
                    }
                }
            }

            
        }

        /// <summary>
        /// Composition gradient stops need a Color, so a solid brush gives its color and a gradient
        /// brush gives its first stop's color. Any other brush type, or null, gives a fixed opaque
        /// color.
        /// </summary>
        private Windows.UI.Color GetColorFromBrush(Brush brush)
        {
            if (brush is SolidColorBrush solidBrush)
            {
                return solidBrush.Color;
            }
            else if (brush is GradientBrush gradientBrush)
            {
                return gradientBrush.GradientStops[0].Color;
            }

            return Windows.UI.Color.FromArgb(255, 220, 220, 220);
        }

        private void SfShimmer_Loaded(object sender, RoutedEventArgs e)
        {         
            // License validation runs on every load, before any animation work.
            LicenseHelper.ValidateLicense(this.XamlRoot, false, Syncfusion.Licensing.Platform.WinUI);
            if (this.IsActive)
            {
                UpdateAnimation();
            }
        }

        private void StartAnimation()
        {
            // Does nothing when no grid has been found or the control is inactive.
            if (shimmerContainer != null && IsActive)
            {
                SetVisibilityForShimmer(Visibility.Visible);
                // A Viewbox that was collapsed until now has zero actual sizes. Layout is forced
                // here so CreateAnimation reads real sizes and positions.
                shimmerContainer.UpdateLayout();
                CreateAnimation(shimmerContainer.Children, shimmerContainer);
            }
        }

        private void UpdateAnimation()
        {
            // Picks the preset first, because RepeatCountGrid and StartAnimation read it. The
            // custom branch then overrides the field.
            GetShimmerContainer();

            if (CustomLayout != null)
            {
                shimmerContainer = (Grid)GetTemplateChild("Grid_CustomLayout");
                shimmerContainer.Visibility = Visibility.Visible;
                SetVisibilityForShimmer(Visibility.Visible);
                // When the grid already has children from an earlier pass, nothing is added or
                // rebuilt, and the mask visuals already attached are kept.
                if (shimmerContainer.Children.Count == 0)
                {
                    shimmerContainer.Children.Add(CustomLayout);
                    CustomAnimation(shimmerContainer.Children, shimmerContainer);
                }
            }
            else if (RepeatCount > 1)
                RepeatCountGrid();
            else
                StartAnimation();
        }

        /// <summary>
        /// Has two modes. With CustomLayout set, it fills or replaces leaves and animates each
        /// panel's shapes relative to that panel. Otherwise it treats each child as a repeated grid
        /// and animates it relative to the whole stack.
        /// </summary>
        private void CustomAnimation(UIElementCollection animatableElements, FrameworkElement container)
        {
            //Here the uiElement is traversed using DFS algo to animate the leaf elements of the custom layout.
            if (this.CustomLayout != null)
            {
                foreach (FrameworkElement element in animatableElements.ToList())
                {
                    if (element is Panel panel)
                    {
                        CustomAnimation(panel.Children, panel);
                    }
                    else if (element is Shape shape)
                    {
                        // Existing shapes keep their geometry and only take the control's Fill.
                        shape.Fill = Fill;
                    }
                    else if (element is UIElement)
                    {
                        // Copies the explicit Height and Width. These are NaN when unset, in which
                        // case the rectangle sizes from its alignment and its panel.
                        var rectangle = new Rectangle()
                        {
                            Height = element.Height,
                            Width = element.Width,
                            Fill = this.Fill,
                            HorizontalAlignment = element.HorizontalAlignment,
                            Margin = element.Margin
                        };
                        // Keeps the replacement in the same grid cell and span as the element it
                        // replaces.
                        if (container is Grid)
                        {
                            Grid.SetRow(rectangle, Grid.GetRow(element));
                            Grid.SetColumn(rectangle, Grid.GetColumn(element));
                            Grid.SetRowSpan(rectangle, Grid.GetRowSpan(element));
                            Grid.SetColumnSpan(rectangle, Grid.GetColumnSpan(element));
                        }

                        int index = animatableElements.IndexOf(element);
                        // The loop walks a snapshot of the collection, so an item can be
                        // replaced here.
                        animatableElements.RemoveAt(index);
                        animatableElements.Insert(index, rectangle);

                    }
                }
                // Forces layout so that the new rectangles have sizes and positions before masks
                // are built. Nested panels were already animated during the recursion.
                shimmerContainer.UpdateLayout();
                // Called once per panel level, so each panel's own shapes get a wave scaled to
                // that panel.
                CreateAnimation(animatableElements, container);
            }
            else if (RepeatCount >= 1)
            {
                // Each child is taken to be a clone grid made by RepeatCountGrid. Passing the
                // whole stacked grid as container measures positions across all rows, so a single
                // band sweeps over every repeat.
                foreach (Grid element in animatableElements)
                {
                    CreateAnimation(((Panel)element).Children, shimmerContainer);
                }
            }
        }

        private void GetShimmerContainer()
        {
            // Maps Type to a template part name, falling back to the circle persona preset. The
            // result is null if the template has no such part.
            switch (this.Type)
            {
                case ShimmerType.CirclePersona:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_CirclePersona");
                    break;
                case ShimmerType.SquarePersona:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_SquarePersona");
                    break;
                case ShimmerType.Article:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_Article");
                    break;
                case ShimmerType.Feed:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_Feed");
                    break;
                case ShimmerType.Profile:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_Profile");
                    break;
                case ShimmerType.Shopping:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_Shopping");
                    break;
                case ShimmerType.Video:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_Video");
                    break;
                default:
                    shimmerContainer = (Grid)GetTemplateChild("Grid_CirclePersona");
                    break;
            }
        }

        /// <summary>
        /// Expects shimmerContainer to hold the preset grid, which callers set through
        /// GetShimmerContainer. When it finishes, the field holds Grid_CustomLayout instead.
        /// </summary>
        private void RepeatCountGrid()
        {
            if (!IsActive)
                return;
            //Get shimmerContainer will return the respective shimmer-preset(Article, shopping, Video,....)
            int i = 0;
            if (shimmerContainer != null)
            {
                Grid presetGrid = shimmerContainer;

                // Hides the preset's Viewbox while the field still points at the preset. The
                // Visible call further down then applies to the custom grid's Viewbox.
                SetVisibilityForShimmer(Visibility.Collapsed);

                shimmerContainer = (Grid)GetTemplateChild("Grid_CustomLayout");
                shimmerContainer.Visibility = Visibility.Visible;
                // Children and RowDefinitions are cleared, so each rebuild starts from an empty
                // grid.
                shimmerContainer.Children.Clear();
                shimmerContainer.RowDefinitions.Clear();

                // One star row per repeat. For example, RepeatCount 3 gives three rows, each a
                // third of the available height.
                for (int j = 0; j < RepeatCount; j++)
                {
                    shimmerContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                }

                for (; i < RepeatCount; i++)
                {
                    // A fresh clone is built for each row, because an element can have only one
                    // parent.
                    var repeatGrid = CloneGrid(presetGrid);
                    Grid.SetRow(repeatGrid, i);
                    shimmerContainer.Children.Add(repeatGrid);
                }

                SetVisibilityForShimmer(Visibility.Visible);

                // Layout is forced so that the clones have sizes and positions before
                // CustomAnimation builds masks over them.
                shimmerContainer.UpdateLayout();
                CustomAnimation(shimmerContainer.Children, shimmerContainer);
            }
        }

        /// <summary>
        /// Copies row and column definitions and clones each child, keeping the child's cell and
        /// span.
        /// </summary>
        private Grid CloneGrid(Grid originalGrid)
        {
            var newGrid = new Grid();
            foreach (var rowDefinition in originalGrid.RowDefinitions)
            {
                newGrid.RowDefinitions.Add(new RowDefinition { Height = rowDefinition.Height });
            }

            foreach (var columnDefinition in originalGrid.ColumnDefinitions)
            {
                newGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = columnDefinition.Width });
            }

            foreach (var child in originalGrid.Children)
            {
                if (child != null)
                {
                    var clonedChild = CloneUIElement(child);
                    int row = Grid.GetRow((FrameworkElement)child);
                    int column = Grid.GetColumn((FrameworkElement)child);
                    int rowSpan = Grid.GetRowSpan((FrameworkElement)child);
                    int columnSpan = Grid.GetColumnSpan((FrameworkElement)child);
                    // A row or column index is copied only when it fits the copied definitions;
                    // otherwise the clone stays at the default cell 0.
                    if (row >= 0 && row < newGrid.RowDefinitions.Count)
                    {
                        Grid.SetRow((FrameworkElement)clonedChild, row);
                    }

                    if (column >= 0 && column < newGrid.ColumnDefinitions.Count)
                    {
                        Grid.SetColumn((FrameworkElement)clonedChild, column);
                    }

                    // A span of 1 is the default, so only larger spans are written.
                    if (rowSpan > 1)
                    {
                        Grid.SetRowSpan((FrameworkElement)clonedChild, rowSpan);
                    }

                    if (columnSpan > 1)
                    {
                        Grid.SetColumnSpan((FrameworkElement)clonedChild, columnSpan);
                    }

                    newGrid.Children.Add(clonedChild);
                    // Each clone gets a uniform margin of 20 once it has at least one child.
                    newGrid.Margin = new Thickness(20);
                }
            }
            return newGrid;
        }

        /// <summary>
        /// Handles Rectangle and Ellipse; any other type gives null. Clones take the control's
        /// current Fill, not the original's, so the repeats follow Fill.
        /// </summary>
        private UIElement CloneUIElement(UIElement originalElement)
        {
            // Handle specific types of UIElements here
            UIElement clonedElement = null;

            if (originalElement is Rectangle originalRectangle)
            {
                clonedElement = new Rectangle
                {
                    Fill = this.Fill,
                    Height = originalRectangle.Height,
                    Width = originalRectangle.Width,
                    Margin = originalRectangle.Margin,
                    HorizontalAlignment = originalRectangle.HorizontalAlignment,
                    RadiusX = originalRectangle.RadiusX,
                    RadiusY = originalRectangle.RadiusY,
                };
            }
            else if (originalElement is Ellipse originalEllipse)
            {
                clonedElement = new Ellipse
                {
                    Fill = this.Fill,
                    Height = originalEllipse.Height,
                    Width = originalEllipse.Width,
                    Margin = originalEllipse.Margin
                };
            }
            return clonedElement;
        }

        private void SetVisibilityForShimmer(Visibility visibility)
        {
            // Acts on the parent of whichever grid the field holds at that moment, and only when
            // that parent is a Viewbox; the grid's own Visibility is not touched.
            Viewbox parentOfShimmer = ((Grid)shimmerContainer).Parent as Viewbox;
            if (parentOfShimmer != null)
                parentOfShimmer.Visibility = visibility;
        }
    }
}
