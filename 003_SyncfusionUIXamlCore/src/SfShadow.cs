/*
 * Draws a composition drop shadow behind the element held in Content. When the template is applied
 * and EnableShadow is true, a DropShadow is attached to a SpriteVisual, which becomes the child
 * visual of the PART_Canvas template part. The shadow's mask comes from the content's own alpha
 * mask for shapes, images and text blocks, or from a rounded-rectangle surface when
 * ShadowCornerRadius is positive. Each arrange pass moves and sizes the sprite, and the
 * rounded-rectangle surface if there is one, to match where the content was laid out. Property
 * callbacks push changes into the composition objects, so color, blur, offset and corner radius
 * changes have no effect until the drop shadow exists.
 */
using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Syncfusion.Core.WinUI;
using System.Numerics;
using Windows.Foundation;


namespace Syncfusion.UI.Xaml.Core
{
    /// <summary>
    /// Applies a backing shadow behind an element.
    /// </summary>
    [ContentProperty(Name = "Content")]
    public class SfShadow : Control
    {
        #region Variables

        /// <summary>
        /// Template part whose composition visual hosts the shadow sprite; null when the template
        /// has no Canvas named PART_Canvas, and then no shadow is built.
        /// </summary>
        private Canvas shadowCanvas;
        /// <summary>
        /// Shadow shared by all property callbacks; null until CreateShadowEffect runs, and null
        /// again after EnableShadow is set to false.
        /// </summary>
        private global::Microsoft.UI.Composition.DropShadow dropShadow;
        /// <summary>
        /// Set only when the mask is built from ShadowCornerRadius; ArrangeOverride resizes it and
        /// OnShadowCornerRadiusChanged updates its radius in place instead of building a new mask.
        /// </summary>
        private global::Microsoft.UI.Composition.CompositionRoundedRectangleGeometry geometry;
        /// <summary>
        /// Visual that carries the shadow; ArrangeOverride keeps its offset and size in step with
        /// the content.
        /// </summary>
        private global::Microsoft.UI.Composition.SpriteVisual spriteVisual;
        /// <summary>
        /// Renders shapeVisual into the surface brush used as the rounded-rectangle mask; its
        /// SourceSize follows the content size.
        /// </summary>
        private global::Microsoft.UI.Composition.CompositionVisualSurface visualSurface;
        private global::Microsoft.UI.Composition.ShapeVisual shapeVisual;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the color of the backing shadow.
        /// </summary>
        public global::Windows.UI.Color Color
        {
            get { return (global::Windows.UI.Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the depth of blur on the backing shadow.
        /// </summary>
        public double BlurRadius
        {
            get { return (double)GetValue(BlurRadiusProperty); }
            set { SetValue(BlurRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the x-axis offset of the backing shadow.
        /// </summary>
        public double OffsetX
        {
            get { return (double)GetValue(OffsetXProperty); }
            set { SetValue(OffsetXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the y-axis offset of the backing shadow.
        /// </summary>
        public double OffsetY
        {
            get { return (double)GetValue(OffsetYProperty); }
            set { SetValue(OffsetYProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the backing shadow for the content. 
        /// This property is applicable only when the content is not a shape
        /// or is not an image and text block with alpha mask.
        /// </summary>
        public double ShadowCornerRadius
        {
            // Default 0 means no rounded-rectangle mask is built for content that is not a shape,
            // image or text block.
            get { return (double)GetValue(ShadowCornerRadiusProperty); }
            set { SetValue(ShadowCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the element to a backing shadow.
        /// </summary>
        public FrameworkElement Content
        {
            // Any change re-picks the mask through OnContentChanged.
            get { return (FrameworkElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the shadow can be rendered or not.
        /// </summary>
        public bool EnableShadow
        {
            // Defaults to true, so a shadow is built as soon as the template is applied.
            get { return (bool)GetValue(EnableShadowProperty); }
            set { SetValue(EnableShadowProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance for the <see cref="SfShadow"/> class.
        /// </summary>
        public SfShadow()
        {
            // Lets the default style for SfShadow supply the template in which OnApplyTemplate
            // looks for PART_Canvas.
            this.DefaultStyleKey = typeof(SfShadow);
            this.Loaded += OnLoaded;
        }

        #endregion

        #region Override Methods

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-cast yields null if the part is missing or is not a Canvas.
            shadowCanvas = GetTemplateChild("PART_Canvas") as Canvas;

            // Building the shadow needs the canvas for both the compositor and the host visual;
            // EnableShadow changes made before the template exists skip creation, so this is where
            // the first shadow is made.
            if (shadowCanvas != null && this.EnableShadow)
            {
                this.CreateShadowEffect();
            }
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The base arrange runs first so the content's final position and RenderSize are
            // settled before they are read.
            Size returnSize = base.ArrangeOverride(finalSize);

            if (Content != null && this.EnableShadow)
            {
                // The transform gives the content's position relative to this control; for content
                // with a left margin of 10 and a top margin of 20 the point is (10, 20), so the
                // sprite sits there and the drop shadow is shifted from that spot by OffsetX and
                // OffsetY.
                var transform = ((UIElement)Content).TransformToVisual(this);

                Point point = transform.TransformPoint(new Point(0, 0));
                if (spriteVisual != null)
                {
                    this.spriteVisual.Offset = new Vector3((float)point.X, (float)point.Y, 0);
                    // The sprite takes the content's rendered size, so the shadow covers the same
                    // area as the content.
                    this.spriteVisual.Size = ((UIElement)Content).RenderSize.ToVector2();
                }

                // These three exist only for the corner-radius mask; they are sized together so
                // the mask matches the sprite, e.g. content of 200 by 100 gives a 200 by 100
                // geometry, shape visual and source surface.
                if (this.geometry != null && this.visualSurface != null && this.shapeVisual != null)
                {
                    var size = ((UIElement)Content).RenderSize.ToVector2();
                    this.visualSurface.SourceSize = this.shapeVisual.Size = geometry.Size = size;
                }
            }

            return returnSize;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Validates the license when the control is loaded.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">An <see cref="RoutedEventArgs"/> that contains the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LicenseHelper.ValidateLicense(XamlRoot, ignoreLicense: true, Licensing.Platform.WinUI);
        }

        #endregion

        #region Methods

        private void CreateShadowEffect()
        {
            // The compositor is taken from the canvas visual so every composition object shares
            // the compositor of the visual that hosts them.
            var compositor = ElementCompositionPreview.GetElementVisual(shadowCanvas).Compositor;

            dropShadow = compositor.CreateDropShadow();
            dropShadow.BlurRadius = (float)BlurRadius;
            dropShadow.Color = Color;
            dropShadow.Offset = new Vector3((float)OffsetX, (float)OffsetY, 0);

            // A null mask leaves the shadow shaped by the sprite's rectangular bounds.
            dropShadow.Mask = GetAlphaMask();

            this.spriteVisual = compositor.CreateSpriteVisual();
            this.spriteVisual.Shadow = dropShadow;

            // Replaces any child visual already set on the canvas, so enabling the shadow again
            // swaps in the new sprite.
            ElementCompositionPreview.SetElementChildVisual(shadowCanvas, spriteVisual);
        }

        private CompositionBrush GetAlphaMask()
        {
            CompositionBrush mask = null;

            // Shapes, images and text blocks use their own alpha masks, so ShadowCornerRadius does
            // not apply to them; other content gets a rounded-rectangle mask only when the radius
            // is above 0, and otherwise the mask stays null.
            if (Content is Shape shape)
            {
                mask = shape.GetAlphaMask();
            }
            else if (Content is Image image)
            {
                mask = image.GetAlphaMask();
            }
            else if (Content is TextBlock textBlock)
            {
                mask = textBlock.GetAlphaMask();
            }
            else if (Content != null && shadowCanvas != null && ShadowCornerRadius > 0)
            {
                mask = CreateGeometryForCornerRadius();
            }

            return mask;
        }

        /// <summary>
        /// Geometry size is not set here; ArrangeOverride sizes it from the content, which is why
        /// callers invalidate arrange afterwards.
        /// </summary>
        private CompositionBrush CreateGeometryForCornerRadius()
        {
            var compositor = ElementCompositionPreview.GetElementVisual(this.shadowCanvas).Compositor;
            geometry = compositor.CreateRoundedRectangleGeometry();

            // The same radius is used on both axes.
            geometry.CornerRadius = new Vector2((float)ShadowCornerRadius);

            var spriteShape = compositor.CreateSpriteShape(geometry);
            // Only the alpha of the fill counts for a mask, so an opaque fill makes the whole
            // rounded rectangle cast shadow.
            spriteShape.FillBrush = compositor.CreateColorBrush(global::Windows.UI.Color.FromArgb(255, 0x00, 0x00, 0x00));

            shapeVisual = compositor.CreateShapeVisual();
            shapeVisual.Shapes.Add(spriteShape);

            visualSurface = compositor.CreateVisualSurface();
            visualSurface.SourceVisual = shapeVisual;

            return compositor.CreateSurfaceBrush(visualSurface);
        }

        /// <summary>
        /// Updates the live shadow only; before creation the new color is picked up by
        /// CreateShadowEffect.
        /// </summary>
        private void OnColorChanged()
        {
            if (dropShadow != null)
            {
                dropShadow.Color = Color;
            }
        }

        private void OnBlurRadiusChanged()
        {
            if (dropShadow != null)
            {
                dropShadow.BlurRadius = (float)BlurRadius;
            }
        }

        /// <summary>
        /// OffsetX and OffsetY share this callback, so either change rebuilds the full offset
        /// vector.
        /// </summary>
        private void OnOffsetChanged()
        {
            if (dropShadow != null)
            {
                dropShadow.Offset = new Vector3((float)OffsetX, (float)OffsetY, 0);
            }
        }

        private void OnShadowCornerRadiusChanged()
        {
            if (dropShadow != null)
            {
                // An existing geometry is updated in place; otherwise a new rounded-rectangle mask
                // is built and assigned.
                if (geometry != null)
                {
                    geometry.CornerRadius = new Vector2((float)ShadowCornerRadius);
                }
                else
                {
                    dropShadow.Mask = CreateGeometryForCornerRadius();
                }

                // Needed so a geometry that was just created gets its size in ArrangeOverride.
                this.InvalidateArrange();
            }
        }

        private void OnContentChanged()
        {
            if (spriteVisual != null)
            {
                // Removing the content detaches the shadow from the sprite but keeps dropShadow,
                // so it is reattached when new content arrives.
                this.spriteVisual.Shadow = Content != null ? dropShadow : null;
            }

            if (dropShadow != null)
            {
                // GetAlphaMask builds a mask for the new content type, which may create a new
                // geometry and surface.
                dropShadow.Mask = Content != null ? GetAlphaMask() : null;
            }

            this.InvalidateArrange();
        }

        private void OnEnableShadowChanged()
        {
            // Each enable builds a new shadow and sprite; the arrange pass then positions and
            // sizes them.
            if (this.EnableShadow)
            {
                if (this.shadowCanvas != null)
                {
                    this.CreateShadowEffect();
                }

                this.InvalidateArrange();
            }
            else
            {
                // Disabling detaches the shadow and drops the references, so callbacks do nothing
                // until the shadow is enabled again.
                if (this.spriteVisual != null)
                {
                    this.spriteVisual.Shadow = null;
                    this.spriteVisual = null;
                }

                if (this.dropShadow != null)
                {
                    this.dropShadow = null;
                }
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// The static callbacks below forward each property change to the matching instance method.
        /// </summary>
        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SfShadow)d).OnColorChanged();
        }

        private static void OnBlurRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SfShadow)d).OnBlurRadiusChanged();
        }

        private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SfShadow)d).OnOffsetChanged();
        }

        private static void OnShadowCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SfShadow)d).OnShadowCornerRadiusChanged();
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SfShadow)d).OnContentChanged();
        }

        private static void OnEnableShadowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SfShadow)d).OnEnableShadowChanged();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the Color dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(global::Windows.UI.Color), typeof(SfShadow),
                new PropertyMetadata(global::Windows.UI.Color.FromArgb(64, 0x00, 0x00, 0x00), OnColorChanged));

        /// <summary>
        /// Identifies the BlurRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty BlurRadiusProperty =
            DependencyProperty.Register(nameof(BlurRadius), typeof(double), typeof(SfShadow),
                new PropertyMetadata(8d, OnBlurRadiusChanged));

        /// <summary>
        /// Identifies the OffsetX dependency property.
        /// </summary>
        public static readonly DependencyProperty OffsetXProperty =
            DependencyProperty.Register(nameof(OffsetX), typeof(double), typeof(SfShadow),
                new PropertyMetadata(4d, OnOffsetChanged));

        /// <summary>
        /// Identifies the OffsetY dependency property.
        /// </summary>
        public static readonly DependencyProperty OffsetYProperty =
            DependencyProperty.Register(nameof(OffsetY), typeof(double), typeof(SfShadow),
                new PropertyMetadata(4d, OnOffsetChanged));

        /// <summary>
        /// Identifies the ShadowCornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty ShadowCornerRadiusProperty =
            DependencyProperty.Register(nameof(ShadowCornerRadius), typeof(double), typeof(SfShadow),
                new PropertyMetadata(0d, OnShadowCornerRadiusChanged));

        /// <summary>
        /// Identifies the Content dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(FrameworkElement), typeof(SfShadow),
                new PropertyMetadata(null, OnContentChanged));

        /// <summary>
        /// Identifies the EnableShadow dependency property.
        /// </summary>
        public static readonly DependencyProperty EnableShadowProperty =
            DependencyProperty.Register(nameof(EnableShadow), typeof(bool), typeof(SfShadow),
                new PropertyMetadata(true, OnEnableShadowChanged));
    }

    #endregion
}
