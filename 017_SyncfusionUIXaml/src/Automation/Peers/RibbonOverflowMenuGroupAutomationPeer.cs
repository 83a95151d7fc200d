using Microsoft.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;
using Windows.Foundation;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonOverflowMenuGroup control.
    /// </summary>
    public class RibbonOverflowMenuGroupAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the RibbonOverflowMenuGroupAutomationPeer class.
        /// </summary>
        /// <param name="ribbonOverflowMenuGroup">The RibbonOverflowMenuGroup instance.</param>
        public RibbonOverflowMenuGroupAutomationPeer(RibbonOverflowMenuGroup ribbonOverflowMenuGroup)
            : base(ribbonOverflowMenuGroup)
        {

        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Overflow menu groups are reported as groups, the same as ribbon groups.
            return AutomationControlType.Group;
        }

        /// <summary>
        /// Gets the name for the peer.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetNameCore()
        {
            string name = base.GetNameCore();
            // Unlike the other peers, a non-empty Title overrides even an explicit automation
            // name.
            if (Owner is RibbonOverflowMenuGroup && !string.IsNullOrEmpty((Owner as RibbonOverflowMenuGroup).Title))
            {
                name = (Owner as RibbonOverflowMenuGroup).Title;
            }

            // Falls back to the base name, which may be empty, when Title is empty.
            return name;
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Fixed class name for automation tools.
            return "RibbonOverflowMenuGroup";
        }
    }
}
