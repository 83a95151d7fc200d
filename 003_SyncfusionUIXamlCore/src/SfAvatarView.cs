/*
 * Displays an avatar by filling a template ContentPresenter with one generated view: an image, a
 * TextBlock of initials, an embedded character picture, caller-supplied content, or a Grid that
 * combines up to three group members. When the template is applied, UpdateControl picks the
 * content, sizes the template's root Border and then rounds its corners. After that, most
 * dependency properties forward through a static change callback to an instance handler that
 * refreshes only the part they affect. ContentType chooses the view, and the Default mode uses a
 * fixed priority: group source, then custom content, then image, then initials, then the first
 * built-in character picture. Group items are read by reflection through the member path
 * properties, and once hooked, a GroupSource that raises collection change notifications rebuilds
 * the group on each change.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Syncfusion.Core.WinUI;
using Syncfusion.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using Windows.UI;

namespace Syncfusion.UI.Xaml.Core
{
    /// <summary>
    /// Represents a control to display the user information as avatar in a simpler, richer, and more modern way.
    /// </summary>
    /// <example>
    /// <code><![CDATA[
    /// using Syncfusion.UI.Xaml.Core;
    /// SfAvatarView avatar = new SfAvatarView();
    /// avatar.AvatarShape = AvatarShape.Circle;
    /// avatar.AvatarSize = AvatarSize.Medium;
    /// avatar.ContentType = AvatarContentType.Initials;
    /// avatar.InitialsType = AvatarInitialsType.FirstAndLastCharacter;
    /// avatar.AvatarName = "Sample Name";
    /// ]]></code>
    /// </example>
    public class SfAvatarView : Control
    {
        /// <summary>
        /// Template parts are fetched in OnApplyTemplate and are null before that, or when the
        /// template has no part of that name and type; every method that writes to them checks for
        /// null first.
        /// </summary>
        private Border rootBorder;
        private ContentPresenter contentPresenter;
        /// <summary>
        /// Holds the TextBlock last built by SetInitials, so that changes to the name, the initials
        /// type and the font size can update its text and size in place.
        /// </summary>
        private TextBlock initialsView;
        /// <summary>
        /// Created on first use and shared by the embedded-resource path and the ImageSource path,
        /// so only its Source changes from one image to the next.
        /// </summary>
        private Image imageView;
        /// <summary>
        /// One TextBlock per shown group member, recreated by SetGroupView for the first, second
        /// and third item; they are kept as fields so a font size change can resize them without a
        /// rebuild.
        /// </summary>
        private TextBlock primaryTextBlock;
        private TextBlock secondaryTextBlock;
        private TextBlock tertiatyTextBlock;
        /// <summary>
        /// Created on the first group build and cleared on later builds rather than replaced, so
        /// the presenter keeps showing the same Grid instance.
        /// </summary>
        private Grid groupViewGrid;
        /// <summary>
        /// Tiles for the first three group items. Each rebuild creates new borders, and the Arrange
        /// methods then place them in groupViewGrid.
        /// </summary>
        private Border primaryBorder;
        private Border secondaryBorder;
        private Border tertairyBorder;

        /// <summary>
        /// Gets or sets the name of the property in the group item that holds the content of the avatar.
        /// </summary>
        public string ContentMemberPath
        {
            // This property has no change callback, so a new path is read only the next time the
            // group is rebuilt.
            get { return (string)GetValue(ContentMemberPathProperty); }
            set { SetValue(ContentMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the group item that holds the image path of the avatar.
        /// </summary>
        public string ImageSourceMemberPath
        {
            get { return (string)GetValue(ImageSourceMemberPathProperty); }
            set { SetValue(ImageSourceMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the group item that holds the name used for the initials.
        /// </summary>
        public string InitialsMemberPath
        {
            get { return (string)GetValue(InitialsMemberPathProperty); }
            set { SetValue(InitialsMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the group item that holds the color of the initials.
        /// </summary>
        public string InitialsColorMemberPath
        {
            // AddContent applies only values whose runtime type is exactly Windows.UI.Color; any
            // other value, such as a color name held in a string, is ignored.
            get { return (string)GetValue(InitialsColorMemberPathProperty); }
            set { SetValue(InitialsColorMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the group item that holds the background color of the avatar.
        /// </summary>
        public string BackgroundColorMemberPath
        {
            // As with the initials color, only a value that is exactly a Windows.UI.Color becomes
            // the tile background.
            get { return (string)GetValue(BackgroundColorMemberPathProperty); }
            set { SetValue(BackgroundColorMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ImageSource value used to display the image in avatar.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AvatarShape enum value used to specify the shape of avatar.
        /// </summary>
        public AvatarShape AvatarShape
        {
            // Circle takes its corner radius from the border height and Square uses a fixed table
            // value. Custom hands size, corners and font size over to Height, Width, CornerRadius
            // and FontSize.
            get { return (AvatarShape)GetValue(AvatarShapeProperty); }
            set { SetValue(AvatarShapeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AvatarSize enum value used to specify the size of avatar.
        /// </summary>
        public AvatarSize AvatarSize
        {
            get { return (AvatarSize)GetValue(AvatarSizeProperty); }
            set { SetValue(AvatarSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the CornerRadius value used to specify the corner radius of avatar.
        /// </summary>
        public CornerRadius CornerRadius
        {
            // Applied to the root border only while AvatarShape is Custom; the other shapes
            // compute their own radius.
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Height value used to specify the size of avatar.
        /// </summary>
        public double Height
        {
            // Copied to the root border only while AvatarShape is Custom. With its 0.0 default, a
            // Custom avatar stays zero-sized until Height and Width are given.
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Width value used to specify the size of avatar.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the FontSize value used to specify the font size of initials.
        /// </summary>
        public double FontSize
        {
            // GetFontSize uses this only for a Custom shape; for every other shape the size table
            // sets the font size and this value has no visible effect.
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Content value used to display the content in avatar.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ContentTemplate value used to specifies the template that can be applied to the Content property to display custom contents in avatar.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AvatarContentType enum value used to specify the type of content to be parsed in avatar content area.
        /// </summary>
        public AvatarContentType ContentType
        {
            get { return (AvatarContentType)GetValue(ContentTypeProperty); }
            set { SetValue(ContentTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AvatarCharacter enum value.
        /// </summary>
        /// <remarks>
        /// This is applicable only when the <see cref="ContentType"/> is set as <see cref="AvatarContentType.AvatarCharacter"/>.
        /// </remarks>
        public AvatarCharacter AvatarCharacter
        {
            get { return (AvatarCharacter)GetValue(AvatarCharacterProperty); }
            set { SetValue(AvatarCharacterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AvatarName value.
        /// </summary>
        /// <remarks>
        /// This is applicable only when the <see cref="ContentType"/> is set as <see cref="AvatarContentType.Initials"/>. 
        /// </remarks>
        public string AvatarName
        {
            // Shares its change callback with InitialsType, so a change to either one recomputes
            // the initials.
            get { return (string)GetValue(AvatarNameProperty); }
            set { SetValue(AvatarNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the AvatarInitialsType enum value.
        /// </summary>
        /// <remarks> 
        ///  This is applicable only when the <see cref="ContentType"/> is set as <see cref="AvatarContentType.Initials"/> and <see cref="AvatarName" /> is not empty.
        /// </remarks>
        public AvatarInitialsType InitialsType
        {
            get { return (AvatarInitialsType)GetValue(InitialsTypeProperty); }
            set { SetValue(InitialsTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the IEnumerable source used to display group of avatars.
        /// </summary>
        /// <remarks>
        /// This is applicable only when the <see cref="ContentType"/> is set as <see cref="AvatarContentType.Group"/> or Avatar content is not specified.
        /// </remarks>
        public IEnumerable GroupSource
        {
            // Only the first three items are shown. A source that implements
            // INotifyCollectionChanged triggers a full rebuild on each change.
            get { return (IEnumerable)GetValue(GroupSourceProperty); }
            set { SetValue(GroupSourceProperty, value); }
        }

        /// <summary>
        /// Dependency property for ImageSource.        
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView), new PropertyMetadata(null, OnImageSourcePropertyChanged));

        /// <summary>
        /// Dependency property for AvatarShape.
        /// </summary>
        public static readonly DependencyProperty AvatarShapeProperty =
            DependencyProperty.Register(nameof(AvatarShape), typeof(AvatarShape), typeof(SfAvatarView), new PropertyMetadata(AvatarShape.Circle, OnAvatarShapePropertyChanged));

        /// <summary>
        /// Dependency property for AvatarSize.
        /// </summary>
        public static readonly DependencyProperty AvatarSizeProperty =
            DependencyProperty.Register(nameof(AvatarSize), typeof(AvatarSize), typeof(SfAvatarView), new PropertyMetadata(AvatarSize.Small, OnAvatarSizePropertyChanged));

        /// <summary>
        /// Dependency property for CornerRadius.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(SfAvatarView), new PropertyMetadata(new CornerRadius(0), OnCornerRadiusPropertyChanged));

        /// <summary>
        /// Dependency property for Height.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register(nameof(Height), typeof(double), typeof(SfAvatarView), new PropertyMetadata(0.0, OnHeightPropertyChanged));

        /// <summary>
        /// Dependency property for Width.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(nameof(Width), typeof(double), typeof(SfAvatarView), new PropertyMetadata(0.0, OnWidthPropertyChanged));

        /// <summary>
        /// Dependency property for Font size.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register(nameof(FontSize), typeof(double), typeof(SfAvatarView), new PropertyMetadata(18.0, OnFontSizePropertyChanged));

        /// <summary>
        /// Dependency property for ContentType.
        /// </summary>
        public static readonly DependencyProperty ContentTypeProperty =
            DependencyProperty.Register(nameof(ContentType), typeof(AvatarContentType), typeof(SfAvatarView), new PropertyMetadata(AvatarContentType.Default, OnContentTypePropertyChanged));

        /// <summary>
        /// Dependency property for AvatarName.
        /// </summary>
        public static readonly DependencyProperty AvatarNameProperty =
            DependencyProperty.Register(nameof(AvatarName), typeof(string), typeof(SfAvatarView), new PropertyMetadata(string.Empty, OnInitialsTypePropertyChanged));

        /// <summary>
        /// Dependency property for InitialsType.
        /// </summary>
        public static readonly DependencyProperty InitialsTypeProperty =
            DependencyProperty.Register(nameof(InitialsType), typeof(AvatarInitialsType), typeof(SfAvatarView), new PropertyMetadata(AvatarInitialsType.SingleCharacter, OnInitialsTypePropertyChanged));

        /// <summary>
        /// Dependency property for AvatarCharacter.
        /// </summary>
        public static readonly DependencyProperty AvatarCharacterProperty =
            DependencyProperty.Register(nameof(AvatarCharacter), typeof(AvatarCharacter), typeof(SfAvatarView), new PropertyMetadata(AvatarCharacter.Avatar1, OnAvatarCharacterPropertyChanged));

        /// <summary>
        /// Dependency property for GroupSource.
        /// </summary>
        public static readonly DependencyProperty GroupSourceProperty =
            DependencyProperty.Register(nameof(GroupSource), typeof(IEnumerable), typeof(SfAvatarView), new PropertyMetadata(null, OnGroupSourcePropertyChanged));

        /// <summary>
        /// Dependency property for BackgroundColorMemberPath.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorMemberPathProperty =
            DependencyProperty.Register(nameof(BackgroundColorMemberPath), typeof(string), typeof(SfAvatarView), new PropertyMetadata(string.Empty, OnGroupSourcePropertyChanged));

        /// <summary>
        /// Dependency property for InitialsColorMemberPath.
        /// </summary>
        public static readonly DependencyProperty InitialsColorMemberPathProperty =
            DependencyProperty.Register(nameof(InitialsColorMemberPath), typeof(string), typeof(SfAvatarView), new PropertyMetadata(string.Empty, OnGroupSourcePropertyChanged));

        /// <summary>
        /// Dependency property for InitialsMemberPath.
        /// </summary>
        public static readonly DependencyProperty InitialsMemberPathProperty =
            DependencyProperty.Register(nameof(InitialsMemberPath), typeof(string), typeof(SfAvatarView), new PropertyMetadata(string.Empty, OnGroupSourcePropertyChanged));

        /// <summary>
        /// Dependency property for ImageSourceMemberPath.
        /// </summary>
        public static readonly DependencyProperty ImageSourceMemberPathProperty =
            DependencyProperty.Register(nameof(ImageSourceMemberPath), typeof(string), typeof(SfAvatarView), new PropertyMetadata(string.Empty, OnGroupSourcePropertyChanged));

        /// <summary>
        /// Dependency property for ContentMemberPath.
        /// </summary>
        public static readonly DependencyProperty ContentMemberPathProperty =
            DependencyProperty.Register(nameof(ContentMemberPath), typeof(string), typeof(SfAvatarView), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Dependency property for Content.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(SfAvatarView), new PropertyMetadata(null, OnContentChanged));

        /// <summary>
        /// Dependency property for ContentTemplate.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(SfAvatarView), new PropertyMetadata(null, OnContentChanged));

        /// <summary>
        /// Contains the fully qualified path to access the avatar character images.
        /// </summary>
        private readonly string imagePath = "Syncfusion.Core.WinUI.Controls.AvatarView.AvatarCharacterImages.";

        /// <summary>
        /// Initializes a new instance of the <see cref="SfAvatarView"/> class.
        /// </summary>
        public SfAvatarView()
        {
            // Makes the control look up its default style, and with it the template, by this type
            // as the key; OnApplyTemplate then reads the named parts from that template.
            this.DefaultStyleKey = typeof(SfAvatarView);
            // Loaded is used because the license check is given this control's XamlRoot, which an
            // element has only once it is in a visual tree.
            Loaded += SfAvatarView_Loaded;
        }

        /// <summary>
        /// This method is invoked when the template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Parts are looked up by name and cast with as, so a missing or differently typed part
            // leaves the field null instead of throwing.
            rootBorder = GetTemplateChild("rootBorder") as Border;
            contentPresenter = GetTemplateChild("contentPresenter") as ContentPresenter;
            // Properties set before the template existed changed only their dependency values, so
            // the whole view is built here from their current values.
            UpdateControl();
        }

        void SfAvatarView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires each time the control enters a tree, so a control that is removed and
            // added again is checked again.
            LicenseHelper.ValidateLicense(this.XamlRoot, false, Platform.WinUI);
        }

        void UpdateControl()
        {
            // Order matters here: UpdateAvatarSize must run before UpdateAvatarShape, because the
            // Circle case reads rootBorder.Height to compute the radius. In the reverse order a
            // circle would be rounded to the previous height rather than the current size.
            UpdateAvatarContentType();
            UpdateAvatarSize();
            UpdateAvatarShape();
        }

        /// <summary>
        /// Applies the corner radius for the current shape to the root border; does nothing before
        /// the template is applied.
        /// </summary>
        void UpdateAvatarShape()
        {
            if (rootBorder != null)
            {
                switch (AvatarShape)
                {
                    case AvatarShape.Circle:
                        // Half the height, truncated to an integer, rounds a square into a circle;
                        // for example, a border 41 high gets radius 20. Width equals height here
                        // because UpdateAvatarSize gives every non-Custom shape a square size.
                        rootBorder.CornerRadius = new CornerRadius((int)(rootBorder.Height / 2));
                        break;
                    case AvatarShape.Square:
                        rootBorder.CornerRadius = new CornerRadius(AvatarViewSizeTable.SquareAvatarStyleCornerRadius);
                        break;
                    // Custom uses the CornerRadius property as given.
                    case AvatarShape.Custom:
                        rootBorder.CornerRadius = CornerRadius;
                        break;
                }
            }
        }

        /// <summary>
        /// Sizes the root border. Non-Custom shapes get a square from the size table keyed by
        /// AvatarSize, while Custom copies Height and Width, which may differ.
        /// </summary>
        void UpdateAvatarSize()
        {
            if (rootBorder != null)
            {
                // For a Custom shape AvatarSize is ignored entirely.
                if (AvatarShape != AvatarShape.Custom)
                {
                    switch (AvatarSize)
                    {
                        case AvatarSize.ExtraLarge:
                            rootBorder.Height = AvatarViewSizeTable.ExtraLargeSize;
                            rootBorder.Width = AvatarViewSizeTable.ExtraLargeSize;
                            break;
                        case AvatarSize.Large:
                            rootBorder.Height = AvatarViewSizeTable.LargeSize;
                            rootBorder.Width = AvatarViewSizeTable.LargeSize;
                            break;
                        case AvatarSize.Medium:
                            rootBorder.Height = AvatarViewSizeTable.MediumSize;
                            rootBorder.Width = AvatarViewSizeTable.MediumSize;
                            break;
                        case AvatarSize.Small:
                            rootBorder.Height = AvatarViewSizeTable.SmallSize;
                            rootBorder.Width = AvatarViewSizeTable.SmallSize;
                            break;
                        case AvatarSize.ExtraSmall:
                            rootBorder.Height = AvatarViewSizeTable.ExtraSmallSize;
                            rootBorder.Width = AvatarViewSizeTable.ExtraSmallSize;
                            break;
                    }
                }
                else
                {
                    rootBorder.Height = Height;
                    rootBorder.Width = Width;
                }
            }
        }

        /// <summary>
        /// Dispatches on ContentType to the builder that fills the presenter; an enum value not
        /// listed here leaves the current content unchanged.
        /// </summary>
        void UpdateAvatarContentType()
        {
            switch (ContentType)
            {
                case AvatarContentType.Group:
                    SetGroupView();
                    break;
                case AvatarContentType.CustomImage:
                    SetImage(ImageSource);
                    break;
                case AvatarContentType.Initials:
                    SetInitials();
                    break;
                case AvatarContentType.AvatarCharacter:
                    SetAvatarCharacter();
                    break;
                case AvatarContentType.CustomContent:
                    SetCustomContent();
                    break;
                case AvatarContentType.Default:
                    SetDefault();
                    break;
            }
        }

        /// <summary>
        /// Copies Content and ContentTemplate straight to the presenter, so the caller's template
        /// decides how the content is drawn.
        /// </summary>
        void SetCustomContent()
        {
            if (contentPresenter != null)
            {
                contentPresenter.Content = Content;
                contentPresenter.ContentTemplate = ContentTemplate;
            }
        }

        /// <summary>
        /// Resolves Default mode by a fixed priority. A non-null GroupSource wins even when content
        /// or an image is also set, and the built-in first character picture is the last fallback.
        /// For example, with only ImageSource and AvatarName set, the image is shown and the name
        /// is ignored.
        /// </summary>
        void SetDefault()
        {
            if (GroupSource != null)
            {
                SetGroupView();
            }
            else if (Content != null || ContentTemplate != null)
            {
                SetCustomContent();
            }
            else if (ImageSource != null)
            {
                SetImage(ImageSource);
            }
            else if (!string.IsNullOrEmpty(AvatarName))
            {
                SetInitials();
            }
            else
            {
                SetDefaultImage();
            }
        }

        /// <summary>
        /// Always loads the Avatar1 resource whatever AvatarCharacter holds, so every mode falls
        /// back to the same picture.
        /// </summary>
        void SetDefaultImage()
        {
            var asm = GetType().GetTypeInfo().Assembly;
            // The resource name joins the fixed prefix, the enum member name and .png. A name with
            // no matching embedded resource gives a null stream, which SetAvatarImage ignores.
            var stream = asm.GetManifestResourceStream(imagePath + AvatarCharacter.Avatar1.ToString() + ".png");
            SetAvatarImage(stream);
        }

        /// <summary>
        /// Shows the built-in picture named after the current AvatarCharacter member; for example,
        /// Avatar1 selects the resource ending in Avatar1.png.
        /// </summary>
        void SetAvatarCharacter()
        {
            var asm = GetType().GetTypeInfo().Assembly;
            var stream = asm.GetManifestResourceStream(imagePath + AvatarCharacter.ToString() + ".png");
            SetAvatarImage(stream);
        }

        /// <summary>
        /// Wraps a resource stream in a BitmapImage and shows it through the shared imageView. A
        /// null stream or a missing presenter leaves the current content in place.
        /// </summary>
        void SetAvatarImage(Stream stream)
        {
            if (stream != null)
            {
                var imageSource = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage();
                // BitmapImage.SetSource takes a WinRT random-access stream, so the .NET stream is
                // adapted with AsRandomAccessStream.
                imageSource.SetSource(stream.AsRandomAccessStream());
                if (contentPresenter != null)
                {
                    if(imageView == null)
                    {
                        imageView = new Image();
                    }
                    imageView.Source = imageSource;
                    imageView.Stretch = Stretch.UniformToFill;
                    contentPresenter.Content = imageView;
                    // The template is cleared so that a ContentTemplate left over from custom
                    // content is not applied to the Image.
                    contentPresenter.ContentTemplate = null;
                }
            }
        }

        /// <summary>
        /// Shows the given ImageSource, or the default character picture when it is null; does
        /// nothing when there is no presenter.
        /// </summary>
        void SetImage(ImageSource imageSource)
        {
            if (contentPresenter != null)
            {
                if (imageView == null)
                {
                    imageView = new Image();
                }
                if (imageSource != null)
                {
                    imageView.Source = imageSource;
                    imageView.Stretch = Stretch.UniformToFill;
                    contentPresenter.Content = imageView;
                    contentPresenter.ContentTemplate = null;
                }
                else
                {
                    SetDefaultImage();
                }
            }
        }

        /// <summary>
        /// Builds a fresh TextBlock for the initials on each call and keeps it in initialsView for
        /// later in-place updates. An empty or null AvatarName shows the default picture instead.
        /// </summary>
        void SetInitials()
        {
            if (contentPresenter != null)
            {
                initialsView = new TextBlock();
                // Uses the table size for the current AvatarSize, or FontSize when the shape is
                // Custom.
                initialsView.FontSize = GetFontSize();
                initialsView.VerticalAlignment = VerticalAlignment.Center;
                initialsView.HorizontalAlignment = HorizontalAlignment.Center;
                if (!string.IsNullOrEmpty(AvatarName))
                {
                    initialsView.Text = GetInitials(AvatarName);
                    contentPresenter.Content = initialsView;
                    contentPresenter.ContentTemplate = null;
                }
                else
                {
                    SetDefaultImage();
                }
            }
        }

        /// <summary>
        /// Rebuilds the group view from the first three items of GroupSource, reading each item's
        /// values through the member paths; a null source shows the default picture. An empty
        /// source leaves an empty Grid as the content, because no Arrange method runs for zero
        /// items.
        /// </summary>
        void SetGroupView()
        {
            if (GroupSource != null)
            {
                if (groupViewGrid != null)
                {
                    // Children and both definition lists are cleared, so a rebuild that goes from
                    // three items to one keeps no stale rows, columns or tiles.
                    groupViewGrid.Children.Clear();
                    groupViewGrid.ColumnDefinitions.Clear();
                    groupViewGrid.RowDefinitions.Clear();
                }
                else
                {
                    groupViewGrid = new Grid();
                }
                // count is pre-incremented in the switch, so it equals the 1-based position of the
                // current item. After the loop it holds the number of items used, at most 3.
                var count = 0;
                foreach (var item in GroupSource)
                {
                    // Each lookup returns null when its path is empty, so an unset path simply
                    // drops that part of the tile.
                    var background = GetPropertyValue(BackgroundColorMemberPath, item);
                    var initialsColor = GetPropertyValue(InitialsColorMemberPath, item);
                    var nameSource = GetPropertyValue(InitialsMemberPath, item);
                    var path = GetPropertyValue(ImageSourceMemberPath, item);
                    var content = GetPropertyValue(ContentMemberPath, item);
                    switch (++count)
                    {
                        case 1:
                            primaryBorder = new Border();
                            primaryTextBlock = new TextBlock();
                            AddContent(primaryBorder, primaryTextBlock, nameSource, background, content, path, initialsColor);
                            break;
                        case 2:
                            secondaryBorder = new Border();
                            secondaryTextBlock = new TextBlock();
                            AddContent(secondaryBorder, secondaryTextBlock, nameSource, background, content, path, initialsColor);
                            break;
                        case 3:
                            tertairyBorder = new Border();
                            tertiatyTextBlock = new TextBlock();
                            AddContent(tertairyBorder, tertiatyTextBlock, nameSource, background, content, path, initialsColor);
                            break;
                        default:
                            break;
                    }
                    // Stops after the third item, so a larger source is not enumerated any further
                    // and its later items are never shown.
                    if (count == 3)
                    {
                        break;
                    }
                }
                if (count == 1)
                {
                    ArrangeElementsForOneViewInGroup();
                }
                else if (count == 2)
                {
                    ArrangeElementsForTwoViewsInGroup();
                }
                else if (count == 3)
                {
                    ArrangeElementsForThreeViewsInGroup();
                }
                if (contentPresenter != null)
                {
                    // The rebuilt Grid replaces whatever the presenter held, and the template is
                    // cleared so that it is shown directly.
                    contentPresenter.Content = groupViewGrid;
                    contentPresenter.ContentTemplate = null;
                }
            }
            else
            {
                SetDefaultImage();
            }
        }

        /// <summary>
        /// A single item fills the whole Grid, which has no rows or columns.
        /// </summary>
        void ArrangeElementsForOneViewInGroup()
        {
            if (groupViewGrid != null)
            {
                groupViewGrid.Children.Add(primaryBorder);
            }
        }

        /// <summary>
        /// Two items sit side by side in equal star columns with 1 pixel between them.
        /// </summary>
        void ArrangeElementsForTwoViewsInGroup()
        {
            if (groupViewGrid != null)
            {
                groupViewGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                groupViewGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                groupViewGrid.ColumnSpacing = 1;
                Grid.SetColumn(primaryBorder, 0);
                Grid.SetColumn(secondaryBorder, 1);
                groupViewGrid.Children.Add(secondaryBorder);
                groupViewGrid.Children.Add(primaryBorder);
            }
        }

        /// <summary>
        /// With three items, the first spans both rows of the left column and the second and third
        /// stack in the right column, with 1 pixel of spacing both ways.
        /// </summary>
        void ArrangeElementsForThreeViewsInGroup()
        {
            if (groupViewGrid != null)
            {
                groupViewGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                groupViewGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                groupViewGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                groupViewGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                // The chained assignment sets both the column spacing and the row spacing to 1.
                groupViewGrid.RowSpacing = groupViewGrid.ColumnSpacing = 1;
                groupViewGrid.Children.Add(secondaryBorder);
                groupViewGrid.Children.Add(tertairyBorder);
                groupViewGrid.Children.Add(primaryBorder);
                Grid.SetColumn(primaryBorder, 0);
                Grid.SetRowSpan(primaryBorder, 2);
                Grid.SetRow(secondaryBorder, 0);
                Grid.SetColumn(secondaryBorder, 1);
                Grid.SetColumn(tertairyBorder, 1);
                Grid.SetRow(tertairyBorder, 1);
            }
        }

        /// <summary>
        /// Fills one group tile by priority: the item's content, then an image from the package
        /// path, then initials from the name. The background color applies in every case. An item
        /// with none of the three leaves the border without a child, so only its background shows.
        /// </summary>
        void AddContent(Border border, TextBlock textBlock, object nameSource, object background, object content, object imagePath, object initialsColor)
        {
            if (content != null)
            {
                // The content goes into a plain ContentPresenter with no template, so it renders
                // the way a presenter renders that object by default.
                border.Child = new ContentPresenter() { Content = content };
            }
            else if (imagePath != null)
            {
                var container = new Image();
                container.Source = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(new Uri("ms-appx:///" + imagePath.ToString()));
                container.HorizontalAlignment = HorizontalAlignment.Center;
                container.VerticalAlignment = VerticalAlignment.Center;
                container.Stretch = Stretch.UniformToFill;
                border.Child = container;
            }
            else if (nameSource != null)
            {
                textBlock.FontSize = GetFontSize();
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                // An empty name leaves the TextBlock blank, but it is still placed in the tile.
                var name = nameSource.ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    textBlock.Text = GetInitials(name);
                }
                border.Child = textBlock;
                // The exact-type comparison means only boxed Windows.UI.Color values are used; a
                // brush or a string leaves the default foreground.
                if (initialsColor != null && typeof(Windows.UI.Color) == initialsColor.GetType())
                {
                    textBlock.Foreground = new SolidColorBrush((Windows.UI.Color)initialsColor);
                }
            }
            if (background != null && typeof(Windows.UI.Color) == background.GetType())
            {
                border.Background = new SolidColorBrush((Windows.UI.Color)background);
            }
        }

        /// <summary>
        /// Reads a public property of item by exact name through reflection. It returns null for an
        /// empty path, a null item or a missing property. A dotted path such as A.B is not
        /// followed, because GetProperty treats it as a single name.
        /// </summary>
        object GetPropertyValue(string propertyName, object item)
        {
            if (string.IsNullOrEmpty(propertyName) || item == null)
            {
                return null;
            }
            object propertyValue = null;
            var property = item.GetType().GetProperty(propertyName);
            if (property != null)
            {
                propertyValue = property.GetValue(item);
            }
            return propertyValue;
        }

        /// <summary>
        /// Builds initials according to InitialsType; every caller first makes sure avatarName is
        /// neither null nor empty.
        /// </summary>
        string GetInitials(string avatarName)
        {
            switch (InitialsType)
            {
                case AvatarInitialsType.SingleCharacter:
                    {
                        // SingleCharacter takes the first character of the untrimmed name and
                        // upper-cases it; for example, "sample name" gives "S".
                        return avatarName[0].ToString().ToUpper();
                    }
                default:
                    {
                        // Every other initials type works on the trimmed name. A one-character
                        // name returns that character; otherwise the result comes from the first
                        // word and its last letter, or from the next word.
                        var result = avatarName.Trim();
                        if (result.Length == 1)
                        {
                            return result.ToUpper();
                        }
                        else
                        {
                            // Split() with no arguments splits on any whitespace and keeps empty
                            // entries; for example, "Ann  Lee" yields "Ann", "" and "Lee".
                            var splitted = result.Split();
                            var splittedResult = "";
                            var firstName = splitted[0];
                            // A single word gives its first and last letters; for example,
                            // "sample" gives "SE".
                            if (splitted.Length == 1 && !string.IsNullOrEmpty(firstName))
                            {
                                splittedResult += firstName[0].ToString().ToUpper();
                                splittedResult += firstName[firstName.Length - 1].ToString().ToUpper();
                            }
                            else if (splitted.Length > 1)
                            {
                                // The length filter skips the empty entries that runs of spaces
                                // create, so "Ann  Lee" gives "AL". Words after the second are
                                // ignored, so "Ann Marie Lee" gives "AM".
                                var lastName = splitted.Skip(1).First(part => part.Length > 0);
                                splittedResult += firstName[0].ToString().ToUpper();
                                splittedResult += lastName[0].ToString().ToUpper();
                            }
                            return splittedResult;
                        }
                    }
            }
        }

        /// <summary>
        /// Non-Custom shapes take the table font size that matches AvatarSize. A Custom shape, or a
        /// size not listed here, falls through to the FontSize property.
        /// </summary>
        double GetFontSize()
        {
            if (AvatarShape != AvatarShape.Custom)
            {
                switch (AvatarSize)
                {
                    case AvatarSize.ExtraLarge:
                        return AvatarViewSizeTable.ExtraLargeFontSize;
                    case AvatarSize.Large:
                        return AvatarViewSizeTable.LargeFontSize;
                    case AvatarSize.Medium:
                        return AvatarViewSizeTable.MediumFontSize;
                    case AvatarSize.Small:
                        return AvatarViewSizeTable.SmallFontSize;
                    case AvatarSize.ExtraSmall:
                        return AvatarViewSizeTable.ExtraSmallFontSize;
                }
            }
            return FontSize;
        }

        /// <summary>
        /// Subscribes to the current GroupSource when it reports collection changes. Removing the
        /// handler first keeps a single subscription when the same collection is assigned again or
        /// a member path changes.
        /// </summary>
        void HookCollectionChangedEvent()
        {
            if (GroupSource is INotifyCollectionChanged source)
            {
                source.CollectionChanged -= SfAvatarView_CollectionChanged;
                source.CollectionChanged += SfAvatarView_CollectionChanged;
            }
        }

        /// <summary>
        /// Every change kind, Reset included, rebuilds the whole group from scratch.
        /// </summary>
        void SfAvatarView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetGroupView();
        }

        /// <summary>
        /// Only a Custom shape uses CornerRadius; the other shapes keep the radius set by
        /// UpdateAvatarShape.
        /// </summary>
        void OnCornerRadiusPropertyChanged()
        {
            if (rootBorder != null && AvatarShape == AvatarShape.Custom)
            {
                rootBorder.CornerRadius = CornerRadius;
            }
        }

        /// <summary>
        /// Serves both Height and Width, copying the two together.
        /// </summary>
        void OnHeightOrWidthChanged()
        {
            if (rootBorder != null && AvatarShape == AvatarShape.Custom)
            {
                rootBorder.Height = Height;
                rootBorder.Width = Width;
            }
        }

        /// <summary>
        /// Size drives the circle radius and the font size, so a change to shape or size redoes the
        /// size, then the shape, then the font size, in that order.
        /// </summary>
        void OnAvatarShapeOrSizeChanged()
        {
            UpdateAvatarSize();
            UpdateAvatarShape();
            OnFontSizePropertyChanged();
        }

        /// <summary>
        /// Serves both Content and ContentTemplate. Its condition mirrors SetDefault: in Default
        /// mode, custom content shows only when no GroupSource outranks it.
        /// </summary>
        void OnContentPropertyChanged()
        {
            if (ContentType == AvatarContentType.CustomContent || (ContentType == AvatarContentType.Default && GroupSource == null))
            {
                SetCustomContent();
            }
        }

        void OnImageSourcePropertyChanged()
        {
            // The Default-mode condition repeats the SetDefault priority, so the image shows only
            // when no group or custom content outranks it.
            if (ContentType == AvatarContentType.CustomImage || (ContentType == AvatarContentType.Default && Content == null && ContentTemplate == null && GroupSource == null))
            {
                if (ImageSource != null)
                {
                    // An existing imageView is reused and only gets the new source; otherwise
                    // SetImage creates it.
                    if (imageView != null && contentPresenter != null)
                    {
                        imageView.Source = ImageSource;
                        contentPresenter.Content = imageView;
                        contentPresenter.ContentTemplate = null;
                    }
                    else
                    {
                        SetImage(ImageSource);
                    }
                }
                else
                {
                    // A null ImageSource falls back to the default character picture.
                    SetDefaultImage();
                }
            }
        }

        /// <summary>
        /// Resizes whichever text is currently built: the single initials TextBlock in Initials
        /// mode or in Default mode without a group, and otherwise the TextBlocks of the group
        /// tiles.
        /// </summary>
        void OnFontSizePropertyChanged()
        {
            if (ContentType == AvatarContentType.Initials || (ContentType == AvatarContentType.Default && GroupSource == null))
            {
                if (initialsView != null)
                {
                    initialsView.FontSize = GetFontSize();
                }
            }
            else if (ContentType == AvatarContentType.Group || ContentType == AvatarContentType.Default)
            {
                var fontSize = GetFontSize();
                if (primaryTextBlock != null)
                {
                    primaryTextBlock.FontSize = fontSize;
                }
                if (secondaryTextBlock != null)
                {
                    secondaryTextBlock.FontSize = fontSize;
                }
                if (tertiatyTextBlock != null)
                {
                    tertiatyTextBlock.FontSize = fontSize;
                }
            }
        }

        void OnInitialsTypePropertyChanged()
        {
            // Shared by AvatarName and InitialsType. The Default-mode condition lets initials show
            // only when no group, content or image outranks them.
            if (ContentType == AvatarContentType.Initials || (ContentType == AvatarContentType.Default && Content == null && ContentTemplate == null && ImageSource == null && GroupSource == null))
            {
                if (!string.IsNullOrEmpty(AvatarName))
                {
                    // An existing initialsView just gets new text; otherwise SetInitials builds
                    // one.
                    if (initialsView != null && contentPresenter != null)
                    {
                        initialsView.Text = GetInitials(AvatarName);
                        contentPresenter.Content = initialsView;
                        contentPresenter.ContentTemplate = null;
                    }
                    else
                    {
                        SetInitials();
                    }
                }
                else
                {
                    // An empty name shows the default picture.
                    SetDefaultImage();
                }
            }
        }

        /// <summary>
        /// Only AvatarCharacter mode shows the chosen character; Default mode always uses Avatar1.
        /// </summary>
        void OnAvatarCharacterPropertyChanged()
        {
            if (ContentType == AvatarContentType.AvatarCharacter)
            {
                SetAvatarCharacter();
            }
        }

        void OnContentTypePropertyChanged()
        {
            // A mode switch rebuilds only the content; size and shape do not depend on
            // ContentType.
            UpdateAvatarContentType();
        }

        /// <summary>
        /// Shared by GroupSource and four of the member path properties, so a change to any of them
        /// rebuilds the group in Group or Default mode. A non-null source outranks all other
        /// Default-mode content, which is why no further priority check is made.
        /// </summary>
        void OnGroupSourcePropertyChanged()
        {
            if (ContentType == AvatarContentType.Group || ContentType == AvatarContentType.Default)
            {
                HookCollectionChangedEvent();
                if (GroupSource != null)
                {
                    SetGroupView();
                }
                else
                {
                    SetDefaultImage();
                }
            }
        }

        /// <summary>
        /// Static callbacks required by PropertyMetadata; each one casts the sender and forwards to
        /// the instance handler, skipping any object that is not an SfAvatarView.
        /// </summary>
        static void OnImageSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnImageSourcePropertyChanged();
        }

        /// <summary>
        /// Shape and size changes share one handler, because both affect the size, the radius and
        /// the font.
        /// </summary>
        static void OnAvatarShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnAvatarShapeOrSizeChanged();
        }

        static void OnAvatarSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnAvatarShapeOrSizeChanged();
        }

        static void OnCornerRadiusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnCornerRadiusPropertyChanged();
        }

        static void OnHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnHeightOrWidthChanged();
        }

        static void OnWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnHeightOrWidthChanged();
        }

        static void OnContentTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnContentTypePropertyChanged();
        }

        static void OnInitialsTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnInitialsTypePropertyChanged();
        }

        static void OnFontSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnFontSizePropertyChanged();
        }

        static void OnAvatarCharacterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnAvatarCharacterPropertyChanged();
        }

        static void OnGroupSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfAvatarView)?.OnGroupSourcePropertyChanged();
        }

        /// <summary>
        /// Registered for both Content and ContentTemplate, so either change reapplies the pair
        /// together.
        /// </summary>
        static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as SfAvatarView;
            if (view != null)
            {
                view.OnContentPropertyChanged();
            }
        }
    }
}
