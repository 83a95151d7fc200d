using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonSplitButton control.
    /// </summary>
    public class RibbonSplitButtonAutomationPeer : ButtonAutomationPeer, IExpandCollapseProvider
    {
        /// <summary>
        /// Initializes a new instance of the RibbonSplitButtonAutomationPeer class.
        /// </summary>
        /// <param name="ribbonSplitButton">The RibbonSplitButton instance.</param>
        public RibbonSplitButtonAutomationPeer(Button ribbonSplitButton)
            : base(ribbonSplitButton)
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
                // Without a flyout the split button is always reported as collapsed.
                var splitButton = this.Owner as Button;
                if (splitButton != null && splitButton.Flyout != null)              
                {
                    // The state follows the flyout's IsOpen, so it matches the flyout however it
                    // was opened.
                    return splitButton.Flyout.IsOpen ? Microsoft.UI.Xaml.Automation.ExpandCollapseState.Expanded : Microsoft.UI.Xaml.Automation.ExpandCollapseState.Collapsed;
                }

                return Microsoft.UI.Xaml.Automation.ExpandCollapseState.Collapsed;
            }
        }

        /// <summary>
        /// Collapses the element.
        /// </summary>
        public void Collapse()
        {            
            var splitButton = this.Owner as Button;
            // Without a flyout, Collapse does nothing.
            if (splitButton != null && splitButton.Flyout != null)
            {
                splitButton.Flyout.Hide();
            }
        }

        /// <summary>
        /// Expands the element.
        /// </summary>
        public void Expand()
        {
            var splitButton = this.Owner as Button;
            if (splitButton != null && splitButton.Flyout != null)
            {
                // The flyout is anchored on the split button as a whole, not on its arrow part.
                splitButton.Flyout.ShowAt(splitButton);
            }
        }

        /// <summary>
        /// Gets the pattern used for automation.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>The pattern used for automation.</returns>
        protected override object GetPatternCore(Microsoft.UI.Xaml.Automation.Peers.PatternInterface patternInterface)
        {
            // ExpandCollapse is added while the base Invoke pattern is kept, so the split button
            // exposes both its action and its menu.
            if (patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Only a real RibbonSplitButton is reported as a split button; other Button owners
            // keep the base type.
            if (Owner is RibbonSplitButton)
            {
                return AutomationControlType.SplitButton;
            }

            return base.GetAutomationControlTypeCore();
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Fixed class name for automation tools.
            return "RibbonSplitButton";
        }
    }
}
