using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonButton control.
    /// </summary>
    public class RibbonButtonAutomationPeer : ButtonAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the RibbonButtonAutomationPeer class.
        /// </summary>
        /// <param name="ribbonButton">The RibbonButton instance.</param>
        public RibbonButtonAutomationPeer(Button ribbonButton)
            : base(ribbonButton)
        {
        }
        
        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Only the class name is changed; the name, type and Invoke pattern come from
            // ButtonAutomationPeer.
            return "RibbonButton";
        }
    }
}
