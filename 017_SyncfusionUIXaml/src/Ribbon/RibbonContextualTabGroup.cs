using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using System.Linq;
using Microsoft.UI.Xaml.Media;
using Syncfusion.UI.Xaml.Core;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Class to define shared properties for contextual tabs and manages the update of contextual tab based on property changed.
    /// </summary>
    [ContentProperty(Name = "Tabs")]
    public class RibbonContextualTabGroup : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonContextualTabGroup"/> class.
        /// </summary>
        public RibbonContextualTabGroup()
        {
            this.DefaultStyleKey = typeof(RibbonContextualTabGroup);
            // Tabs has a private setter, so this collection is the only one the group ever holds
            // and callers add to it in place.
            this.Tabs = new System.Collections.ObjectModel.ObservableCollection<RibbonTab>();
            this.RegisterPropertyChangedCallback(Control.VisibilityProperty, OnVisibilityChanged);
            this.RegisterPropertyChangedCallback(Control.ForegroundProperty, OnForegroundChanged);
            this.RegisterPropertyChangedCallback(Control.BackgroundProperty, OnBackgroundChanged);
            // Tabs is empty at this point, so this loop does nothing; tabs added later only
            // receive the group's colours and visibility on the next visibility, foreground or
            // background change or UpdateSelectedTab call.
            UpdateRibbonTabProperties();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to select the first <see cref="RibbonTab"/> of the contextual tab group when the group becomes visible.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether to select First Tab while adding Contextual Tab. The default value is true.
        /// </value>
        public bool SelectFirstTabOnVisible
        {
            get { return (bool)GetValue(SelectFirstTabOnVisibleProperty); }
            set { SetValue(SelectFirstTabOnVisibleProperty, value); }
        }

        /// <summary>
        /// Identifies dependency property of <see cref="SelectFirstTabOnVisible"/>.
        /// </summary>
        /// <returns>
        /// The identifier for <see cref="SelectFirstTabOnVisible"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty SelectFirstTabOnVisibleProperty =
            DependencyProperty.Register("SelectFirstTabOnVisible", typeof(bool), typeof(RibbonContextualTabGroup), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the list of tabs in the contextual tab group.
        /// </summary>
        public IList<RibbonTab> Tabs
        {
            get { return (IList<RibbonTab>)GetValue(TabsProperty); }
            private set { this.SetValue(TabsProperty, value); }
        }

        /// <summary>
        /// Identifies dependency property of <see cref="Tabs"/>.
        /// </summary>
        /// <returns>The identifier for <see cref="Tabs"/> dependency property.</returns>
        public static readonly DependencyProperty TabsProperty =
            DependencyProperty.Register("Tabs", typeof(IList<RibbonTab>), typeof(RibbonContextualTabGroup), new PropertyMetadata(null));

        /// <summary>
        /// Updates the selected tab in the ribbon.
        /// </summary>
        internal void UpdateSelectedTab()
        {
            // The ribbon is found through the first tab's visual ancestors, so it is null while
            // the group has no tabs or before they are in the visual tree, and then only the tab
            // properties are copied.
            SfRibbon ribbon = GetRibbon();
            // Runs before the selection change so the tabs already carry the group's Visibility;
            // selecting a tab that is still collapsed, or leaving a collapsed tab selected, would
            // not match what is shown.
            UpdateRibbonTabProperties();
            if (ribbon != null)
            {
                if (this.Visibility == Visibility.Visible && this.SelectFirstTabOnVisible)
                {
                    if (this.Tabs.Count > 0)
                    {
                        var tab = this.Tabs[0];
                        if (tab != null)
                        {
                            // Lays out the newly shown tab before it is selected, so the ribbon
                            // measures it with its current size.
                            tab.UpdateLayout();
                            ribbon.SelectedTab = tab;
                            // Reapplies the current layout mode so the content of the newly
                            // selected tab is arranged in that mode.
                            ribbon.UpdateLayoutMode(ribbon.ActiveLayoutMode);
                        }
                    }
                }
                else if (this.Visibility != Visibility.Visible && this.Tabs.Contains(ribbon.SelectedTab) && ribbon.Tabs.Count > 0)
                {
                    // Falls back to the ribbon's first tab in its own Tabs list, not this group's,
                    // so a visible regular tab gets chosen.
                    var tab = ribbon.Tabs[0];
                    if (tab != null)
                    {
                        ribbon.SelectedTab = tab;
                        ribbon.UpdateLayoutMode(ribbon.ActiveLayoutMode);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the visual state of the ribbon contextual tabs.
        /// </summary>
        internal void UpdateVisualState()
        {
            // One tab gets the single-tab style; with two tabs one is Left and one Right, and with
            // three or more the inner ones are Middle. An empty group takes the else branch and
            // updates nothing.
            if (Tabs.Count == 1)
            {
                Tabs.First().UpdateVisualState("NormalContextualTab");
            }
            else
            {
                string contextualTabStyle = "MiddleContextualTab";
                foreach (RibbonTab tab in Tabs)
                {
                    // Compares by reference, so if the same tab appears more than once, every
                    // occurrence takes the style of its first or last position.
                    if (tab == Tabs.First())
                    {
                        contextualTabStyle = "LeftContextualTab";
                    }
                    else if (tab == Tabs.Last())
                    {
                        contextualTabStyle = "RightContextualTab";
                    }
                    else
                    {
                        contextualTabStyle = "MiddleContextualTab";
                    }
                    tab.UpdateVisualState(contextualTabStyle);
                }
            }
        }

        /// <summary>
        /// Called when the visibility of the control has changed.
        /// </summary>
        /// <param name="sender">The dependency object that triggered the event.</param>
        /// <param name="dp">The dependency property that changed.</param>
        private void OnVisibilityChanged(DependencyObject sender, DependencyProperty dp)
        {
            UpdateSelectedTab();
        }

        /// <summary>
        /// Called when the foreground property of the control has changed.
        /// </summary>
        /// <param name="sender">The dependency object that triggered the event.</param>
        /// <param name="dp">The dependency property that changed.</param>
        private void OnForegroundChanged(DependencyObject sender, DependencyProperty dp)
        {
            UpdateRibbonTabProperties();
        }

        /// <summary>
        /// Method to invoke when the Background property changes.
        /// </summary>
        /// <param name="sender">The dependency object that triggered the event.</param>
        /// <param name="property">The dependency property that changed.</param>
        private void OnBackgroundChanged(DependencyObject sender, DependencyProperty property)
        {
            UpdateRibbonTabProperties();
        }

        /// <summary>
        /// Updates the properties of the Ribbon tabs.
        /// </summary>
        private void UpdateRibbonTabProperties()
        {
            foreach (RibbonTab tab in Tabs)
            {
                if (tab != null)
                {
                    (tab as Control).Foreground = Foreground;
                    (tab as Control).Background = Background;
                    (tab as UIElement).Visibility = this.Visibility;
                }
            }
        }

        /// <summary>
        /// Retrieves the Ribbon object associated with the first tab in the Tabs collection.
        /// </summary>
        /// <returns>The Ribbon object associated with the first tab, or null if no Ribbon is found.</returns>
        private SfRibbon GetRibbon()
        {
            SfRibbon ribbon = null;
            if (this.Tabs.Count > 0)
            {
                var tab = this.Tabs[0];
                if (tab != null)
                {
                    ribbon = VisualTree.FindAscendant<SfRibbon>(tab);
                }
            }

            return ribbon;
        }
    }
}
