using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using WinRT;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the RibbonGalleryAutomationPeer.
    /// </summary>
    public class RibbonGalleryAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryAutomationPeer"/> class.
        /// </summary>
        /// <param name="control">The Ribbon Gallery.</param>
        public RibbonGalleryAutomationPeer(RibbonGallery control) : base(control)
        {
        }
        /// <summary>
        /// Gets the name of the UI element.
        /// </summary>
        /// <returns>A <see cref="string"/> representing the name.</returns>
        protected override string GetNameCore()
        {
            // A name set on the element by the app takes priority over the fallback.
            string name = base.GetNameCore();
            // Treats an empty name the same as null, so the fallback is used.
            if (!string.IsNullOrEmpty(name)) return name;

            // Fixed fallback, so screen readers never announce an unnamed gallery.
            return "Ribbon Gallery";
        }
        /// <summary>
        /// Gets the control type.
        /// </summary>
        /// <returns>An AutomationControlType representing the control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Reported as a group, which holds the items that are reported as list items.
            return AutomationControlType.Group;
        }

        /// <summary>
        /// Gets the control pattern.
        /// </summary>
        /// <param name="patternInterface"></param>
        /// <returns>An object representing the PatternInterface.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Returns this peer for the Selection pattern when it provides selection; any other
            // pattern goes to the base peer.
            if (patternInterface == PatternInterface.Selection && this is ISelectionProvider)
                return this;
            return base.GetPatternCore(patternInterface);
        }
        /// <summary>
        /// Gets the class name, A <see cref="string"/> representing the class name.
        /// </summary>
        protected override string GetClassNameCore()
        {
            // Fixed class name, independent of any subclass type.
            return "RibbonGallery";
        }
    }
}
