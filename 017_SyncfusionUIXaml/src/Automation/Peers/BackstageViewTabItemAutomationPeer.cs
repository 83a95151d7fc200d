using System.Linq;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Windows.Foundation;
using Syncfusion.UI.Xaml.Ribbon;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Represents the automation peer for the BackstageViewTabItem control.
    /// </summary>
    public class BackstageViewTabItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider
    {
        /// <summary>
        /// Initializes a new instance of the BackstageViewTabItemAutomationPeer class.
        /// </summary>
        /// <param name="backstageViewItem">The BackstageViewTabItem instance.</param>
        public BackstageViewTabItemAutomationPeer(BackstageViewTabItem backstageViewItem)
            : base(backstageViewItem)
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
                // The owner is always the BackstageViewTabItem passed to the constructor, so the
                // cast holds.
                return ((BackstageViewTabItem)(this.Owner as BackstageViewTabItem)).IsSelected;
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
                var control = this.Owner as BackstageViewTabItem;
                // The selection container is reported only when the item is a direct child of an
                // ItemsRepeater; otherwise the tab is exposed without a container.
                if (control != null && control.Parent is ItemsRepeater)
                {
                    var parent = (ItemsRepeater)control.Parent;
                    // FromElement returns an existing peer and does not create one, so the
                    // container can be null until the repeater has a peer.
                    if (FrameworkElementAutomationPeer.FromElement(parent) is AutomationPeer peer)
                    {
                        return this.ProviderFromPeer(peer);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Adds the item to the collection of selected items in a container that supports multiple.
        /// </summary>
        public void AddToSelection()
        {
            (this.Owner as BackstageViewTabItem).UpdateSelection();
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
           (this.Owner as BackstageViewTabItem).UpdateSelection();
        }

        /// <summary>
        /// Gets the control type for the peer.
        /// </summary>
        /// <returns>The control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Reported as a list item, which matches the SelectionItem pattern exposed below.
            return AutomationControlType.ListItem;
        }

        /// <summary>
        /// Gets the pattern used for automation.
        /// </summary>
        /// <param name="patternInterface">The pattern interface.</param>
        /// <returns>The pattern used for automation.</returns>
        protected override object GetPatternCore(Microsoft.UI.Xaml.Automation.Peers.PatternInterface patternInterface)
        {
            // Only SelectionItem is exposed; every other pattern, including the base patterns,
            // returns null.
            if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string GetNameCore()
        {
            // An explicit automation name wins; the string header is the fallback.
            string name = base.GetNameCore();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                BackstageViewTabItem tabItem = null;
                if (this.Owner as BackstageViewTabItem != null)
                {
                    tabItem = this.Owner as BackstageViewTabItem;
                }

                // Non-string headers give no name, so the empty base name is returned.
                if (tabItem != null && tabItem.Header is string)
                {
                    return tabItem.Header.ToString();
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
            return "BackstageViewTabItem";
        }
    }
}
