using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the SfRibbon control.
    /// </summary>
    public class RibbonAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the RibbonAutomationPeer class.
        /// </summary>
        /// <param name="control">The SfRibbon control.</param>
        public RibbonAutomationPeer(SfRibbon control)
            : base(control)
        {
        }
        
        /// <summary>
        /// Gets the name for the peer.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetNameCore()
        {
            // An explicit automation name wins over the fixed fallback.
            string name = base.GetNameCore();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }

            // Fallback name, so screen readers never announce the ribbon without a name.
            return "Ribbon";
        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // The whole ribbon is reported as a pane that contains the tabs and groups.
            return AutomationControlType.Pane;
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // The reported class name is that of the public control type.
            return "SfRibbon";
        }
    }
}
