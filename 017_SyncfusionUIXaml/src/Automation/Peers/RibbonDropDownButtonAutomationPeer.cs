using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonDropDownButton control.
    /// </summary>
    public class RibbonDropDownButtonAutomationPeer : ButtonAutomationPeer, IExpandCollapseProvider
    {
        /// <summary>
        /// Initializes a new instance of the RibbonDropDownButtonAutomationPeer class.
        /// </summary>
        /// <param name="ribbonDropDownButton">The RibbonDropDownButton instance.</param>
        public RibbonDropDownButtonAutomationPeer(Button ribbonDropDownButton)
            : base(ribbonDropDownButton)
        {
        }

        /// <summary>
        /// Gets the ExpandCollapseState.
        /// </summary>
        /// <value>The state.</value>
        public Microsoft.UI.Xaml.Automation.ExpandCollapseState ExpandCollapseState
        {
            get
            {
                // The owner is typed only as Button, so a Button without a flyout is reported as
                // collapsed.
                var dropDownButton = this.Owner as Button;
                if (dropDownButton != null && dropDownButton.Flyout != null)                
                {
                    // The state follows the flyout's IsOpen, so it matches the flyout however it
                    // was opened, not only through Expand.
                    return dropDownButton.Flyout.IsOpen ? Microsoft.UI.Xaml.Automation.ExpandCollapseState.Expanded : Microsoft.UI.Xaml.Automation.ExpandCollapseState.Collapsed;
                }

                return Microsoft.UI.Xaml.Automation.ExpandCollapseState.Collapsed;
            }
        }

        /// <summary>
        /// Collapses the element.
        /// </summary>
        public void Collapse()
        {            
            var dropDownButton = this.Owner as Button;
            // Without a flyout, Collapse does nothing and throws nothing.
            if (dropDownButton != null && dropDownButton.Flyout != null)
            {
                dropDownButton.Flyout.Hide();
            }
        }

        /// <summary>
        /// Expands the element.
        /// </summary>
        public void Expand()
        {
            var dropDownButton = this.Owner as Button;
            if (dropDownButton != null && dropDownButton.Flyout != null)
            {
                // The flyout is anchored on the button itself, the same as when it is opened by a
                // click.
                dropDownButton.Flyout.ShowAt(dropDownButton);
            }
        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Only a real RibbonDropDownButton is reported as a menu item; other Button owners
            // keep the base type.
            if (Owner is RibbonDropDownButton)
            {
                return AutomationControlType.MenuItem;
            }

            return base.GetAutomationControlTypeCore();
        }

        /// <summary>
        /// Gets the pattern used for automation.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>The pattern used for automation.</returns>
        protected override object GetPatternCore(Microsoft.UI.Xaml.Automation.Peers.PatternInterface patternInterface)
        {
            // ExpandCollapse is added on top of the base button patterns, so Invoke remains
            // available.
            if (patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Fixed class name for automation tools.
            return "RibbonDropDownButton";
        }
    }
}
