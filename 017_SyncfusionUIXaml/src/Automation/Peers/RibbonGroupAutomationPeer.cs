using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonGroup control.
    /// </summary>
    public class RibbonGroupAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the RibbonGroupAutomationPeer class.
        /// </summary>
        /// <param name="ribbonGroup">The RibbonGroup instance.</param>
        public RibbonGroupAutomationPeer(RibbonGroup ribbonGroup)
            : base(ribbonGroup)
        {
        }

        /// <summary>
        /// Gets the name for the peer.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetNameCore()
        {
            string name = base.GetNameCore();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                var group = this.Owner as RibbonGroup;
                // The owner is assumed to be a RibbonGroup; a non-string header gives no text, so
                // the base name is returned.
                if (group.Header is string)
                {
                    return group.Header.ToString();
                }

                return name;
            }
        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Reported as a group so that assistive tools announce the commands inside it under
            // the group name.
            return AutomationControlType.Group;
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Fixed class name for automation tools.
            return "RibbonGroup";
        }
    }
}
