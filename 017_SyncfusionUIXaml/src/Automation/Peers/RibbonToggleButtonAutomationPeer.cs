using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonToggleButton control.
    /// </summary>
    public class RibbonToggleButtonAutomationPeer : ToggleButtonAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the RibbonToggleButtonAutomationPeer class.
        /// </summary>
        /// <param name="ribbontoggleButton">The RibbonToggleButton instance.</param>
        public RibbonToggleButtonAutomationPeer(ToggleButton ribbontoggleButton)
            : base(ribbontoggleButton)
        {

        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Only the class name is changed; the Toggle pattern and toggle state come from
            // ToggleButtonAutomationPeer.
            return "RibbonToggleButton";
        }
    }
}
