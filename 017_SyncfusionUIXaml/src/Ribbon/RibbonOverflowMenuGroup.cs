using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Syncfusion.UI.Xaml.Automation.Peers;
using System.ComponentModel;

namespace Syncfusion.UI.Xaml.Ribbon
{
	///<summary>
	/// This class is used to initialize the <see cref="RibbonOverflowMenuGroup"/> of the <see cref="RibbonControl"/>.
	///</summary> 
	[EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class RibbonOverflowMenuGroup:ItemsControl
	{

        /// <summary>
        ///  Initializes new instance of <see cref="RibbonOverflowMenuGroup"/>
        /// </summary>
        public RibbonOverflowMenuGroup()
        {
            // Its look, including how Title is shown, comes from the default style registered for
            // this type.
            this.DefaultStyleKey = typeof(RibbonOverflowMenuGroup);
        }

        /// <summary>
        ///  Gets or sets the title for this <see cref="RibbonOverflowMenuGroup"/>.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        ///  Identifies the <see cref="Title"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(RibbonOverflowMenuGroup), new PropertyMetadata(null));


        /// <summary>
        /// When overridden in a derived class, returns class-specific  implementations of the infrastructure to be used for UI Automation.
        /// </summary>
        /// <returns>None</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Provides a dedicated automation peer so that screen readers can announce the group.
            return new RibbonOverflowMenuGroupAutomationPeer(this);
        }
    }
}
