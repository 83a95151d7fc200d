using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Core;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the RibbonTab control.
    /// </summary>
    public class RibbonTabAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
    {
        /// <summary>
        /// Initializes a new instance of the RibbonTabAutomationPeer class.
        /// </summary>
        /// <param name="control">The RibbonTab instance.</param>
        public RibbonTabAutomationPeer(RibbonTab control)
            : base(control)
        {
        }

        /// <summary>
        /// Gets a value whether the item is selected.
        /// </summary>
        /// <value>Determines whether the item is selected.</value>
        public bool IsSelected
        {
            get
            {
                // Selection is read from the nearest SfRibbon ancestor; a tab outside any ribbon
                // is never reported as selected.
                var ribbon = VisualTree.FindAscendant(this.Owner, typeof(SfRibbon));                
                // Compared by reference, so a tab counts as selected only when it is the ribbon's
                // own SelectedTab instance.
                return ribbon != null && (ribbon as SfRibbon).SelectedTab == (this.Owner as RibbonTab);
            }
        }

        /// <summary>
        /// Gets the selected tab.
        /// </summary>
        /// <value>Returns the IRawElementProviderSimple which returns the object of selected tab.</value>
        public Microsoft.UI.Xaml.Automation.Provider.IRawElementProviderSimple SelectionContainer
        {
            get
            {
                // The container is the nearest RibbonTabHeadersView; without that view or its
                // peer, null is returned.
                var control = VisualTree.FindAscendant(this.Owner, typeof(RibbonTabHeadersView));
                if (control is RibbonTabHeadersView ribbonTabHeaders && FrameworkElementAutomationPeer.FromElement(ribbonTabHeaders) is AutomationPeer peer)
                {
                    return this.ProviderFromPeer(peer);
                }

                return null;
            }
        }

        /// <summary>
        /// Adds the item to the collection of selected items in a container that supports multiple.
        /// </summary>
        public void AddToSelection()
        {
            // A ribbon allows only one selected tab, so adding to the selection is the same as
            // selecting.
            this.Select();
        }
        
        /// <summary>
        /// Removes the item from the collection of selected items in a container that supports multiple.
        /// </summary>
        public void RemoveFromSelection()
        {
        }

        /// <summary>
        /// Deselects any selected items and then selects the current element.
        /// </summary>
        public void Select()
        {
            // Without an SfRibbon ancestor, selection requests have no effect.
            var ribbon = VisualTree.FindAscendant(this.Owner, typeof(SfRibbon));            
            if (ribbon != null)
            {
                (ribbon as SfRibbon).SelectedTab = this.Owner as RibbonTab;
            }
        }

        /// <summary>
        /// Gets the pattern used for automation.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>The pattern used for automation.</returns>
        protected override object GetPatternCore(Microsoft.UI.Xaml.Automation.Peers.PatternInterface patternInterface)
        {
            // SelectionItem is added on top of the base patterns.
            if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }                

            return base.GetPatternCore(patternInterface);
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
                var ribbonTab = this.Owner as RibbonTab;
                // The owner is assumed to be a RibbonTab; a non-string header gives no text, so
                // the base name is returned.
                if (ribbonTab.Header is string)
                {
                    return ribbonTab.Header.ToString();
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
            // Reported as a tab item so that the tab headers read as a tab list.
            return AutomationControlType.TabItem;
        }

        /// <summary>
        /// Gets the class name of element.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Fixed class name for automation tools.
            return "RibbonTab";
        }
    }
}
