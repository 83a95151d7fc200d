using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the RibbonGalleryItemAutomationPeer.
    /// </summary>
    public class RibbonGalleryItemAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItemAutomationPeer"/> class.
        /// </summary>
        /// <param name="item">The Ribbon Gallery item.</param>
        public RibbonGalleryItemAutomationPeer(RibbonGalleryItem item) : base(item)
        {
        }
        /// <summary>
        /// Gets the name of the ribbon gallery item.
        /// </summary>
        /// <returns>A <see cref="string"/> representing the name.</returns>
        protected override string GetNameCore()
        {
            // A name set on the element wins; content is used only when it is null or empty.
            string name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                // Only string content is used; other content, such as an element, leaves the empty
                // name unchanged.
                if (this.Owner is RibbonGalleryItem owner && owner.Content is string s)
                {
                    return owner.Content.ToString();
                }
            }
            // May still be null or empty when the content is not a string.
            return name;
        }
        /// <summary>
        /// Gets the control type.
        /// </summary>
        /// <returns>An AutomationControlType representing the control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Reported as a list item inside the gallery's group; other owners keep the base
            // control type.
            if (this.Owner is RibbonGalleryItem)
            {
                return AutomationControlType.ListItem;
            }
            return base.GetAutomationControlTypeCore();
        }

        /// <summary>
        /// Gets the control pattern.
        /// </summary>
        /// <param name="patternInterface"></param>
        /// <returns>An object representing the PatternInterface.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Returns this peer for the SelectionItem pattern when it provides selection, pairing
            // with the Selection pattern on the gallery peer; any other pattern goes to the base peer.
            if (patternInterface == PatternInterface.SelectionItem && this is ISelectionItemProvider)
                return this;
            return base.GetPatternCore(patternInterface);
        }
        /// <summary>
        /// Gets the class name, A <see cref="string"/> representing the class name.
        /// </summary>
        protected override string GetClassNameCore()
        {
            // Fixed class name, independent of any subclass type.
            return "RibbonGalleryItem";
        }
    }
}
