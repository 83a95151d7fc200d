using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents an item host for RibbonItemsHost.
    /// </summary>
    /// <remarks>
    /// The RibbonItemHost is used as a place holder for all items in RibbonItemsHost control. This control derives from <see cref="Microsoft.UI.Xaml.Controls.Control"/> and implements <see cref="IRibbonItem"/> interface.
    /// </remarks>
    /// <seealso cref=" Microsoft.UI.Xaml.Controls.Control" />
    /// <seealso cref="IRibbonItem" />
    public class RibbonItemHost : Control, IRibbonItem
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property/>.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(RibbonItemHost),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DisplayOptions"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayOptionsProperty =
            DependencyProperty.Register("DisplayOptions", typeof(DisplayOptions),
            typeof(RibbonItemHost), new PropertyMetadata(UI.Xaml.Ribbon.DisplayOptions.Simplified));

        /// <summary>
        /// Identifies the <see cref="ScreenTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScreenTipProperty =
            DependencyProperty.Register("ScreenTip", typeof(ScreenTip), typeof(RibbonItemHost),
            new PropertyMetadata(null, OnScreenTipChanged));

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonItemHost"/> class.
        /// </summary>
        public RibbonItemHost()
        {
            this.DefaultStyleKey = typeof(RibbonItemHost);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the data template used to display the content of this <see cref="RibbonItemHost"/>.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ItemTemplateProperty); }
            set { this.SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Icon of the this <see cref="RibbonItemHost"/>.
        /// </summary>
        public IconElement Icon { get; set; }

        /// <summary>
        /// Gets or sets the display options of this control for the <see cref="SizeMode"/>.
        /// </summary>
        /// <value>
        /// The display options.
        /// </value>
        public DisplayOptions DisplayOptions
        {
            get { return (DisplayOptions)GetValue(DisplayOptionsProperty); }
            set { SetValue(DisplayOptionsProperty, value); }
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

        #region Events handling

        /// <summary>
        /// Called when the ScreenTip property has changed.
        /// </summary>
        private void OnScreenTipCalled()
        {
            // Setting ScreenTip to null leaves any tooltip that is already set on the host in
            // place.
            if (this.ScreenTip != null)
            {
                ToolTipService.SetToolTip(this, this.ScreenTip);
            }
        }

        /// <summary>
        /// Called when RibbonItemHost’s ScreenTip property has changed.
        /// </summary>
        /// <param name="d">DependencyObject </param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RibbonItemHost).OnScreenTipCalled();
        }

        #endregion

        #region IRibbonItem Implementation

        /// <summary>
        /// Creates clone of itself.
        /// </summary>
        /// <returns></returns>
        FrameworkElement IRibbonItem.Clone()
        {
            // No copy is made; callers of Clone get null for this host.
            return null;
        }

        #endregion
    }
}
