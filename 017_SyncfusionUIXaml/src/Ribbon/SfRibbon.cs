/*
 * Implements a templated ribbon control: a strip of tab headers, with the selected tab's groups
 * shown either inline in one groups view or, while minimized, in a second groups view inside a
 * popup that a single tap on a header opens. SelectedTab and SelectedIndex keep each other in step
 * through their change callbacks. Each selection change points the active groups view's
 * ItemsSource at the new tab's items and raises SelectedTabChanged. The layout-mode, minimize and
 * popup paths check for or dereference the template parts that OnApplyTemplate looks up, so they
 * do their work only after the template is applied. Contextual tab groups feed their tabs into
 * Tabs through a collection-changed handler, right-tapping a ribbon item offers to add it to the
 * quick access toolbar, and Dispose detaches the handlers and clears the collections.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Windows.Foundation;
using Syncfusion.Core.WinUI;
using Syncfusion.UI.Xaml.Automation.Peers;
using Syncfusion.UI.Xaml.Core;

namespace Syncfusion.UI.Xaml.Ribbon
{
    
    /// <summary>
    /// <para> 
    /// Represents the one place user interface(UI) that contains all the commands related
    /// to particular application (Word, Excel, PowerPoint etc.) of microsoft office, scenario.
    /// </para>            
    /// </summary>
    [ContentProperty(Name = "Tabs")]
    public sealed class SfRibbon : Control, IDisposable
    {
        #region Fields

        /// <summary>
        /// Strip of tab headers; OnApplyTemplate gives it this ribbon as TemplatedParent, and
        /// Dispose disposes it.
        /// </summary>
        internal RibbonTabHeadersView? ribbonTabHeadersView;

        /// <summary>
        /// Minimize buttons for the normal and simplified layouts. Both use MinimizeButtonClick,
        /// and MinimizeButtonVisibility shows one or the other according to ActiveLayoutMode.
        /// </summary>
        private Button? minimizeButton, simplifiedMinimizeButton;

        /// <summary>
        /// Backstage menu button; its click opens the Backstage, but only when one is set.
        /// </summary>
        internal Button? fileMenuButton;

        /// <summary>
        /// Root template grid. Its ActualWidth is copied to the popup child's width each time the
        /// popup gains or loses focus.
        /// </summary>
        private Grid? rootGrid;

        /// <summary>
        /// Set to true by a single tap on a tab header and to false by a double tap. The delayed
        /// popup opening in RibbonTabHeadersViewSingleTap checks it, so a double tap that lands
        /// within the delay cancels the popup.
        /// </summary>
        private bool isSingleTap;

        /// <summary>
        /// ribbonGroupView shows the selected tab's groups inline, and ribbonGroupsViewPopup shows
        /// them inside tabContentPopup while the ribbon is minimized. UpdateItemsSource binds the
        /// items to one view and sets the other to null.
        /// </summary>
        internal RibbonGroupsView? ribbonGroupView, ribbonGroupsViewPopup;

        /// <summary>
        /// Minimize buttons placed inside the popup; they share the click handler of the inline
        /// buttons.
        /// </summary>
        private Button? popupMinimizeButton, popupSimplifiedMinimizeButton;

        /// <summary>
        /// Popup that hosts ribbonGroupsViewPopup. It opens after a single tap while the ribbon is
        /// minimized and closes when IsMinimized becomes false.
        /// </summary>
        internal Microsoft.UI.Xaml.Controls.Primitives.Popup? tabContentPopup;

        /// <summary>
        /// Element that had focus when the Backstage opened; focus is returned to it when the
        /// Backstage closes.
        /// </summary>
        private object? focusedElement;

        /// <summary>
        /// Presenter found by the name "QAT". OnApplyTemplate puts it in grid row 0 or 1 depending
        /// on the toolbar's position.
        /// </summary>
        internal ContentPresenter? QATPanel;
        /// <summary>
        /// Grid whose PointerReleased events are marked as handled.
        /// </summary>
        private Grid? ribbonGrid;
        #endregion

        #region Properties

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.QuickAccessToolBarProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty QuickAccessToolBarProperty =
                DependencyProperty.Register("QuickAccessToolBar", typeof(QuickAccessToolBar), typeof(SfRibbon), new PropertyMetadata(null));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.TitleProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
                DependencyProperty.Register("Title", typeof(string), typeof(SfRibbon), new PropertyMetadata(string.Empty));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.ShowBackstageMenuButtonProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty ShowBackstageMenuButtonProperty =
            DependencyProperty.Register("ShowBackstageMenuButton", typeof(bool), typeof(SfRibbon), new PropertyMetadata(true));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.IsBackstageOpenProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty IsBackstageOpenProperty =
            DependencyProperty.Register("IsBackstageOpen", typeof(bool), typeof(SfRibbon), new PropertyMetadata(false, OnIsBackstageOpenChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.BackstageMenuButtonContentProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty BackstageMenuButtonContentProperty =
           DependencyProperty.Register("BackstageMenuButtonContent", typeof(object), typeof(SfRibbon), new PropertyMetadata(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("File")));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.BackstageProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty BackstageProperty =
           DependencyProperty.Register("Backstage", typeof(RibbonBackstage), typeof(SfRibbon), new PropertyMetadata(null, OnBackstagePropertyChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.TabsProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty TabsProperty =
           DependencyProperty.Register("Tabs", typeof(IList<RibbonTab>), typeof(SfRibbon), new PropertyMetadata(null));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.SelectedTabProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty SelectedTabProperty =
            DependencyProperty.Register("SelectedTab", typeof(RibbonTab), typeof(SfRibbon), new PropertyMetadata(null, OnSelectedTabPropertyChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.SelectedIndex"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(SfRibbon), new PropertyMetadata(-1, OnSelectedIndexChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.RightPaneProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty RightPaneProperty =
           DependencyProperty.Register("RightPane", typeof(object), typeof(SfRibbon), new PropertyMetadata(null));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.LayoutModeOptionsProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty LayoutModeOptionsProperty =
            DependencyProperty.Register("LayoutModeOptions", typeof(LayoutModeOptions), typeof(SfRibbon),
            new PropertyMetadata(LayoutModeOptions.Normal | LayoutModeOptions.Simplified, OnLayoutModeOptionsPropertyChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.IsMinimizedProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty IsMinimizedProperty =
           DependencyProperty.Register("IsMinimized", typeof(bool), typeof(SfRibbon), new PropertyMetadata(false, OnIsMinimizedPropertyChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.AllowMinimizeProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty AllowMinimizeProperty =
            DependencyProperty.Register("AllowMinimize", typeof(bool), typeof(SfRibbon), new PropertyMetadata(false, OnAllowMinimizePropertyChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.ActiveLayoutModeProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty ActiveLayoutModeProperty =
            DependencyProperty.Register("ActiveLayoutMode", typeof(LayoutMode), typeof(SfRibbon),
            new PropertyMetadata(LayoutMode.Normal, OnActiveLayoutModePropertyChanged));

        /// <summary>
        /// <para>            
        /// Identifies the <see cref = "SfRibbon.ContextualTabGroupsProperty"/> dependency property.
        /// </para>   
        /// </summary>
        public static readonly DependencyProperty ContextualTabGroupsProperty =
            DependencyProperty.Register("ContextualTabGroups", typeof(IList<RibbonContextualTabGroup>), typeof(SfRibbon), new PropertyMetadata(null));

        /// <summary>
        /// <para>               
        /// Gets or sets the quick access toolbar of the <see cref = "SfRibbon"/> control.
        /// This is a bindable property.
        /// </para>              
        /// </summary>
        public QuickAccessToolBar? QuickAccessToolBar
        {
            get { return (QuickAccessToolBar?)GetValue(QuickAccessToolBarProperty); }
            set { SetValue(QuickAccessToolBarProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets the title of the <see cref = "SfRibbon"/> control.
        /// </para>              
        /// </summary>
        public string? Title
        {
            get { return (string?)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets the Backstage menu button visibility of the <see cref = "SfRibbon"/> control.
        /// </para>              
        /// </summary>
        public bool ShowBackstageMenuButton
        {
            get { return (bool)GetValue(ShowBackstageMenuButtonProperty); }
            set { SetValue(ShowBackstageMenuButtonProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets a value indicating whether the Backstage of the <see cref = "SfRibbon"/> control is open.
        /// </para>              
        /// </summary>
        public bool IsBackstageOpen
        {
            get { return (bool)GetValue(IsBackstageOpenProperty); }
            set { SetValue(IsBackstageOpenProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets the content of the Backstage menu button of the <see cref = "SfRibbon"/> control.
        /// </para>              
        /// </summary>
        public object? BackstageMenuButtonContent
        {
            get { return GetValue(BackstageMenuButtonContentProperty); }
            set { SetValue(BackstageMenuButtonContentProperty, value); }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the Backstage of the <see cref = "SfRibbon"/> control.
        /// This is a bindable property.
        /// </para>   
        /// </summary>
        public RibbonBackstage? Backstage
        {

            // Setting a new Backstage links it back to this ribbon through
            // OnBackstagePropertyChanged. Setting null leaves the previous backstage's Ribbon
            // reference as it was.
            get { return (RibbonBackstage?)GetValue(BackstageProperty); }
            set { SetValue(BackstageProperty, value); }
        }

        /// <summary>
        /// <para>
        /// Gets the collection of Tabs with in ribbon
        /// This is a bindable property.
        /// </para>   
        /// </summary>
        public IList<RibbonTab>? Tabs
        {
            get { return (IList<RibbonTab>?)GetValue(TabsProperty); }
            // Only the constructor and Dispose assign the collection itself. The class's content
            // property is Tabs, so tabs written as XAML children go into this collection.
            private set { SetValue(TabsProperty, value); }
        }

        /// <summary>
        /// <para>
        ///Gets  or sets the currently selected tab in the ribbon.
        /// This is a bindable property.
        /// </para>   
        /// </summary>
        public RibbonTab? SelectedTab
        {
            get { return (RibbonTab?)GetValue(SelectedTabProperty); }
            // Setting this runs OnSelectedTabPropertyChanged. That callback syncs SelectedIndex,
            // swaps the tabs' visual states, rebinds the active groups view and raises
            // SelectedTabChanged.
            set { SetValue(SelectedTabProperty, value); }
        }

        /// <summary>
        /// <para>
        ///Gets or sets the currently selected tab index in the ribbon.
        /// This is a bindable property.
        /// </para>   
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            // The default of -1 means no selection. While Tabs has items, an out-of-range value
            // clears SelectedTab. While Tabs is empty, the value is stored but changes nothing.
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets the remaining pane of the <see cref = "SfRibbon"/> control.
        /// This is a bindable property.
        /// </para>              
        /// </summary>
        public object? RightPane
        {
            get { return GetValue(RightPaneProperty); }
            set { SetValue(RightPaneProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets the layout mode options for the <see cref = "SfRibbon"/> control.
        /// </para>              
        /// </summary>
        public LayoutModeOptions LayoutModeOptions
        {
            get { return (LayoutModeOptions)GetValue(LayoutModeOptionsProperty); }
            // A flags value whose default combines Normal and Simplified. Setting it to exactly
            // one flag forces ActiveLayoutMode to that mode.
            set { SetValue(LayoutModeOptionsProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets a value indicating whether the ribbon is in minimized state.
        /// This is a bindable property.
        /// </para>              
        /// </summary>
        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            // Changes here take effect only when AllowMinimize is true.
            set { SetValue(IsMinimizedProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets a value indicating whether the minimize button is enabled in the ribbon.
        /// This is a bindable property.
        /// </para>              
        /// </summary>
        public bool AllowMinimize
        {
            get { return (bool)GetValue(AllowMinimizeProperty); }
            set { SetValue(AllowMinimizeProperty, value); }
        }

        /// <summary>
        /// <para>               
        /// Gets or sets a value indicating the current ribbon layout mode.
        /// This is a bindable property.
        /// </para>              
        /// </summary>
        public LayoutMode ActiveLayoutMode
        {
            get { return (LayoutMode)GetValue(ActiveLayoutModeProperty); }
            // Once the template is applied, this must be a mode that LayoutModeOptions includes;
            // otherwise UpdateLayoutMode throws NotSupportedException.
            set { SetValue(ActiveLayoutModeProperty, value); }
        }

        /// <summary>
        /// <para>
        /// Gets the collection of Contextual Tab Groups with in ribbon
        /// This is a bindable property.
        /// </para>   
        /// </summary>
        public IList<RibbonContextualTabGroup>? ContextualTabGroups
        {
            get { return (IList<RibbonContextualTabGroup>?)GetValue(ContextualTabGroupsProperty); }
            private set { SetValue(ContextualTabGroupsProperty, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref = "SfRibbon"/> class.
        /// </para>   
        /// </summary>
        public SfRibbon()
        {
            // Tabs starts empty rather than null. Later code relies on this and uses Tabs! until
            // Dispose sets it to null.
            Tabs = new ObservableCollection<RibbonTab>();
            // Created as an ObservableCollection so it can be subscribed to. Adding a group to it
            // copies that group's tabs into Tabs.
            ContextualTabGroups = new ObservableCollection<RibbonContextualTabGroup>();
            (ContextualTabGroups as ObservableCollection<RibbonContextualTabGroup>)!.CollectionChanged += OnContextTabGroupsCollectionChanged;
            // Selects the default style; its template supplies the named parts that
            // OnApplyTemplate looks up.
            this.DefaultStyleKey = typeof(SfRibbon);
        }
        #endregion

        #region Events

        /// <summary>
        /// <para>            
        /// Occurs when the ribbon selected tab changed.
        /// </para>            
        /// </summary>
        public event SelectionChangedEventHandler? SelectedTabChanged;

        /// <summary>
        /// On a theme change, resets the TabContentGrid height when the toolbar sits below the
        /// ribbon: 180 in Normal mode and 80 in Simplified mode. It does nothing when the grid or
        /// the toolbar is missing, or when the toolbar is in any other position.
        /// </summary>
        private void OnActualThemeChanged(FrameworkElement sender, object args)
        {

            // The grid is looked up on every call instead of being cached in a field.
            var grid = GetTemplateChild("TabContentGrid") as Grid;
            if (grid == null || QuickAccessToolBar == null)
                return;

            if (QuickAccessToolBar.Position.Equals(QATPosition.BelowRibbon))
            {

                grid.Height = (ActiveLayoutMode == LayoutMode.Normal) ? 180 : 80;
            }

        }
        /// <summary>
        /// MenuButtonClick event is fired when mouse is clicked at menu button.
        /// </summary>
        /// <param name="sender">
        /// Indicates the source of the event.
        /// </param>
        /// <param name="e">
        /// Indicates that arguments of the event.
        /// </param>
        private void MenuButtonClick(object sender, RoutedEventArgs e)
        {
            // Without a Backstage the click does nothing. Setting IsBackstageOpen runs
            // OnIsBackstageOpenChanged, which saves the current focus and opens the backstage.
            if (Backstage != null)
            {
                IsBackstageOpen = true;
                // When the backstage content is a BackstageView with a selected item, that item
                // gets programmatic focus.
                var view = Backstage?.Content as BackstageView;
                if (view != null && view.SelectedItem != null)
                    view.SelectedItem.Focus(FocusState.Programmatic);
            }
        }

        /// <summary>
        /// RibbonLoaded event is fired when ribbon is loaded.
        /// </summary>
        /// <param name="sender">
        /// Indicates the source of the event.
        /// </param>
        /// <param name="e">
        /// Indicates that arguments of the event.
        /// </param>
        private void RibbonLoaded(object sender, RoutedEventArgs e)
        {
            // The license check runs before any selection or layout work.
            LicenseHelper.ValidateLicense(this.XamlRoot);
            // Applies the selection defaults again. When a selection already exists, this only
            // reasserts SelectedTab from SelectedIndex.
            UpdateDefaultSelection();
            MinimizeButtonVisibility();
            // Puts the current tab into its "Selected" visual state.
            SelectedTab?.UpdateVisualState("Selected");

            // Each contextual group refreshes its own selected tab and visual state.
            foreach (RibbonContextualTabGroup contextualTabGroup in ContextualTabGroups!)
            {
                contextualTabGroup.UpdateSelectedTab();
                contextualTabGroup.UpdateVisualState();
            }
            // With a toolbar present, sets the toolbar width to the ribbon's actual width, splits
            // its items to fit, and attaches the right-tap handlers that offer adding items to the
            // toolbar.
            if (this.QuickAccessToolBar != null)
            {
                this.QuickAccessToolBar.RibbonWidth = this.ActualWidth;
                this.QuickAccessToolBar.SplitqatItems(this.ActualWidth);
                this.AddingcontextMenuToitems(); 
            }

        }
        /// <summary>
        /// Walks every tab, every group in it and every item in each group, attaching
        /// OnRibbonItemRightTapped. Items inside a RibbonItemsHost are handled one by one, and
        /// RibbonItemHost and RibbonGallery items get no handler. Each subscription is removed
        /// before it is added, so repeated calls leave exactly one handler per element. The foreach
        /// casts each tab item to RibbonGroup, so tab items must be RibbonGroup instances.
        /// </summary>
        internal void AddingcontextMenuToitems()
        {
            if (this.Tabs == null)
                return;
            foreach (var tabItem in this.Tabs)
            {
                foreach (RibbonGroup ribbonGroup in tabItem.Items)
                {
                    // The group gets the handler too. The item handler marks the event as handled,
                    // so a right tap on an item does not also run the group's handler as the event
                    // bubbles up.
                    ribbonGroup.RightTapped -= this.OnRibbonItemRightTapped;
                    ribbonGroup.RightTapped += this.OnRibbonItemRightTapped;
                    foreach (FrameworkElement ribbonItem in ((RibbonGroup)ribbonGroup).Items)
                    {
                        if (ribbonItem is RibbonItemsHost host)
                        {
                            foreach (UIElement item in host.Children)
                            {
                                item.RightTapped -= this.OnRibbonItemRightTapped;
                                item.RightTapped += this.OnRibbonItemRightTapped;
                            }

                        }
                        else
                        {
                            if (!((ribbonItem is RibbonItemHost) || (ribbonItem is RibbonGallery)))
                            {
                                ribbonItem.RightTapped -= this.OnRibbonItemRightTapped;
                                ribbonItem.RightTapped += this.OnRibbonItemRightTapped;
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// MinimizeButtonClick event is fired when mouse is clicked at minimize button.
        /// </summary>
        /// <param name="sender">
        /// Indicates the source of the event.
        /// </param>
        /// <param name="e">
        /// Indicates that arguments of the event.
        /// </param>
        private void MinimizeButtonClick(object sender, RoutedEventArgs e)
        {
            // The mask tested below works out to Normal|Simplified. So the first branch runs when
            // both modes are allowed: it clears IsMinimized and switches the mode, for example
            // from Normal to Simplified.
            var normalSimplifiedMode = LayoutModeOptions.Normal | LayoutModeOptions.Simplified;
            if (LayoutModeOptions.HasFlag(normalSimplifiedMode & (LayoutModeOptions.Normal | LayoutModeOptions.Simplified)))
            {
                IsMinimized = false;
                ActiveLayoutMode = ActiveLayoutMode == LayoutMode.Normal ? LayoutMode.Simplified : LayoutMode.Normal;
                return;
            }

            // When only one mode is allowed, the button toggles IsMinimized instead, which has an
            // effect only when AllowMinimize is true.
            if (LayoutModeOptions.HasFlag(LayoutModeOptions.Normal) ||
                LayoutModeOptions.HasFlag(LayoutModeOptions.Simplified))
                IsMinimized = !IsMinimized;
        }
        /// <summary>
        /// Keeps the popup content as wide as the root grid. This handler is attached only when
        /// tabContentPopup was found.
        /// </summary>
        private void PopupLosingFocus(UIElement sender, LosingFocusEventArgs args)
        {
            ((tabContentPopup!.Child as Grid)!).Width = rootGrid!.ActualWidth;
        }
        /// <summary>
        /// Same width sync as PopupLosingFocus, run when focus enters the popup.
        /// </summary>
        private void PopupGettingFocus(UIElement sender, GettingFocusEventArgs args)
        {
            ((tabContentPopup!.Child as Grid)!).Width = rootGrid!.ActualWidth;
        }

        /// <summary>
        /// <para>      
        /// Creates the automation peer for the <see cref = "SfRibbon"/> control.
        /// </para>
        /// </summary>   
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // UI Automation sees the ribbon through RibbonAutomationPeer.
            return new RibbonAutomationPeer(this);
        }

        /// <summary>
        /// OnApplyTemplate event is fired when applying UI default style to ribbon.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Template parts are found by name. A missing part becomes null, and the wiring for it
            // below is skipped.
            ribbonTabHeadersView = GetTemplateChild("RibbonTabHeadersView") as RibbonTabHeadersView;
            fileMenuButton = GetTemplateChild("FileMenuButton") as Button;
            rootGrid = GetTemplateChild("RootGrid") as Grid;
            ribbonGroupView = GetTemplateChild("RibbonGroupsView") as RibbonGroupsView;
            ribbonGroupsViewPopup = GetTemplateChild("RibbonGroupsViewPopup") as RibbonGroupsView;
            minimizeButton = GetTemplateChild("MinimizeButton") as Button;
            simplifiedMinimizeButton = GetTemplateChild("SimplifiedMinimizeButton") as Button;
            popupMinimizeButton = GetTemplateChild("PopupMinimizeButton") as Button;
            popupSimplifiedMinimizeButton = GetTemplateChild("PopupSimplifiedMinimizeButton") as Button;
            tabContentPopup = GetTemplateChild("TabContentPopup") as Microsoft.UI.Xaml.Controls.Primitives.Popup;
            ribbonGrid = GetTemplateChild("RibbonGrid") as Grid;
            this.Loaded += RibbonLoaded;

            // The toolbar presenter is found by searching the visual tree by name, not through
            // GetTemplateChild.
            var qAT = Syncfusion.UI.Xaml.Core.VisualTree.FindDescendantByName(this, "QAT");
            QATPanel = qAT as ContentPresenter;

            // The toolbar gets a reference to this ribbon, and its position picks a visual state.
            // AboveRibbon puts QATPanel in row 0 and BelowRibbon puts it in row 1, so QATPanel
            // must exist for those two positions. Hide only changes the visual state.
            if (this.QuickAccessToolBar != null)
            {
                this.QuickAccessToolBar.RibbonView = this;
                if (this.QuickAccessToolBar.Position == QATPosition.Hide)
                {
                    VisualStateManager.GoToState(this, "HiddenQAT", true);
                }
                else if (this.QuickAccessToolBar.Position == QATPosition.AboveRibbon)
                {
                    Grid.SetRow(QATPanel!, 0);
                    VisualStateManager.GoToState(this, "QATAboveRibbon", true);
                }
                else if (this.QuickAccessToolBar.Position == QATPosition.BelowRibbon)
                {
                    Grid.SetRow(QATPanel!, 1);
                    VisualStateManager.GoToState(this, "QATBelowRibbon", true);
                }
            }
            // Gives the headers view a reference to this ribbon.
            if (ribbonTabHeadersView != null)
                ribbonTabHeadersView.TemplatedParent = this;

            // All four minimize buttons share a single click handler.
            if (minimizeButton != null)
                minimizeButton.Click += MinimizeButtonClick;

            if (simplifiedMinimizeButton != null)
                simplifiedMinimizeButton.Click += MinimizeButtonClick;

            if (popupMinimizeButton != null)
                popupMinimizeButton.Click += MinimizeButtonClick;

            if (popupSimplifiedMinimizeButton != null)
                popupSimplifiedMinimizeButton.Click += MinimizeButtonClick;

            if (fileMenuButton != null)
                fileMenuButton.Click += MenuButtonClick;

            if (tabContentPopup != null)
            {
                tabContentPopup.GettingFocus += PopupGettingFocus;
                tabContentPopup.LosingFocus += PopupLosingFocus;
            }
            // Releases inside the ribbon grid are marked as handled in
            // OnRibbonGridPointerReleased.
            if (ribbonGrid != null)
                ribbonGrid.PointerReleased += OnRibbonGridPointerReleased;

            // The inline groups view gets a reference to its ribbon.
            if (ribbonGroupView != null)
                ribbonGroupView.Ribbon = this;

            // The order matters. The selection is settled first, so that UpdateLayoutMode binds
            // the selected tab's items. The minimized state is applied next, which moves the items
            // to the popup view when IsMinimized is already true.
            UpdateDefaultSelection();
            UpdateLayoutMode(ActiveLayoutMode);
            OnIsMinimizedPropertyChanged();
            // Subscribes the theme handler that adjusts the TabContentGrid height.
            this.ActualThemeChanged += OnActualThemeChanged;
            base.OnApplyTemplate();
        }

        private void OnRibbonGridPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // A handled routed event does not reach ancestor handlers that did not ask for handled
            // events, so releases stop at this grid.
            e.Handled = true;
        }

        private void OnRibbonItemRightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            // Marked as handled before the early return. Even when no menu is shown, the tap
            // therefore does not bubble up to the group's handler.
            e.Handled = true;
            // No menu appears when there is no toolbar or when it is hidden.
            if (QuickAccessToolBar == null || QuickAccessToolBar.Position.Equals(QATPosition.Hide))
                return;
            // Whether the item is already in the toolbar decides if the menu entry is enabled, and
            // the same flag travels with the command.
            var isItemExists = QuickAccessToolBar.ItemExistsInQAT(sender);
            MenuFlyout flyoutMenu = new MenuFlyout();
            MenuFlyoutItem addToQATMenuItem = new MenuFlyoutItem();
            addToQATMenuItem.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AddToQuickAccessToolbar");
            addToQATMenuItem.IsEnabled = !isItemExists;
            // A new command is created for each right tap. Its CommandParameter is a two-element
            // array holding the tapped element and the exists flag, and
            // AddToQATCommand_ExecuteRequested unpacks it.
            StandardUICommand addToQATCommand = new StandardUICommand(StandardUICommandKind.None);
            addToQATCommand.ExecuteRequested += AddToQATCommand_ExecuteRequested;
            addToQATMenuItem.Command = addToQATCommand;
            addToQATMenuItem.CommandParameter = new object[] { sender, isItemExists };
            flyoutMenu.Items.Add(addToQATMenuItem);
            // The flyout opens at the pointer position, measured relative to the ribbon.
            flyoutMenu.ShowAt(this, e.GetPosition(this));
        }

        private void AddToQATCommand_ExecuteRequested(XamlUICommand sender, ExecuteRequestedEventArgs args)
        {
            // Only an object[] parameter gets through. Any other parameter, or a flag at index 1
            // that says the item is already present, ends the call here.
            object[]? parameters = (args != null && args.Parameter is object[]) ? args.Parameter as object[] : null;
            if (parameters == null || (bool)parameters[1])
                return;

            FrameworkElement? item = parameters[0] as FrameworkElement;
            // The toolbar is dereferenced without a null check. The menu that raises this command
            // is built only when a toolbar exists.
            this.QuickAccessToolBar!.AddIRibbonItemToQAT(item!);
        }

        /// <summary>
        /// <para> 
        /// Updates the currecnt selected tab of the ribbon.
        /// </para>
        /// </summary>
        internal void UpdateSelectedTab(RibbonTab ribbonTab)
        {
            // Assigning SelectedTab runs OnSelectedTabPropertyChanged.
            SelectedTab = ribbonTab;
        }
        #endregion

        #region Property changed callbacks

        private static void OnSelectedTabPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            RibbonTab oldSelectedTab = (RibbonTab)e.OldValue;
            RibbonTab newSelectedTab = (RibbonTab)e.NewValue;

            // Syncs the index. For example, with Tabs [A, B, C] and SelectedTab C, SelectedIndex
            // becomes 2. OnSelectedIndexChanged then sets SelectedTab to Tabs[2], which is C
            // again, so the value does not change and the callbacks do not loop.
            if (ribbon.Tabs?.Count > 0)
            {
                ribbon.SelectedIndex = ribbon.SelectedTab != null ? ribbon.Tabs.IndexOf(ribbon.SelectedTab) : -1;
            }

            // The old tab leaves and the new tab enters the "Selected" visual state; either tab
            // may be null.
            oldSelectedTab?.UpdateVisualState("UnSelected");
            newSelectedTab?.UpdateVisualState("Selected");
            // Rebinds whichever groups view is active to the new tab's items.
            ribbon.UpdateItemsSource(ribbon.IsMinimized);

            // Each list holds one entry, and that entry may be null when there was no old tab or
            // no new tab.
            SelectionChangedEventArgs newEventArgs = new SelectionChangedEventArgs(
                new List<object> { oldSelectedTab }, new List<object> { newSelectedTab });

            ribbon.SelectedTabChanged?.Invoke(ribbon, newEventArgs);
        }
        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            // While Tabs is empty nothing happens. With three tabs, index 1 selects Tabs[1], and
            // index 3 or -1 sets SelectedTab to null.
            if (ribbon.Tabs?.Count > 0)
            {
                if (ribbon.SelectedIndex >= 0 && ribbon.SelectedIndex < ribbon.Tabs.Count)
                {
                    ribbon.SelectedTab = ribbon.Tabs[ribbon.SelectedIndex];
                }
                else
                {
                    ribbon.SelectedTab = null;
                }
            }
        }

        private void UpdateDefaultSelection()
        {
            // Reconciles the two selection properties. With neither set, index 0 is chosen and its
            // callback selects the first tab. With only a tab set, the index comes from IndexOf.
            // With an index set, the tab comes from Tabs[SelectedIndex], so the index must be
            // below Tabs.Count.
            if (Tabs?.Count > 0)
            {
                if (SelectedIndex < 0 && SelectedTab == null)
                {
                    SelectedIndex = 0;
                }
                else if (SelectedIndex < 0 && SelectedTab != null)
                {
                    SelectedIndex = Tabs!.IndexOf(SelectedTab);
                }
                else if (SelectedIndex >= 0)
                {
                    SelectedTab = Tabs![SelectedIndex];
                }
            }
        }

        private static void OnBackstagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A new backstage gets a reference to this ribbon; a null value changes nothing.
            if (e.NewValue is RibbonBackstage backstage)
            {
                backstage.Ribbon = d as SfRibbon;
            }
        }

        /// <summary>
        /// An async void callback. The focus moves are awaited, so Backstage.IsOpen changes only
        /// after the focus attempt has finished.
        /// </summary>
        private async static void OnIsBackstageOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            // Without backstage content, only the IsBackstageOpen value changes.
            if (ribbon.Backstage?.Content != null)
            {
                if ((bool)e.NewValue)
                {
                    // On opening, the current focus is saved and then moved to the backstage
                    // content, which must be a BackstageView for the cast to succeed.
                    ribbon.focusedElement = FocusManager.GetFocusedElement(ribbon.XamlRoot);
                    await FocusManager.TryFocusAsync((BackstageView)ribbon.Backstage.Content, FocusState.Programmatic);
                }
                else
                {
                    // On closing, focus goes back to the saved element if it is a UIElement.
                    if (ribbon.focusedElement is UIElement focusedElement)
                        await FocusManager.TryFocusAsync(focusedElement, FocusState.Programmatic);
                }

                ribbon.Backstage.IsOpen = (bool)e.NewValue;
            }
        }

        private static void OnLayoutModeOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            // Acts only when exactly one mode is allowed. For example, setting Simplified alone
            // forces ActiveLayoutMode to Simplified, which keeps UpdateLayoutMode from throwing.
            // With both flags set, ActiveLayoutMode stays as it was.
            if (ribbon.LayoutModeOptions == LayoutModeOptions.Normal || ribbon.LayoutModeOptions == LayoutModeOptions.Simplified)
                ribbon.ActiveLayoutMode = (LayoutModeOptions)e.NewValue == LayoutModeOptions.Normal ?
                    LayoutMode.Normal : LayoutMode.Simplified;
        }

        private static void OnAllowMinimizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            // Button visibility depends on AllowMinimize, so it is recomputed here.
            ribbon.MinimizeButtonVisibility();
        }

        private static void OnActiveLayoutModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SfRibbon ribbon = d as SfRibbon;
            // Applies the new mode through UpdateLayoutMode, which throws if the mode is not
            // allowed.
            ribbon.UpdateLayoutMode((LayoutMode)e.NewValue);
        }

        private void MinimizeButtonVisibility()
        {
            // Requires the inline and popup minimize buttons, and also dereferences
            // simplifiedMinimizeButton in the first branch.
            if (minimizeButton != null && popupMinimizeButton != null)
            {
                // The buttons are shown when minimizing is allowed, or when both modes are allowed
                // and the button switches modes. Normal mode shows minimizeButton and Simplified
                // mode shows simplifiedMinimizeButton.
                if (AllowMinimize ||
                    LayoutModeOptions.HasFlag(LayoutModeOptions.Normal | LayoutModeOptions.Simplified))
                {
                    minimizeButton.Visibility = (ActiveLayoutMode == LayoutMode.Normal) ? Visibility.Visible : Visibility.Collapsed;
                    simplifiedMinimizeButton!.Visibility = (ActiveLayoutMode == LayoutMode.Normal) ? Visibility.Collapsed : Visibility.Visible;
                    popupMinimizeButton.Visibility = Visibility.Visible;
                }
                else
                {
                    minimizeButton.Visibility = Visibility.Collapsed;
                    popupMinimizeButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        internal void UpdateLayoutMode(LayoutMode layoutMode)
        {
            // Does nothing until the inline view, the popup view and the popup all exist.
            if (ribbonGroupView != null && ribbonGroupsViewPopup != null && tabContentPopup != null)
            {
                // Items are rebound before the visual state changes. This also calls ResetStates
                // on every tab.
                UpdateItemsSource(IsMinimized);
                // Goes to the mode's visual state, plus the variant used when the toolbar sits
                // below the ribbon. For example, with options set to Normal only and layoutMode
                // Simplified, neither branch matches and the else branch throws.
                if (layoutMode == LayoutMode.Normal && LayoutModeOptions.HasFlag(LayoutModeOptions.Normal))
                {
                    VisualStateManager.GoToState(this, "NormalMode", true);
                    if (this.QuickAccessToolBar != null)
                    {
                        if (this.QuickAccessToolBar.Position.Equals(QATPosition.BelowRibbon))
                        {
                            VisualStateManager.GoToState(this, "QATBelowRibbonWithNormal", true);
                        }
                    }
                }
                else if (layoutMode == LayoutMode.Simplified && LayoutModeOptions.HasFlag(LayoutModeOptions.Simplified))
                {
                    VisualStateManager.GoToState(this, "SimplifiedMode", true);
                    if (this.QuickAccessToolBar != null)
                    {
                        if (this.QuickAccessToolBar.Position.Equals(QATPosition.BelowRibbon))
                        {
                            VisualStateManager.GoToState(this, "QATBelowRibbonWithSimplified", true);
                        }
                    }
                }
                else
                {
                    throw new NotSupportedException("Setting ActivelayoutMode different from LayoutModeOptions is not supported.");
                }
                // Reached only for an allowed mode, after the visual state is set; the button
                // visibility follows the new mode.
                UpdateRibbonItemsPanelHeight(layoutMode);
                MinimizeButtonVisibility();
            }
        }

        private void UpdateRibbonItemsPanelHeight(LayoutMode layoutMode)
        {
            // Chooses the popup view when the popup is open or the ribbon is minimized, and the
            // inline view otherwise. The chosen view then repopulates and applies the layout mode.
            RibbonGroupsView groupsView = tabContentPopup!.IsOpen || IsMinimized ? ribbonGroupsViewPopup! : ribbonGroupView!;
            groupsView.PopulateRibbonMenuGroupView();
            groupsView.UpdateItemsLayoutMode(layoutMode);
        }

        private void UpdateItemsSource(bool isMinimized)
        {
            // The views are UI elements, and a UI element can have only one visual parent. The
            // view not in use is therefore set to null before or while the other receives
            // SelectedTab.Items.
            if (ribbonGroupView != null && ribbonGroupsViewPopup != null)
            {
                if (isMinimized)
                {
                    ribbonGroupView.ItemsSource = null;
                    ribbonGroupsViewPopup.ItemsSource = SelectedTab?.Items;
                }
                else
                {
                    ribbonGroupsViewPopup.ItemsSource = null;
                    ribbonGroupView.ItemsSource = SelectedTab?.Items;
                }
                // After rebinding, every tab's stacks and the inline view's group state are reset.
                ResetStates();
            }
        }

        private void ResetStates()
        {
            // Tabs must be non-null here, and ribbonGroupView must exist; UpdateItemsSource checks
            // it before calling.
            foreach (RibbonTab tab in Tabs!)
            {
                tab.ClearStacks();
            }
            ribbonGroupView!.ResetGroupsState();
        }

        private static void OnIsMinimizedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfRibbon)!.OnIsMinimizedPropertyChanged();
        }

        private void OnIsMinimizedPropertyChanged()
        {
            // When AllowMinimize is false, changes to IsMinimized are ignored.
            if (AllowMinimize)
            {
                if (IsMinimized)
                {
                    // Minimizing moves the groups to the popup view and enters the MinimizedMode
                    // visual state. The popup itself opens only after a single tap on a header.
                    UpdateItemsSource(IsMinimized);
                    VisualStateManager.GoToState(this, "MinimizedMode", true);
                }
                else
                {
                    // Restoring closes the popup and then reapplies the layout mode, which binds
                    // the groups back to the inline view. This dereferences tabContentPopup, which
                    // is set in OnApplyTemplate.
                    tabContentPopup!.IsOpen = false;
                    UpdateLayoutMode(ActiveLayoutMode);
                }
            }
        }
        // Logic related to context tab groups.

        private void OnContextTabGroupsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled, so Replace, Move and Reset leave Tabs as it is. On
            // Add, each non-null tab of each new group is appended to the end of Tabs, after the
            // tabs already there, and the group then updates its selected tab.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (RibbonContextualTabGroup? contextualTabGroup in e.NewItems!)
                {
                    foreach (RibbonTab? tab in contextualTabGroup!.Tabs!)
                    {
                        if (tab != null)
                        {
                            Tabs!.Add(tab);
                            tab.UpdateLayout();
                        }


                    }
                    contextualTabGroup.UpdateSelectedTab();
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // On Remove, the tabs that the removed group holds at that moment are taken out of
                // Tabs.
                foreach (RibbonContextualTabGroup? contextualTabGroup in e.OldItems!)
                {
                    foreach (RibbonTab? tab in contextualTabGroup!.Tabs!)
                    {
                        if (tab != null)
                            Tabs!.Remove(tab);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the tapped tab and rebinds at once, but opens the popup only after 200 ms. For
        /// example, if a second tap within that time runs RibbonTabHeadersViewDoubleTap,
        /// isSingleTap becomes false and the queued callback skips the popup.
        /// </summary>
        internal async void RibbonTabHeadersViewSingleTap(RibbonTabHeadersView tabHeadersView)
        {
            isSingleTap = true;
            SelectedTab = tabHeadersView.SelectedItem;
            UpdateItemsSource(IsMinimized);
            UpdateRibbonItemsPanelHeight(ActiveLayoutMode);

            // ConfigureAwait(true) resumes on the captured context, and TryEnqueue then runs the
            // popup work on this control's DispatcherQueue.
            await Task.Delay(200).ConfigureAwait(true);
            this.DispatcherQueue.TryEnqueue(() =>
            {
                // Opens the popup only if no double tap intervened and the ribbon is still
                // minimized.
                if (this.isSingleTap && this.IsMinimized)
                {

                    // The ribbon and the popup's groups view both receive the state for the active
                    // mode.
                    if (this.ActiveLayoutMode == LayoutMode.Normal)
                    {
                        VisualStateManager.GoToState(this, "PopupNormalMode", false);
                        VisualStateManager.GoToState(this.ribbonGroupsViewPopup!, "NormalMode", false);
                    }
                    else
                    {
                        VisualStateManager.GoToState(this, "PopupSimplifiedMode", false);
                        // In simplified mode the state goes to ribbonGroupsViewPopup, as the
                        // normal branch does.
                        VisualStateManager.GoToState(this.ribbonGroupsViewPopup!, "SimplifiedMode", false);
                    }

                    // Visibility and IsOpen are both set, so the popup shows.
                    this.tabContentPopup!.Visibility = Visibility.Visible;
                    this.tabContentPopup!.IsOpen = true;
                }
            });
        }

        internal void RibbonTabHeadersViewDoubleTap()
        {
            // Clears the single-tap flag first, so the pending single-tap popup does not open; the
            // minimized state then toggles only if AllowMinimize is true.
            isSingleTap = false;
            if (AllowMinimize)
                IsMinimized = !IsMinimized;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            // Runs the disposing path and tells the garbage collector to skip finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // All work happens only when disposing is true. Each template part loses its handlers
            // and its field is set to null, so methods that check those fields skip their work
            // afterwards.
            if (disposing)
            {
                this.Loaded -= RibbonLoaded;
                if (this.ribbonTabHeadersView != null)
                {
                    this.ribbonTabHeadersView.Dispose();
                    this.ribbonTabHeadersView = null;
                }
                if (this.fileMenuButton != null)
                {
                    this.fileMenuButton.Click -= MenuButtonClick;
                    this.fileMenuButton = null;
                }

                if (minimizeButton != null)
                {
                    minimizeButton.Click -= MinimizeButtonClick;

                    minimizeButton = null;
                }

                if (simplifiedMinimizeButton != null)
                {
                    simplifiedMinimizeButton.Click -= MinimizeButtonClick;
                    simplifiedMinimizeButton = null;
                }

                if (popupMinimizeButton != null)
                {
                    popupMinimizeButton.Click -= MinimizeButtonClick;
                    popupMinimizeButton = null;
                }

                if (popupSimplifiedMinimizeButton != null)
                {
                    popupSimplifiedMinimizeButton.Click -= MinimizeButtonClick;
                    popupSimplifiedMinimizeButton = null;
                }

                if (tabContentPopup != null)
                {
                    tabContentPopup.GettingFocus -= PopupGettingFocus;
                    tabContentPopup.LosingFocus -= PopupLosingFocus;
                    // The popup's child is detached before the field is dropped.
                    tabContentPopup.Child = null;
                    tabContentPopup = null;
                }

                if (ribbonGroupsViewPopup != null)
                {
                    ribbonGroupsViewPopup.ItemsSource = null;
                    ribbonGroupsViewPopup = null;
                }
                if (ribbonGroupView != null)
                {
                    ribbonGroupView.ItemsSource = null;
                    ribbonGroupView = null;
                }

                if (rootGrid != null)
                {
                    rootGrid = null;
                }
                if (ribbonGrid != null)
                {
                    ribbonGrid.PointerReleased -= OnRibbonGridPointerReleased;
                    ribbonGrid = null;
                }
                // Clearing SelectedTab runs OnSelectedTabPropertyChanged, which still raises
                // SelectedTabChanged with the old tab. Both groups views are already null at this
                // point, so that callback's UpdateItemsSource does nothing.
                if (SelectedTab != null)
                {
                    SelectedTab = null;
                }

                // Mirrors AddingcontextMenuToitems to remove the right-tap handlers. Removing a
                // handler that was never added has no effect.
                if (Tabs != null)
                {
                    foreach (var tabItem in this.Tabs)
                    {
                        foreach (RibbonGroup ribbonGroup in tabItem.Items)
                        {
                            ribbonGroup.RightTapped -= this.OnRibbonItemRightTapped;
                            foreach (FrameworkElement ribbonItem in ((RibbonGroup)ribbonGroup).Items)
                            {
                                if (ribbonItem is RibbonItemsHost host)
                                {
                                    foreach (UIElement item in host.Children)
                                        item.RightTapped -= this.OnRibbonItemRightTapped;

                                }
                                else
                                {
                                    if (!((ribbonItem is RibbonItemHost) || (ribbonItem is RibbonGallery)))
                                        ribbonItem.RightTapped -= this.OnRibbonItemRightTapped;
                                }
                            }
                        }

                    }
                    // The collection is emptied and then the property is set to null; after this,
                    // code that uses Tabs! would fail.
                    Tabs.Clear();
                    Tabs = null;
                }

                if (ContextualTabGroups != null)
                {
                    (ContextualTabGroups as ObservableCollection<RibbonContextualTabGroup>)!.CollectionChanged -= OnContextTabGroupsCollectionChanged;
                    ContextualTabGroups.Clear();
                    ContextualTabGroups = null;
                }

                if (Backstage != null)
                {
                    Backstage = null;
                }

                if (this.QuickAccessToolBar != null)
                {
                    // The toolbar is disposed before the reference is dropped.
                    this.QuickAccessToolBar.Dispose();
                    this.QuickAccessToolBar = null;
                }

                RightPane = null;
                // The theme handler and the Loaded handler are detached last.
                this.ActualThemeChanged -= OnActualThemeChanged;
                this.Loaded -= RibbonLoaded;
            }
        }
        #endregion
        // Measure override to update the QAT width
        protected override Size MeasureOverride(Size availableSize)
        {
            // Each measure pass updates the toolbar's width. Above the ribbon it gets the full
            // available width; below, it gets 32 less, for example 1000 becomes 968. At any other
            // position the previous RibbonWidth is kept, and the items are then split to fit that
            // width.
            if (this.QuickAccessToolBar != null)
            {
                if (this.QuickAccessToolBar.Position.Equals(QATPosition.AboveRibbon))
                {
                    this.QuickAccessToolBar.RibbonWidth = availableSize.Width;
                }
                else if (this.QuickAccessToolBar.Position.Equals(QATPosition.BelowRibbon))
                {
                    this.QuickAccessToolBar.RibbonWidth = availableSize.Width - 32;
                }
                this.QuickAccessToolBar.SplitqatItems(this.QuickAccessToolBar.RibbonWidth);

            }
            return base.MeasureOverride(availableSize);
        }
    }
}
