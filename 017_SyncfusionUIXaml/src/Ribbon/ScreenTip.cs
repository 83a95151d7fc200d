using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Ribbon
{
	/// <summary>
	/// This class is used to initialize the <see cref="ScreenTip"/> of the <see cref="RibbonControl"/>.
	/// </summary>
    public class ScreenTip : ToolTip
	{

		/// <summary>
		///  Identifies the <see cref="Title"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(object), typeof(ScreenTip), new PropertyMetadata(string.Empty));

        /// <summary>
		///  Identifies the <see cref="TitleTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleTemplateProperty = DependencyProperty.Register(nameof(TitleTemplate), typeof(DataTemplate), typeof(ScreenTip), new PropertyMetadata(null));

        /// <summary>
		///  Identifies the <see cref="ContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(ScreenTip), new PropertyMetadata(null));

        /// <summary>
		///  Identifies the <see cref="Content"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(ScreenTip), new PropertyMetadata(string.Empty));


		/// <summary>
		/// Initializes a new instance of <see cref="ScreenTip"/> class.
		/// </summary>
		public ScreenTip()
        {
            this.DefaultStyleKey = typeof(ScreenTip);
        }

		/// <summary>
		/// Gets or sets the Title Content for this <see cref="ScreenTip"/>.
		/// </summary>
		public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data template for the Title content for this <see cref="ScreenTip"/>.
        /// </summary>
        public DataTemplate TitleTemplate
        {
            get { return (DataTemplate)GetValue(TitleTemplateProperty); }
            set { SetValue(TitleTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data template for the content for this <see cref="ScreenTip"/>.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the content for this <see cref="ScreenTip"/>.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

    }
}
