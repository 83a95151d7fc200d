using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the BackstageViewButtonItem control.
    /// </summary>
    public class BackstageViewButtonItemAutomationPeer : ButtonAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the BackstageViewButtonItemAutomationPeer class.
        /// </summary>
        /// <param name="backstageViewButtonItem">The BackstageViewButtonItem instance.</param>
        public BackstageViewButtonItemAutomationPeer(BackstageViewButtonItem backstageViewButtonItem)
            : base(backstageViewButtonItem)
        {

        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Back-panel buttons are reported as list items so that they read as entries of the
            // same list as the back-panel tabs.
            return AutomationControlType.ListItem;
        }

        /// <summary>
        /// Gets the name for the peer.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetNameCore()
        {
            // An explicit automation name set on the element takes precedence over the header.
            string name = base.GetNameCore();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                BackstageViewButtonItem buttonItem = null;
                if (Owner as BackstageViewButtonItem != null)
                {
                    buttonItem = Owner as BackstageViewButtonItem;
                }

                // Only a string header is used as the name; a header holding any other content
                // gives no text, so the empty base name is returned.
                if (buttonItem != null && buttonItem.Header is string)
                {
                    return buttonItem.Header.ToString();
                }

                return name;
            }
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // The class name is fixed, so automation tools can match it independently of the
            // runtime type name.
            return "BackstageViewButtonItem";
        }
    }
}
