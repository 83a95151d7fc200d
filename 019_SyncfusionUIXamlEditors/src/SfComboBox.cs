using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Syncfusion.UI.Xaml.Automation.Peers;
using ComboBoxAutomationPeer = Syncfusion.UI.Xaml.Automation.Peers.ComboBoxAutomationPeer;
using Syncfusion.UI.Xaml.Core;
using Windows.UI;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>
    /// Marks Items as the XAML content property, so elements written directly inside the control's
    /// tag are added to Items and from there copied into the dropdown host.
    /// </summary>
    [ContentProperty(Name = "Items")]
    public class SfComboBox : DropDownListBase
    {
        #region TemplateParts

        /// <summary>
        /// Template part names looked up in OnApplyTemplate; if a template lacks one, the matching
        /// field stays null and the update methods that need it return early.
        /// </summary>
        private const string NonEditableContentPresenter = "NonEditableContentPresenter";
        private const string NonEditablePlaceholderTextBlock = "NonEditablePlaceholderTextBlock";
        private const string DropDownGlyphOverlay = "DropDownGlyphOverlay";
        /// <summary>
        /// Visual state names passed to VisualStateManager.GoToState; the overlay pointer-over and
        /// pressed states come in two versions, picked by whether keyboard focus is inside the
        /// control.
        /// </summary>
        private const string TextBoxOverlayPointerOverState = "TextBoxOverlayPointerOver";
        private const string TextBoxOverlayPressedState = "TextBoxOverlayPressed";
        private const string TextBoxFocusedOverlayPointerOverState = "TextBoxFocusedOverlayPointerOver";
        private const string TextBoxFocusedOverlayPressedState = "TextBoxFocusedOverlayPressed";
        private const string TextBoxUnfocusedState = "TextBoxUnfocused";
        private const string PressedState = "Pressed";
        private const string NonEditableSingleModeFocusedState = "NonEditableSingleModeFocused";
        private const string NonEditableMultipleModeFocusedState = "NonEditableMultipleModeFocused";
        private const string EditableFocusedState = "EditableFocused";
        private const string UnfocusedState = "Unfocused";

        #endregion

        #region Fields

        /// <summary>
        /// Shows the selection in non-editable and delimiter modes: the member text, the raw item
        /// under SelectionBoxItemTemplate, the delimiter TextBlock, or the placeholder when nothing
        /// is selected.
        /// </summary>
        private ContentPresenter contentPresenter;
        private TextBlock placeholderTextBlock;
        /// <summary>
        /// Built in code rather than taken from the template; UpdateContentPresenterContent places
        /// it in the content presenter when multiple selection uses the delimiter display.
        /// </summary>
        private TextBlock delimiterTextBlock;
        private Border dropDownOverlay;
        /// <summary>
        /// Groups type-ahead keystrokes: each key restarts a half-second interval, and when it
        /// elapses OnTimeTickCompleted clears enteredText so the next key begins a new search.
        /// </summary>
        private DispatcherTimer searchTimer = new DispatcherTimer();
        /// <summary>
        /// Turns a virtual key into a typed character for type-ahead in
        /// GetCharacterBasedOnKeyPress; set to null by Dispose, after which no character is
        /// produced.
        /// </summary>
        private DateTimeHandler keyHandler;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Index of the highlighted suggestion, counted in DropDownListHost.Items while the
        /// dropdown is open and in Items while it is closed (see GetCurrentHighlightedItem); -1
        /// means none, and OnPopupClosed resets it to -1.
        /// </summary>
        internal int HighlightedItemIndex { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Items is an ObservableCollection whose changes OnItemsCollectionChanged copies into
        /// DropDownListHost.Items; HookEvents and InitializeValues wait for Loaded because the
        /// template parts they use are not available yet.
        /// </summary>
        public SfComboBox()
        {
            this.DefaultStyleKey = typeof(SfComboBox);
            this.HighlightedItemIndex = -1;
            keyHandler = new DateTimeHandler();
            var items = new ObservableCollection<object>();
            items.CollectionChanged += OnItemsCollectionChanged;
            this.Items = items;
            this.Loaded += OnLoaded;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Changing this runs OnIsEditableChanged, which swaps between the edit text box and the
        /// content presenter and rewrites Text from the current selection.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Defaults to true; gates type-ahead in the key handlers and the suggestion and append
        /// logic in UpdateHighlightedItem.
        /// </summary>
        public bool IsTextSearchEnabled
        {
            get { return (bool)GetValue(IsTextSearchEnabledProperty); }
            set { SetValue(IsTextSearchEnabledProperty, value); }
        }

        /// <summary>
        /// When true in editable single or token mode, typed text narrows
        /// DropDownListHost.ItemsSource to the matching items and may switch to the no-results
        /// presenter.
        /// </summary>
        public bool IsFilteringEnabled
        {
            get { return (bool)GetValue(IsFilteringEnabledProperty); }
            set { SetValue(IsFilteringEnabledProperty, value); }
        }

        /// <summary>
        /// With Always, a match or selection inside the open dropdown commits SelectedItem at once;
        /// with the default Committed, the commit waits for Enter or a click.
        /// </summary>
        public ComboBoxSelectionChangeTrigger SelectionChangeTrigger
        {
            get { return (ComboBoxSelectionChangeTrigger)GetValue(SelectionChangeTriggerProperty); }
            set { SetValue(SelectionChangeTriggerProperty, value); }
        }

        /// <summary>
        /// Index into Items, -1 for no selection; in single mode OnSelectedIndexChanged turns it
        /// into SelectedItem, giving null when the index is out of range.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Only Contains is told apart from everything else; SearchMode and FilterSuggestion treat
        /// any other value as a prefix match.
        /// </summary>
        public ComboBoxTextSearchMode TextSearchMode
        {
            get { return (ComboBoxTextSearchMode)GetValue(TextSearchModeProperty); }
            set { SetValue(TextSearchModeProperty, value); }
        }

        /// <summary>
        /// When set, the content presenter shows the raw SelectedItem through this template instead
        /// of its member text, and in non-editable token mode it keeps the token container hidden.
        /// </summary>
        public DataTemplate SelectionBoxItemTemplate
        {
            get { return (DataTemplate)GetValue(SelectionBoxItemTemplateProperty); }
            set { SetValue(SelectionBoxItemTemplateProperty, value); }
        }

        /// <summary>
        /// Only read when SelectionMode is Multiple: Delimiter joins the selected items into one
        /// text, Token shows each selected item as a separate token.
        /// </summary>
        public ComboBoxMultiSelectionDisplayMode MultiSelectionDisplayMode
        {
            get { return (ComboBoxMultiSelectionDisplayMode)GetValue(MultiSelectionDisplayModeProperty); }
            set { SetValue(MultiSelectionDisplayModeProperty, value); }
        }

        public ComboBoxSelectionMode SelectionMode
        {
            get { return (ComboBoxSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Separator placed between selected items in the delimiter display and in
        /// GetValueBasedOnSelectedItem; defaults to a comma.
        /// </summary>
        public string DelimiterText
        {
            get { return (string)GetValue(DelimiterTextProperty); }
            set { SetValue(DelimiterTextProperty, value); }
        }

        /// <summary>
        /// Copied to DropDownListHost by InitializeValues and by
        /// OnIsMultiSelectCheckBoxEnabledChanged whenever it changes.
        /// </summary>
        public bool IsMultiSelectCheckBoxEnabled
        {
            get { return (bool)GetValue(IsMultiSelectCheckBoxEnabledProperty); }
            set
            {
                SetValue(IsMultiSelectCheckBoxEnabledProperty, value);
            }
        }

        /// <summary>
        /// Only set inside this class; ItemsSourceChanged refills it from the source, and Dispose
        /// sets it to null, so every reader checks for null first.
        /// </summary>
        public IList<object> Items { get; internal set; }

        /// <summary>
        /// Copied to DropDownListHost in InitializeValues and again on each change, together with
        /// ItemContainerStyleSelector.
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        public StyleSelector ItemContainerStyleSelector
        {
            get { return (StyleSelector)GetValue(ItemContainerStyleSelectorProperty); }
            set { SetValue(ItemContainerStyleSelectorProperty, value); }
        }
        /// <summary>
        /// When null, UpdateHighlightedItem builds a new ComboBoxFilterBehavior for every filtering
        /// pass.
        /// </summary>
        public IComboBoxFilterBehavior FilterBehavior
        {
            get { return (IComboBoxFilterBehavior)GetValue(FilterBehaviorProperty); }
            set { SetValue(FilterBehaviorProperty, value); }
        }
        /// <summary>
        /// When null, UpdateAppendText uses a new ComboBoxSearchBehavior; a custom behavior that
        /// derives from it is called through FindFullMatchIndex, any other kind through
        /// GetHighlightIndex.
        /// </summary>
        public IComboBoxSearchBehavior SearchBehavior
        {
            get { return (IComboBoxSearchBehavior)GetValue(SearchBehaviorProperty); }
            set { SetValue(SearchBehaviorProperty, value); }
        }
        /// <summary>
        /// When not None and the control is editable in single or token mode, UpdateAppendText asks
        /// ListView to highlight the matched characters in each realized item's TextBlock.
        /// </summary>
        public ComboBoxTextHighlightMode TextHighlightMode
        {
            get { return (ComboBoxTextHighlightMode)GetValue(TextHighlightModeProperty); }
            set { SetValue(TextHighlightModeProperty, value); }
        }  

        /// <summary>
        /// TextWithSelection appends the rest of the matched item into the text box through
        /// AppendSuggestedText; any other value shows the rest as ghost text in a suggestion
        /// TextBlock.
        /// </summary>
        public ComboBoxAutoAppendType AutoAppendType
        {
            get { return (ComboBoxAutoAppendType)GetValue(AutoAppendTypeProperty); }
            set { SetValue(AutoAppendTypeProperty, value); }
        }
        /// <summary>
        /// Read through CanAcceptNullValue; when true, clearing SelectedItem also resets
        /// SelectedIndex to -1 in UpdateSelectedIndex, otherwise the old index stays.
        /// </summary>
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }
        #endregion
        #region Events

        /// <summary>
        /// Occurs when input (text or selected item) is being submitted.
        /// </summary>
        public event EventHandler<ComboBoxInputSubmittedEventArgs> InputSubmitted;

        /// <summary>
        /// Occurs when selection has changed.
        /// </summary>
        public event EventHandler<ComboBoxSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs when selection is changing.
        /// </summary>
        public event EventHandler<ComboBoxSelectionChangingEventArgs> SelectionChanging;

        #endregion

        #region Protected Methods
        /// <summary>
        /// InvokeSelectionChangedEvent and RaiseIsDropDownOpenChangedEvent cast the element's peer
        /// to this type to raise their selection and expand-collapse events.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ComboBoxAutomationPeer(this);
        }
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Picks the focus visual from the current editable, selection and display modes
            // instead of one fixed focused state.
            UpdateFocusVisualState();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Leaves the Unfocused state on every focus loss, whatever the mode.
            VisualStateManager.GoToState(this, UnfocusedState, true);
        }

        protected override void OnApplyTemplate()
        {
            // Parts are resolved before base.OnApplyTemplate so that they exist when the base
            // class moves on to the template.
            contentPresenter = GetTemplateChild(NonEditableContentPresenter) as ContentPresenter;
            placeholderTextBlock = GetTemplateChild(NonEditablePlaceholderTextBlock) as TextBlock;
            dropDownOverlay = GetTemplateChild(DropDownGlyphOverlay) as Border;
            // Single line with ellipsis so that a long delimiter-joined selection stays inside the
            // selection box.
            delimiterTextBlock = new TextBlock() { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Stretch, TextTrimming = TextTrimming.CharacterEllipsis, MaxLines = 1 };
            // The TextBlock is created outside the template tree, so binding its FlowDirection to
            // the control keeps the joined text in the control's reading direction.
            Binding binding = new Binding();
            binding.Path = new PropertyPath("FlowDirection");
            binding.Source = this;
            delimiterTextBlock.SetBinding(TextBlock.FlowDirectionProperty, binding);
            base.OnApplyTemplate();
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            // In non-editable and delimiter modes the whole control acts like a button: it shows
            // Pressed and marks the press handled; editable modes leave the press to the text
            // entry.
            if (!IsEditable || (SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter))
            {
                VisualStateManager.GoToState(this, PressedState, true);
                e.Handled = true;
            }
            base.OnPointerPressed(e);
        }

        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            // Hover states change only while the dropdown is closed, and in editable modes with
            // keyboard focus inside, the focus visuals of the text entry are left in place.
            if (!IsDropDownOpen)
            {
                if (!IsKeyboardFocusWithInControl() || !IsEditable || (SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter))
                {
                    VisualStateManager.GoToState(this, PointerOverState, true);
                }
            }
        }

        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            if (!IsDropDownOpen)
            {
                if (!IsKeyboardFocusWithInControl() || !IsEditable || (SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter))
                {
                    VisualStateManager.GoToState(this, NormalState, true);
                }
            }
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            // A null argument is ignored so that the mode checks below can read the event safely.
            if (e == null)
            {
                return;
            }
            // Editable single mode is left out; its dropdown opens through the glyph overlay
            // instead.
            if (!this.IsEditable || (this.SelectionMode == ComboBoxSelectionMode.Multiple))
            {
                if (!this.IsDropDownOpen)
                {
                    // In editable multiple mode it opens only when the token container exists but
                    // is hidden, which happens in delimiter display; in editable token mode the
                    // container is visible and opening is left to the overlay.
                    if (!this.IsEditable || (TokenContainer != null && TokenContainer.Visibility != Visibility.Visible))
                    {
                        this.IsDropDownOpen = true;
                    }
                    // Focus goes to the token container in editable token mode, because typing
                    // happens in its editable token; everywhere else the control itself takes
                    // pointer focus.
                    if (this.IsEditable && this.SelectionMode == ComboBoxSelectionMode.Multiple && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
                    {
                        TokenContainerFocus(FocusState.Pointer);
                    }
                    else
                    {
                        this.Focus(FocusState.Pointer);
                    }
                    e.Handled = true;
                }
            }
            base.OnPointerReleased(e);
        }

        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            // The wheel moves the selection only in single mode, with keyboard focus inside and
            // the dropdown closed; a positive delta (wheel away from the user) moves to the
            // previous item.
            if (e == null || !IsKeyboardFocusWithInControl() || IsDropDownOpen || SelectionMode == ComboBoxSelectionMode.Multiple)
            {
                return;
            }
            HandleArrowKey(e.GetCurrentPoint(this).Properties.MouseWheelDelta > 0);
        }

        protected override void OnPreviewKeyDown(KeyRoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Cleared first so that the UpdateContentPresenterVisibility call at the end runs for
            // navigation keys; the text-input branch sets it to true again, which makes that final
            // call return early.
            IsFiltering = false;
            // F4 toggles the dropdown in every mode; Alt with Up or Down toggles only for
            // non-editable or multiple selection.
            if (e.Key == Windows.System.VirtualKey.F4 || ((!IsEditable || SelectionMode == ComboBoxSelectionMode.Multiple) &&
                e.KeyStatus.IsMenuKeyDown && (e.Key == Windows.System.VirtualKey.Down || e.Key == Windows.System.VirtualKey.Up)))
            {
                IsDropDownOpen = !this.IsDropDownOpen;
            }
            else if ((e.Key == Windows.System.VirtualKey.Up || e.Key == Windows.System.VirtualKey.Down))
            {
                // In editable single or token mode, the first Up or Down only opens the dropdown
                // and does not move the selection.
                if (this.IsEditable && ((this.SelectionMode == ComboBoxSelectionMode.Single) || (this.SelectionMode == ComboBoxSelectionMode.Multiple
                    && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)) && this.IsDropDownOpen == false)
                {
                    this.IsDropDownOpen = true;
                }
                else if (DropDownListHost != null && IsDropDownOpen && e.Key == Windows.System.VirtualKey.Down &&
                    ((!this.IsEditable) || (this.SelectionMode == ComboBoxSelectionMode.Multiple && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter)))
                {
                    SfComboBoxItem firstItem = DropDownListHost.ContainerFromIndex(0) as SfComboBoxItem;
                    if (firstItem != null)
                    {
                        if (SelectionMode == ComboBoxSelectionMode.Single)
                        {
                            firstItem.SetValue(ListViewItem.IsSelectedProperty, true);
                        }
                        firstItem.Focus(FocusState.Keyboard);
                    }
                }
                else
                {
                    this.HandleArrowKey(e.Key == Windows.System.VirtualKey.Up);
                }
                // Handled in every arrow branch so that the key is not processed again by later
                // handlers.
                e.Handled = true;
            }
            else if (IsDropDownOpen && IsEditable && (e.Key == Windows.System.VirtualKey.Home || e.Key == Windows.System.VirtualKey.End))
            {
                if (DropDownListHost?.Items != null && this.SelectionMode == ComboBoxSelectionMode.Single)
                {
                    HandleHomeEndKey(e, DropDownListHost.Items);
                }
                else if (this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
                {
                    HandleHomeKey(e);
                }
            }
            else if (e.Key == Windows.System.VirtualKey.Enter || (e.Key == Windows.System.VirtualKey.Tab && IsEditable && this.SelectionMode == ComboBoxSelectionMode.Single))
            {
                // In non-editable and delimiter modes Enter only toggles the dropdown; the commit
                // is still handed to HandleEnterKey below.
                if ((!IsEditable) || ((this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter) && (SelectionMode == ComboBoxSelectionMode.Multiple)))
                {
                    IsDropDownOpen = !IsDropDownOpen;
                }
                // In editable token mode with the list open, Enter toggles the highlighted
                // container's selection and keeps the list open; focus then goes back to the token
                // container so typing can continue.
                if (this.IsDropDownOpen && this.IsEditable && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token && this.SelectionMode == ComboBoxSelectionMode.Multiple)
                {
                    var lastSfComboBoxItem = this.GetCurrentHighlightedItem();
                    if (lastSfComboBoxItem != null)
                    {
                        lastSfComboBoxItem.IsSelected = !lastSfComboBoxItem.IsSelected;
                    }
                   TokenContainerFocus(FocusState.Keyboard);
                }
                else
                {
                    // The base HandleEnterKey commits typed text or the highlighted item; it is
                    // told whether text search is enabled.
                    this.HandleEnterKey(IsTextSearchEnabled);
                }
            }
            else if (e.Key == Windows.System.VirtualKey.Escape)
            {
                this.HandleEscapeKey();
            }
            else
            {
                // Type-ahead on key presses applies to non-editable mode and to open delimiter
                // mode; editable modes receive their characters through their text boxes instead.
                if (!IsEditable || (IsDropDownOpen && this.SelectionMode == ComboBoxSelectionMode.Multiple && (!IsEditable ||
                    this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter)))
                {
                    if (this.IsTextSearchEnabled)
                    {
                        // Returns null for keys that do not produce a character, so keys such as
                        // Shift start no search.
                        var inputText = GetCharacterBasedOnKeyPress(e);
                        if (DropDownListHost != null && !string.IsNullOrEmpty(inputText))
                        {
                            this.UpdateHighlightedItemBasedOnSearchText(inputText);
                            // Moving focus to the popup grid when the host has a selection makes
                            // the next keystrokes go to OnPopupGridPreviewKeyDown.
                            if (DropdownPopupGrid != null && IsDropDownOpen && DropDownListHost.SelectedItem != null)
                            {
                                DropdownPopupGrid.Focus(FocusState.Keyboard);
                            }
                        }
                    }
                }
                // Backspace shows the suggestion TextBlock again, since HandleArrowKey collapses
                // it after navigation has filled the text box.
                if(e.Key==Windows.System.VirtualKey.Back)
                {
                    if(singleSelectionSuggestionTextBlock!=null && this.SelectionMode==ComboBoxSelectionMode.Single)
                    {
                        singleSelectionSuggestionTextBlock.Visibility = Visibility.Visible;
                    }
                    else if (multiSelectionSuggestionTextBlock != null)
                    {
                        multiSelectionSuggestionTextBlock.Visibility = Visibility.Visible;
                    }
                }
                IsFiltering = true;
            }
            // Runs after every branch so that the choice between the list and the no-results
            // presenter fits the new state.
            this.UpdateContentPresenterVisibility();
        }

        #endregion

        #region OnDispose

        public override void Dispose()
        {
            // Base disposal runs first; event handlers and the Loaded hook are detached before the
            // collections are torn down.
            base.Dispose();
            this.UnhookEvents();
            this.Loaded -= OnLoaded;
            if (this.Items != null)
            {
                // Clear runs while OnItemsCollectionChanged is still subscribed, so the Reset also
                // empties DropDownListHost.Items before the handler is removed.
                if (this.Items.Any())
                {
                    this.Items.Clear();
                }
                if (this.Items is INotifyCollectionChanged inccItems)
                {
                    inccItems.CollectionChanged -= OnItemsCollectionChanged;
                }
                // Items is set to null on purpose; every later reader of Items checks for null.
                this.Items = null;
            }
            // The external ItemsSource is only unsubscribed from, never changed, because it
            // belongs to the caller.
            if (this.ItemsSource != null)
            {
                if(this.ItemsSource is INotifyCollectionChanged inccItemsSource)
                {
                    inccItemsSource.CollectionChanged -= OnItemsSourceCollectionChanged;
                }
            }
            // Event subscribers, behaviors, timer and template references are dropped so that they
            // are no longer held by this control.
            SelectionChanged = null;
            searchTimer = null;
            enteredText = null;
            keyHandler = null;
            FilterBehavior = null;
            SearchBehavior = null;
            InputSubmitted = null;
            placeholderTextBlock = null;
            delimiterTextBlock = null;
            dropDownOverlay = null;
            if (contentPresenter != null)
            {
                contentPresenter.Content = null;
                contentPresenter = null;
            }
        }

        #endregion

        #region Private Methods

        #region ComboBox Specific

        internal override void HookEvents()
        {
            // Called from OnLoaded, after the template parts exist; UnhookEvents removes the same
            // handlers.
            base.HookEvents();

            //This event is used to show/hide the dropdown list.
            if (dropDownOverlay != null)
            {
                // Pointer handlers on the dropdown glyph overlay toggle the dropdown and drive the
                // overlay's own visual states.
                dropDownOverlay.PointerEntered += OnDropDownOverlayPointerEntered;
                dropDownOverlay.PointerPressed += OnDropDownOverlayPointerPressed;
                dropDownOverlay.PointerReleased += OnDropDownOverlayPointerReleased;
                dropDownOverlay.PointerExited += OnDropDownOverlayPointerExited;
            }

            if (DropdownPopup != null)
            {
                this.DropdownPopup.Opened += OnPopupOpened;
                this.DropdownPopup.Closed += OnPopupClosed;
            }

            if (this.DropdownPopupGrid != null)
            {
                // PreviewKeyDown is attached normally, while KeyDown and PointerReleased use
                // handledEventsToo so that they still run after the list items have handled the
                // key or click.
                this.DropdownPopupGrid.PreviewKeyDown += OnPopupGridPreviewKeyDown;
                this.DropdownPopupGrid.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(this.OnPopupGridKeyDown), true);
                this.DropdownPopupGrid.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(this.OnPopupGridPointerReleased), true);
            }
            if(DropDownListHost!=null)
            {
                // Forwards selection changes made inside the list to the control through
                // OnDropDownHostSelectedItemsChanged.
                this.DropDownListHost.SelectionChanged += OnDropDownHostSelectedItemsChanged;
            }
        }

        internal override void InitializeValues()
        {
            // Brings part visibility, tab-stop behavior and displayed text into line with the
            // current property values before the host is configured.
            this.UpdateSelectionBoxUIElementVisibility();
            if (DropDownListHost != null)
            {
                this.DropDownListHost.IsMultiSelectCheckBoxEnabled = this.IsMultiSelectCheckBoxEnabled;
                // The control's two selection modes map directly to the list view's Single and
                // Multiple modes.
                this.DropDownListHost.SelectionMode = this.SelectionMode == ComboBoxSelectionMode.Single ? ListViewSelectionMode.Single : ListViewSelectionMode.Multiple;
                this.DropDownListHost.ItemContainerStyle = this.ItemContainerStyle;
                this.DropDownListHost.ItemContainerStyleSelector = this.ItemContainerStyleSelector;
                // The host is seeded from Items only when it is empty and Items is not, so items
                // are never added twice.
                if (Items != null && DropDownListHost.Items != null && !DropDownListHost.Items.Any() && Items.Any())
                {
                    foreach (var item in Items)
                    {
                        this.DropDownListHost.Items.Add(item);
                    }
                }
            }
            base.InitializeValues();
            // Selected items are copied after base.InitializeValues, and only into a host with no
            // selection, so an existing host selection is kept.
            if (DropDownListHost != null && this.SelectionMode == ComboBoxSelectionMode.Multiple && SelectedItems != null
                && SelectedItems.Any() && !this.DropDownListHost.SelectedItems.Any())
            {
                foreach (var item in SelectedItems)
                {
                    this.DropDownListHost.SelectedItems.Add(item);
                }
            }
        }

        internal override void UnhookEvents()
        {
            // Removes exactly what HookEvents added, overlay, popup, popup grid and host
            // selection, after the base class detaches its own handlers.
            base.UnhookEvents();

            if (dropDownOverlay != null)
            {
                dropDownOverlay.PointerEntered -= OnDropDownOverlayPointerEntered;
                dropDownOverlay.PointerPressed -= OnDropDownOverlayPointerPressed;
                dropDownOverlay.PointerReleased -= OnDropDownOverlayPointerReleased;
                dropDownOverlay.PointerExited -= OnDropDownOverlayPointerExited;
            }
            if (this.DropdownPopup != null)
            {
                this.DropdownPopup.Opened -= OnPopupOpened;
                this.DropdownPopup.Closed -= OnPopupClosed;
            }
            if (this.DropdownPopupGrid != null)
            {
                this.DropdownPopupGrid.PreviewKeyDown -= OnPopupGridPreviewKeyDown;
                this.DropdownPopupGrid.RemoveHandler(UIElement.KeyDownEvent, new KeyEventHandler(this.OnPopupGridKeyDown));
                this.DropdownPopupGrid.RemoveHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(this.OnPopupGridPointerReleased));
            }
            if(this.DropDownListHost!=null)
            {
                this.DropDownListHost.SelectionChanged -= OnDropDownHostSelectedItemsChanged;
            }
        }

        internal override void UpdateSelectedItemText()
        {
            // Non-editable and multiple modes display the selection in the content presenter;
            // editable single mode writes it into the edit text box through the base method.
            if (!IsEditable || SelectionMode == ComboBoxSelectionMode.Multiple)
            {
                this.UpdateContentPresenterContent();
            }
            else
            {
                UpdateEditTextFromSelectedItem();
            }
        }
        internal override void UpdateSelectedIndex(bool canUpdateDropDownIndex)
        {
            // True pushes SelectedIndex down to the host, but only a non-negative index; -1 leaves
            // the host's selection as it is.
            if (canUpdateDropDownIndex)
            {
                if (DropDownListHost != null && SelectedIndex >= 0)
                {
                    DropDownListHost.SelectedIndex = SelectedIndex;
                }
            }
            else
            {
                // False derives SelectedIndex from SelectedItem's position in Items: with Items
                // [A, B, C] and SelectedItem C the index becomes 2, and an item missing from Items
                // gives -1.
                if (SelectedItem != null)
                {
                    if (Items == null || !Items.Contains(SelectedItem))
                    {
                        this.SelectedIndex = -1;
                        return;
                    }
                    var index = Items.IndexOf(SelectedItem);
                    this.SelectedIndex = index;
                }
                else if(CanAcceptNullValue)
                {
                    SelectedIndex = -1;
                }
            }
        }
        /// <summary>
        /// To notify handler about opening dropdown
        /// </summary>
        internal override void OpenDropDown()
        {
            // Presenter visibility and the automation expand event come before the base opens the
            // popup, and focus visuals after, so the dropdown open state is already set when they
            // are chosen.
            this.UpdateContentPresenterVisibility();
            RaiseIsDropDownOpenChangedEvent();
            base.OpenDropDown();
            UpdateFocusVisualState();
            // Skipped while IsFiltering is true, which UpdateHighlightedItem sets before opening
            // the list for filtered results, so that this sync does not undo the filtered
            // selection.
            if (this.SelectionMode == ComboBoxSelectionMode.Single && this.IsEditable && !this.IsFiltering)
            {
                if (DropDownListHost != null && this.IsTextSearchEnabled)
                {
                    // With prefix search or a Committed trigger, the host selection follows the
                    // typed text through GetValidItem; with empty text it falls back to
                    // SelectedIndex when that index lies inside the host items.
                    if (TextSearchMode == ComboBoxTextSearchMode.StartsWith || SelectionChangeTrigger == ComboBoxSelectionChangeTrigger.Committed)
                    {
                        if (!string.IsNullOrEmpty(this.EditTextBox.Text))
                        {
                            DropDownListHost.SelectedItem = GetValidItem(EditTextBox.Text);
                        }
                        else if (SelectedIndex >= 0 && SelectedIndex < DropDownListHost.Items?.Count)
                        {
                            DropDownListHost.SelectedIndex = SelectedIndex;
                        }
                        return;
                    }
                }
                // Otherwise the host is brought in line with SelectedItem; an item whose
                // SelectedIndex is -1, meaning it is not in Items, clears the host selection.
                if (DropDownListHost != null && SelectedItem != null && DropDownListHost.SelectedItem != SelectedItem)
                {
                    DropDownListHost.SelectedItem = (SelectedIndex >= 0) ? SelectedItem : null;
                }
            }
            else if (this.DropDownListHost?.Items != null && this.Items != null && SelectionMode == ComboBoxSelectionMode.Multiple && Items.Any())
            {
                if (this.TokenEditTextBox != null && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token && this.IsEditable && this.IsTextSearchEnabled &&
                    !this.IsFilteringEnabled)
                {
                    var item = GetValidItem(TokenEditTextBox.Text);
                    if (item != null)
                    {
                        // The match is highlighted by index and with a border through
                        // UpdateHighlightItem, not selected, because selection in token mode adds
                        // a token.
                        this.HighlightedItemIndex = this.DropDownListHost.Items.IndexOf(item);
                    }
                    if (item != null && this.HighlightedItemIndex >= 0)
                    {
                        this.DropDownListHost.ScrollIntoView(item);
                        this.UpdateHighlightItem(true);
                    }
                    else
                    {
                        this.DropDownListHost.ScrollIntoView(Items.FirstOrDefault());
                    }
                }
                else
                {
                    this.DropDownListHost.ScrollIntoView(Items.FirstOrDefault());
                }
            }
        }
        /// <summary>
        /// To notify handler about closing dropdown
        /// </summary>
        internal override void CloseDropDown()
        {
            // Mirrors OpenDropDown: presenter visibility and the automation collapse event are
            // updated before the base closes the popup.
            this.UpdateContentPresenterVisibility();
            RaiseIsDropDownOpenChangedEvent();
            base.CloseDropDown();
        }

        internal override void InvokeSelectionChangedEvent(List<object> removedItems, List<object> addedItems)
        {
            // Returns early when neither list is given, or when an added list is given and both
            // lists are empty, so subscribers are not told about a change that did nothing.
            if ((addedItems == null && removedItems == null) ||
                ((addedItems != null) && (!addedItems.Any()) && (!removedItems.Any())))
            {
                return;
            }
            // Tokens are updated before subscribers are told, so handlers see the token container
            // already matching the new selection.
            UpdateTokenContainerSourceOnSelectedItemsChanged(removedItems, addedItems);
            if (SelectionChanged != null)
            {
                this.SelectionChanged(this, new ComboBoxSelectionChangedEventArgs() { RemovedItems = removedItems, AddedItems = addedItems });
            }
            // The automation selected-item event is raised only in single mode with the dropdown
            // closed and only when a listener exists.
            if (!IsDropDownOpen && SelectionMode == ComboBoxSelectionMode.Single && AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
            {
                var automation = FrameworkElementAutomationPeer.FromElement(this) as ComboBoxAutomationPeer;
                if (automation != null)
                {
                    automation.RaiseSelectedItemChangedEvent();
                }
            }
        }

        internal override void InvokeSelectionChangingEvent(ComboBoxSelectionChangingEventArgs args)
        {
            this.SelectionChanging?.Invoke(this, args);
        }

        /// <summary>
        /// Single mode with a selection returns that item's member text; anything else, including
        /// single mode with nothing selected, returns the selected items joined with DelimiterText.
        /// </summary>
        internal string GetValueBasedOnSelectedItem()
        {
            string content = null;
            if (this.SelectedItem != null && this.SelectionMode == ComboBoxSelectionMode.Single)
            {
                content = this.GetMemberValue(this.SelectedItem);
            }
            else
            {
                content = GetSelectedItemsText(this.DelimiterText);
            }
            return content;
        }

        internal override object[] InvokeInputSubmittedEvent()
        {
            // Without subscribers this returns null; otherwise it returns Handled and Item from
            // the event arguments, so the caller can tell whether a handler handled the input or
            // supplied an item.
            ComboBoxInputSubmittedEventArgs eventArgs = null;
            if (InputSubmitted != null)
            {
                // Arguments start with no item and not handled; a handler may set either.
                eventArgs = new ComboBoxInputSubmittedEventArgs()
                {
                    Text = this.Text,
                    Item = null,
                    Handled = false,
                };
                this.InputSubmitted(this, eventArgs);
            }
            if (eventArgs == null)
            {
                return null;
            }
            else
            {
                return new object[] { eventArgs.Handled, eventArgs.Item };
            }
        }

        #endregion

        #region Internal properties

        internal override string SearchMode
        {
            // Converts TextSearchMode into the base class's search-mode strings; only Contains
            // maps to Contains, and every other value maps to StartsWith.
            get
            {
                if (this.TextSearchMode == ComboBoxTextSearchMode.Contains)
                {
                    return Contains;
                }
                else
                {
                    return StartsWith;
                }
            }
        }

        internal override object DropDownHighlightItem
        {
            // A highlight is reported only with text search on and an index inside the host items;
            // otherwise null.
            get
            {
                if (IsTextSearchEnabled)
                {
                    if (DropDownListHost?.Items != null && HighlightedItemIndex >= 0 && HighlightedItemIndex < DropDownListHost.Items.Count)
                    {
                        return DropDownListHost.Items[HighlightedItemIndex];
                    }
                }
                return null;
            }
        }

        #endregion

        internal override TokenItem GetTokenItem(object item)
        {
            // The token shows the item's member text while DataContext keeps the original item, so
            // the token can be matched back to its item.
            return new ComboBoxTokenItem() { Content = GetMemberValue(item), DataContext = item };
        }
        #region DropDownListBase overrides       

        internal override bool IsEditableMode
        {
            // These overrides give the base class the settings of this control in its own terms,
            // so that shared code in the base can branch on editability, selection and display
            // mode.
            get { return IsEditable; }
        }
        internal override bool IsSingleSelectionMode
        {
            get { return this.SelectionMode == ComboBoxSelectionMode.Single; }
        }
        internal override bool IsTokenMode
        {
            get { return this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token; }
        }
        internal override bool IsTextWithSelectionAppendMode
        {
            get { return this.AutoAppendType == ComboBoxAutoAppendType.TextWithSelection; }
        }
        internal override bool CanAcceptNullValue
        {
            get { return AllowNull; }
        }
        internal override string GetMemberValue(object item)
        {
            // Null items give an empty string, so callers can compare and measure the result
            // without null checks.
            if (item == null)
            {
                return string.Empty;
            }
            // Container items declared in XAML, ListViewItem or other ContentControl, show their
            // Content's ToString; other items go to the base class and its member paths.
            ListViewItem cbi = item as ListViewItem;
            if (cbi != null)
            {
                if (cbi.Content == null)
                {
                    return string.Empty;
                }
                return cbi.Content.ToString();
            }
            ContentControl contentControlItem = item as ContentControl;
            if(contentControlItem != null)
            {
                if (contentControlItem.Content == null)
                {
                    return string.Empty;
                }
                return contentControlItem.Content.ToString();
            }
            return base.GetMemberValue(item);
        }

        internal override string GetStringFromMemberPath(object item, string path)
        {
            // Container items ignore the member path: their Content text is used with leading
            // whitespace removed, then passed through GetUndiacriticsString so that comparisons
            // match how search text is prepared.
            if (item == null)
            {
                return string.Empty;
            }
            if (item is ListViewItem || item is ContentControl)
            {
                var contentItem = item is ListViewItem 
                    ? ((ListViewItem)item).Content != null ? ((ListViewItem)item).Content.ToString() : string.Empty 
                    : ((ContentControl)item).Content != null ? ((ContentControl)item).Content.ToString() : string.Empty;
                if (contentItem == null)
                {
                    return string.Empty;
                }
                return this.GetUndiacriticsString(contentItem.TrimStart());
            }            
            return base.GetStringFromMemberPath(item, path);
        }

        internal IList<object> FilterSuggestion(string searchText)
        {
            // Empty search text returns the Items list itself rather than a copy; with Items null
            // the method goes on and returns an empty list.
            if (this.Items != null && string.IsNullOrEmpty(searchText))
            {
                return this.Items;
            }
            List<object> filteredItems = new List<object>();
            // TextMemberPath is preferred over DisplayMemberPath; while the dropdown is open in
            // non-editable or delimiter mode DisplayMemberPath is used, because those modes search
            // what the list shows.
            string searchPath = !string.IsNullOrEmpty(this.TextMemberPath) ? this.TextMemberPath : this.DisplayMemberPath;
            if (IsDropDownOpen)
            {
                if (!IsEditableMode || (!IsSingleSelectionMode && !IsTokenMode))
                {                    
                    searchPath = DisplayMemberPath;
                }
            }
            // The search text is prepared the same way as the item strings, so both sides are
            // compared in the same form.
            searchText = this.GetUndiacriticsString(searchText);
            if (this.Items != null)
            {
                // Null items are skipped, and matching ignores case under the current culture:
                // with Items Apple, Pineapple and Banana and text app, Contains returns Apple and
                // Pineapple, a prefix match returns only Apple.
                if (this.TextSearchMode == ComboBoxTextSearchMode.Contains)
                {
                    filteredItems.AddRange(
                        this.Items.Cast<object>().Where(item => item != null)
                        .Select(item => new { item, filterItem = this.GetStringFromMemberPath(item, searchPath) })
                        .Where(a => a.filterItem.Contains(searchText, StringComparison.CurrentCultureIgnoreCase))
                        .Select(a => a.item));
                }
                else
                {
                    filteredItems.AddRange(
                        this.Items.Cast<object>().Where(item => item != null)
                        .Select(item => new { item, filterItem = this.GetStringFromMemberPath(item, searchPath) })
                        .Where(a => a.filterItem.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase))
                        .Select(a => a.item));
                }
            }
            return filteredItems;
        }

        #endregion

        #region Events and Callbacks

        #region Property Changed Handlers
        private static void OnIsEditableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SfComboBox combo = sender as SfComboBox;
            if (combo != null)
            {
                // Switches the visible parts before Text is rewritten, so the right element shows
                // the new text.
                combo.UpdateSelectionBoxUIElementVisibility();
                if (combo.SelectionMode == ComboBoxSelectionMode.Single)
                {
                    // In single mode, a SelectedItem whose index is -1, meaning it is not in
                    // Items, is dropped; Text is then cleared when not editable, or set to the
                    // member text of the selection (empty for none).
                    if (combo.SelectedItem != null && combo.SelectedIndex == -1)
                    {
                        combo.SelectedItem = null;
                    }            
                    combo.Text = !combo.IsEditable ? string.Empty : combo.GetMemberValue(combo.SelectedItem);
                }
            }
        }

        private static void OnSelectionBoxItemTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as SfComboBox).UpdateSelectionBoxUIElementVisibility();
        }

        private static void OnSelectedIndexChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SfComboBox combo = sender as SfComboBox;
            // Skipped while IsSelectionUpdatedInternally is set, so that host-driven changes do
            // not loop back, and while DropDownListHost is null; an index outside Items gives
            // null, for example index 5 with three items.
            if (combo != null && combo.SelectionMode == ComboBoxSelectionMode.Single &&  combo.DropDownListHost!=null && !combo.IsSelectionUpdatedInternally)
            {
                combo.SelectedItem = (combo.SelectedIndex >= 0 && combo.Items != null && combo.SelectedIndex < combo.Items.Count) ? combo.Items[combo.SelectedIndex] : null;
            }
        }

        private static void OnDelimiterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as SfComboBox).UpdateDelimiterTextBlockText();
        }

        private static void OnSelectionModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SfComboBox combo = sender as SfComboBox;
            if (combo != null)
            {
                // Changing the mode first clears the selection and recomputes the index, then
                // switches the host's mode, so that no selection from the old mode is carried
                // over.
                if (combo.DropDownListHost != null)
                {
                    combo.SelectedItem = null;
                    combo.UpdateSelectedIndex(false);
                    combo.DropDownListHost.SelectionMode = combo.SelectionMode == ComboBoxSelectionMode.Single ? ListViewSelectionMode.Single : ListViewSelectionMode.Multiple;
                    // When switching to single mode with multiple selections left over, the base
                    // UpdateValueOnSelectedItemChanged is called with null to reset the value.
                    if (combo.SelectionMode == ComboBoxSelectionMode.Single && combo.SelectedItems != null &&
                        combo.SelectedItems.Any())
                    {
                        combo.UpdateValueOnSelectedItemChanged(null);
                    }
                }
                combo.UpdateSelectionBoxUIElementVisibility();
            }
        }

        private static void OnIsMultiSelectCheckBoxEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SfComboBox combo = sender as SfComboBox;
            if (combo != null && combo.DropDownListHost != null)
            {
                combo.DropDownListHost.IsMultiSelectCheckBoxEnabled = combo.IsMultiSelectCheckBoxEnabled;
            }
        }

        private static void OnMultiSelectionModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SfComboBox combo = (SfComboBox)obj;
            // Changing the display mode only matters in multiple mode; in delimiter display the
            // joined text is rebuilt at once.
            if (combo.SelectionMode == ComboBoxSelectionMode.Multiple)
            {
                combo.UpdateSelectionBoxUIElementVisibility();
                if (combo.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter)
                {
                    combo.UpdateContentPresenterContent();
                }
            }
        }

        private static void OnItemContainerStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SfComboBox combo = sender as SfComboBox;
            if (combo != null && combo.DropDownListHost != null)
            {
                // Both style properties share this callback and are always copied together, so a
                // change to either refreshes both on the host.
                combo.DropDownListHost.ItemContainerStyle = combo.ItemContainerStyle;
                combo.DropDownListHost.ItemContainerStyleSelector = combo.ItemContainerStyleSelector;
            }
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Before the host exists nothing is mirrored; InitializeValues later seeds the host
            // with the full Items list.
            if (DropDownListHost == null)
            {
                return;
            }
            // The collection's Add, Insert and Remove raise one item per event, so only the first
            // item of each change is mirrored.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (DropDownListHost.Items != null && e.NewItems != null && e.NewItems.Count > 0)
                {
                    // An index still inside the host list is inserted at the same place; a later
                    // index is appended. With three host items, index 1 inserts and index 3
                    // appends.
                    if (DropDownListHost.Items.Count > e.NewStartingIndex)
                    {
                        this.DropDownListHost.Items.Insert(e.NewStartingIndex, e.NewItems[0]);
                    }
                    else
                    {
                        this.DropDownListHost.Items.Add(e.NewItems[0]);
                    }
                }
            }
            else if (DropDownListHost.Items != null && e.Action == NotifyCollectionChangedAction.Remove)
            {
                // A known index removes that position; without one, the first old item is removed
                // by value.
                if (e.OldStartingIndex != -1)
                {
                    DropDownListHost.Items.RemoveAt(e.OldStartingIndex);
                }
                else if (e.OldItems != null && e.OldItems.Count > 0)
                {
                    DropDownListHost.Items.Remove(e.OldItems[0]);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset clears the host only when it holds items, so an already empty host is left
                // untouched.
                if (DropDownListHost.Items != null && DropDownListHost.Items.Any())
                {
                    DropDownListHost.Items.Clear();
                }
            }
        }
        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Copies source collection changes into Items, which OnItemsCollectionChanged copies
            // on to the host; changes go from the source to Items to the list in that order.
            if (this.Items != null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    if (e.NewItems != null && e.NewItems.Count > 0)
                    {
                        if (this.Items.Count > e.NewStartingIndex)
                        {
                            this.Items.Insert(e.NewStartingIndex, e.NewItems[0]);
                        }
                        else
                        {
                            // Appended null items are stored as empty strings; inserted items are
                            // stored as they are.
                            Items.Add(e.NewItems[0] != null? e.NewItems[0] : string.Empty);
                        }
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    if (e.OldStartingIndex != -1)
                    {
                        this.Items.RemoveAt(e.OldStartingIndex);
                    }
                    else if (e.OldItems != null && e.OldItems.Count > 0)
                    {
                        this.Items.Remove(e.OldItems[0]);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    this.Items.Clear();
                }
            }
        }

        internal override void ItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The old source is unsubscribed from before the new one is subscribed to, so a
            // replaced source no longer updates Items.
            base.ItemsSourceChanged(sender, args);
            if (args.OldValue != null)
            {
                if (args.OldValue is INotifyCollectionChanged inc)
                {
                    inc.CollectionChanged -= OnItemsSourceCollectionChanged;
                }
            }
            if(this.ItemsSource != null)
            {
                // A CollectionViewSource is read through its View; when that View is null, or the
                // source does not enumerate, Items is only cleared.
                var itemSource = this.ItemsSource is CollectionViewSource cvs ? cvs.View : this.ItemsSource;
                IEnumerable newItems = Enumerable.Empty<object>();
                if (itemSource != null)
                {
                    if (itemSource is INotifyCollectionChanged inc)
                    {
                        inc.CollectionChanged += OnItemsSourceCollectionChanged;
                    }
                    newItems = itemSource as IEnumerable;
                }
                if (this.Items != null)
                {
                    // Items is rebuilt rather than replaced, so the collection handler clears the
                    // host on Reset and adds each new item in turn.
                    Items.Clear();
                    if (newItems != null)
                    {
                        foreach (var item in newItems)
                        {
                            Items.Add(item);
                        }
                    }
                }
            }
        }
        #endregion
        #region UI Loaded Handler                 
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Validates the license for this control's XamlRoot before any events are hooked.
            Syncfusion.Core.WinUI.LicenseHelper.ValidateLicense(this.XamlRoot, true, Syncfusion.Licensing.Platform.WinUI);            
            // Hooks events before InitializeValues, so that handlers are in place when values are
            // pushed into the template parts.
            this.HookEvents();
            this.InitializeValues();
        }

        #endregion
        #region ContentPresenter & overlay

        private void UpdateContentPresenterContent()
        {
            // Needs the token container, placeholder and presenter; until the template supplies
            // all three, nothing is changed.
            if (this.TokenContainer == null || this.placeholderTextBlock == null || this.contentPresenter == null)
            {
                return;
            }
            var containsUserSelection = this.SelectedItem != null || (this.SelectedItems != null && this.SelectedItems.Any());
            UpdateNonEditablePresenterVisibility(containsUserSelection);
            this.UpdateTokenContainerVisibility(containsUserSelection);
            // Content and template are reset first, so a template from an earlier selection is not
            // applied to the new content.
            this.contentPresenter.Content = null;
            this.contentPresenter.ContentTemplate = null;
            if (containsUserSelection)
            {
                // Priority order: SelectionBoxItemTemplate with the raw SelectedItem, then
                // single-mode member text, then the delimiter TextBlock; with no selection the
                // placeholder is shown.
                if (SelectionBoxItemTemplate != null)
                {
                    contentPresenter.Content = SelectedItem;
                    contentPresenter.ContentTemplate = SelectionBoxItemTemplate;
                }
                else if (this.SelectedItem != null && this.SelectionMode == ComboBoxSelectionMode.Single)
                {
                    contentPresenter.Content = this.GetMemberValue(this.SelectedItem);
                }
                else if (this.SelectionMode == ComboBoxSelectionMode.Multiple && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter)
                {
                    this.contentPresenter.Content = this.delimiterTextBlock;
                    this.UpdateDelimiterTextBlockText();
                }
            }
            else
            {
                this.contentPresenter.Content = this.placeholderTextBlock;
            }
            // The edit text box is emptied here, since these modes show the selection in the
            // presenter rather than the text box.
            if (this.EditTextBox != null)
            {
                this.EditTextBox.Text = string.Empty;
            }
        }

        private void UpdateContentPresenterVisibility()
        {
            // Returns early during filtering, because UpdateHighlightedItem sets both presenters
            // itself at that time.
            if (this.dropDownPresenter == null || this.noResultPresenter == null || IsFiltering)
            {
                return;
            }
            // The no-results presenter can appear only with filtering on, in editable single or
            // token mode, and with NoResultsFoundContent or NoResultsFoundTemplate set; all other
            // cases show the list.
            if (IsFilteringEnabled && IsEditableMode && (IsSingleSelectionMode || IsTokenMode) && (NoResultsFoundContent != null || NoResultsFoundTemplate != null))
            {
                var searchText = string.Empty;
                if (IsSingleSelectionMode && this.EditTextBox != null)
                {
                    searchText = this.EditTextBox.Text;
                }
                else if (IsTokenMode && this.TokenEditTextBox != null)
                {
                    searchText = this.TokenEditTextBox.Text;
                }
                // Empty text or text that GetValidItem resolves keeps the list; text such as zz
                // with no matching item switches to the no-results presenter.
                if (GetValidItem(searchText) != null || string.IsNullOrEmpty(searchText))
                {
                    this.dropDownPresenter.Visibility = Visibility.Visible;
                    this.noResultPresenter.Visibility = Visibility.Collapsed;
                    return;
                }
                this.dropDownPresenter.Visibility = Visibility.Collapsed;
                this.noResultPresenter.Visibility = Visibility.Visible;
                return;
            }
            this.dropDownPresenter.Visibility = Visibility.Visible;
            this.noResultPresenter.Visibility = Visibility.Collapsed;
        }

        private void UpdateDelimiterTextBlockText()
        {
            // Writes the selected items joined by the current DelimiterText, for example A,B for
            // two items with the default comma.
            if (this.delimiterTextBlock != null)
            {
                this.delimiterTextBlock.Text = this.GetSelectedItemsText(DelimiterText);
            }
        }
        #endregion
        private void HandleHomeKey(KeyRoutedEventArgs e)
        {
            // Used in token mode: the border highlight moves to the first item for Home or the
            // last for End, with the old highlight cleared first.
            if (DropDownListHost != null && DropDownListHost.Items != null && DropDownListHost.Items.Any())
            {
                this.UpdateHighlightItem(false);
                HighlightedItemIndex = e.Key == Windows.System.VirtualKey.Home ? 0 : DropDownListHost.Items.Count - 1;
                this.UpdateHighlightItem(true);
                DropDownListHost.ScrollIntoView(DropDownListHost.Items[this.HighlightedItemIndex]);
                // The highlighted item's text goes into the token edit box fully selected, so the
                // next keystroke replaces it.
                if (this.TokenEditTextBox != null)
                {
                    this.TokenEditTextBox.Text = this.GetMemberValue(DropDownListHost.Items[HighlightedItemIndex]);
                    this.TokenEditTextBox.SelectAll();
                }
                e.Handled = true;
            }
        }

        private void HandleArrowKey(bool isUp)
        {
            // Moves through the host items while open and through Items while closed, matching how
            // HighlightedItemIndex is counted.
            var suggestionList = IsDropDownOpen && DropDownListHost != null ? DropDownListHost.Items : this.Items;
            if ((this.SelectionMode == ComboBoxSelectionMode.Multiple && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter) ||
                suggestionList == null || !suggestionList.Any())
            {
                return;
            }
            // Except in token mode, which keeps its own border highlight, movement starts from the
            // host's selected index.
            if (DropDownListHost != null && !(this.SelectionMode == ComboBoxSelectionMode.Multiple && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
                )
            {
                this.HighlightedItemIndex = this.DropDownListHost.SelectedIndex;
            }
            // With the dropdown closed in single mode, the committed SelectedIndex overrides the
            // host's index as the starting point.
            if (this.SelectionMode == ComboBoxSelectionMode.Single && !IsDropDownOpen &&
                this.HighlightedItemIndex != this.SelectedIndex)
            {
                this.HighlightedItemIndex = this.SelectedIndex;
            }
            // Movement stops at both ends without wrapping: from index 0 Up returns, from the last
            // of three items Down returns, and from -1 Down goes to 0.
            if (isUp)
            {
                if (this.HighlightedItemIndex - 1 > -1)
                {
                    // In open token mode the old border highlight is removed before the index
                    // changes, because UpdateHighlightItem works on the current index.
                    if (IsDropDownOpen && this.SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
                    {
                        this.UpdateHighlightItem(false);
                    }
                    this.HighlightedItemIndex -= 1;
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (this.HighlightedItemIndex + 1 < suggestionList.Count)
                {
                    if (IsDropDownOpen && this.SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
                    {
                        this.UpdateHighlightItem(false);
                    }
                    this.HighlightedItemIndex += 1;
                }
                else
                {
                    return;
                }
            }
            if (this.HighlightedItemIndex >= 0)
            {

                // Closed single mode commits at once by setting SelectedIndex, which
                // OnSelectedIndexChanged turns into SelectedItem.
                if (!IsDropDownOpen && this.SelectionMode != ComboBoxSelectionMode.Multiple)
                {
                    this.SelectedIndex = this.HighlightedItemIndex;
                }
                else if (this.SelectionMode == ComboBoxSelectionMode.Multiple)
                {
                    // Multiple mode only highlights: the item is scrolled into view with a border,
                    // and its text goes into the token edit box, caret at the end or all selected
                    // for TextWithSelection.
                    var suggestionItem = suggestionList[this.HighlightedItemIndex];
                    if (DropDownListHost != null && IsDropDownOpen)
                    {
                        DropDownListHost.ScrollIntoView(suggestionItem);
                        this.UpdateHighlightItem(true);
                    }
                    if (suggestionItem != null && this.TokenEditTextBox != null && multiSelectionSuggestionTextBlock != null)
                    {
                        TokenEditTextBox.Text = this.GetMemberValue(suggestionItem);
                        this.TokenEditTextBox.SelectionStart = this.GetMemberValue(suggestionItem).Length;
                        if (this.AutoAppendType == ComboBoxAutoAppendType.TextWithSelection)
                        {
                            this.TokenEditTextBox.SelectAll();
                        }
                        // The ghost suggestion is hidden because the text box now holds the full
                        // item text.
                        this.multiSelectionSuggestionTextBlock.Visibility = Visibility.Collapsed;
                    }
                }
                else if (this.EditTextBox != null && singleSelectionSuggestionTextBlock != null && DropDownListHost != null)
                {
                    // Open single mode selects the item in the host and writes its text into the
                    // edit box, caret at the end or all selected for TextWithSelection.
                    DropDownListHost.SelectedIndex = this.HighlightedItemIndex;
                    this.EditTextBox.Text = DropDownListHost.SelectedItem != null ? this.GetMemberValue(DropDownListHost.SelectedItem) : string.Empty;
                    if (DropDownListHost.SelectedItem != null)
                    {
                        this.EditTextBox.SelectionStart = this.GetMemberValue(DropDownListHost.SelectedItem).Length;
                    }
                    if (this.AutoAppendType == ComboBoxAutoAppendType.TextWithSelection)
                    {
                        this.EditTextBox.SelectAll();
                    }
                    this.singleSelectionSuggestionTextBlock.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OnPopupOpened(object sender, object e)
        {
            // Focus cannot be set to Unfocused, so Programmatic is used when the control has no
            // focus; otherwise the current focus kind is kept.
            var focus = this.FocusState == FocusState.Unfocused ? FocusState.Programmatic : this.FocusState;
            if (this.DropDownListHost != null)
            {
                if (this.SelectionMode == ComboBoxSelectionMode.Single)
                {
                    // Editable single mode keeps focus in the edit box; it scrolls to the
                    // selection only when neither search nor filtering decides the list position.
                    if (IsEditable && this.EditTextBox != null)
                    {
                        this.EditTextBox.Focus(focus);
                        if (!IsTextSearchEnabled && !this.IsFilteringEnabled && SelectedItem != null)
                        {
                            this.DropDownListHost.ScrollIntoView(this.SelectedItem);
                        }
                    }
                    else if (SelectedItem != null)
                    {
                        // Non-editable single mode focuses the selected container, or the item
                        // itself when it is already an SfComboBoxItem, so that keyboard navigation
                        // starts at the selection.
                        this.DropDownListHost.ScrollIntoView(this.SelectedItem);
                        SfComboBoxItem presenterContainer = SelectedItem as SfComboBoxItem;
                        if (presenterContainer == null)
                        {
                            presenterContainer = this.DropDownListHost.ContainerFromItem(SelectedItem) as SfComboBoxItem;
                        }
                        if (presenterContainer != null)
                        {
                            presenterContainer.Focus(this.FocusState == FocusState.Unfocused ? FocusState.Programmatic : this.FocusState);
                        }
                    }
                }
                else if (this.DropDownListHost?.Items != null && this.IsEditable && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
                {
                    // Editable token mode scrolls to the highlighted item when its index is valid,
                    // then returns focus to the token container so typing can continue.
                    if (this.DropDownListHost.Items.Any() && HighlightedItemIndex >= 0 && HighlightedItemIndex < (DropDownListHost.Items.Count))
                    {
                        this.DropDownListHost.ScrollIntoView(DropDownListHost.Items[HighlightedItemIndex]);
                    }
                    this.TokenContainerFocus(focus);
                }
            }
        }

        private void OnPopupClosed(object sender, object e)
        {
            // The border highlight is cleared while HighlightedItemIndex still points at it, and
            // only then is the index reset.
            this.UpdateHighlightItem(false);
            HighlightedItemIndex = -1;
            // Set while the host's ItemsSource and selection are restored below, so
            // OnDropDownHostSelectedItemsChanged ignores those programmatic changes.
            this.IsDropDownSelectionUpdatedInternally = true;
            if (!this.IsKeyboardFocusWithInControl())
            {
                VisualStateManager.GoToState(this, NormalState, true);
            }
            else
            {
                UpdateFocusVisualState();
            }
            if (DropDownListHost != null && (this.SelectionMode == ComboBoxSelectionMode.Single ||
                (this.IsEditable && this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)))
            {
                // Filtering may have replaced the host's ItemsSource with a filtered list; the
                // full source is put back and SelectedItems reapplied, since changing the source
                // drops the host's selection.
                if (DropDownListHost.ItemsSource != this.ItemsSource)
                {
                    DropDownListHost.ItemsSource = this.ItemsSource;
                    if (this.SelectedItems != null && this.SelectedItems.Any())
                    {
                        this.DropDownListHost.SelectedItems.Clear();

                        foreach (var item in this.SelectedItems)
                        {
                            this.DropDownListHost.SelectedItems.Add(item);
                        }
                    }
                }
                if (this.SelectedItem != null && this.SelectionMode == ComboBoxSelectionMode.Single && this.DropDownListHost.SelectedItem != this.SelectedItem)
                {
                    DropDownListHost.SelectedItem = this.SelectedItem;
                }
            }
            // Leftover ghost suggestion text is cleared so that it does not show when the control
            // is closed.
            if (this.IsSingleSelectionMode && this.singleSelectionSuggestionTextBlock != null)
            {
                this.singleSelectionSuggestionTextBlock.Text = string.Empty;
            }            
            else if (this.multiSelectionSuggestionTextBlock != null && !this.IsSingleSelectionMode && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)
            {
                this.multiSelectionSuggestionTextBlock.Text = string.Empty;
            }
            this.IsDropDownSelectionUpdatedInternally = false;
        }

        private void OnPopupGridPreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Alt or F4 toggling here also returns focus to the control, since focus may be inside
            // the popup.
            if (e.Key == Windows.System.VirtualKey.F4 || ((!IsEditable || SelectionMode == ComboBoxSelectionMode.Multiple) &&
               e.KeyStatus.IsMenuKeyDown && (e.Key == Windows.System.VirtualKey.Down || e.Key == Windows.System.VirtualKey.Up)))
            {
                IsDropDownOpen = !this.IsDropDownOpen;
                Focus(FocusState.Keyboard);
                e.Handled = true;
            }
            else if (e.Key == Windows.System.VirtualKey.Tab && IsDropDownOpen)
            {
                Focus(FocusState.Keyboard);
                this.IsDropDownOpen = false;
            }
            else if (!IsEditable || this.SelectionMode == ComboBoxSelectionMode.Multiple)
            {
                if (this.IsTextSearchEnabled)
                {
                    var inputText = GetCharacterBasedOnKeyPress(e);
                    if (!string.IsNullOrEmpty(inputText))
                    {
                        this.UpdateHighlightedItemBasedOnSearchText(inputText);
                    }
                }
            }
        }

        private void OnPopupGridKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // Escape closes in every mode; Enter closes only in single mode, and only when focus
            // is on a combo item, whose host selection it then commits.
            if (e.Key == Windows.System.VirtualKey.Escape || (e.Key == Windows.System.VirtualKey.Enter && this.SelectionMode == ComboBoxSelectionMode.Single))
            {
                if (e.Key == Windows.System.VirtualKey.Enter)
                {
                    var focusItem = FocusManager.GetFocusedElement(this.XamlRoot) as SfComboBoxItem;
                    if (focusItem == null)
                    {
                        return;
                    }
                    if (DropDownListHost != null)
                    {
                        this.SelectedItem = DropDownListHost.SelectedItem;
                    }
                }
                // Focus returns to the control before closing, so it does not stay in the popup
                // that is closing.
                Focus(FocusState.Keyboard);
                IsDropDownOpen = false;
            }
        }

        private void OnPopupGridPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Handles clicks only in single mode or editable token mode; the other modes leave
            // item clicks to the list itself.
            if (e == null || (!this.IsSingleSelectionMode && (!this.IsTokenMode || !this.IsEditableMode)))
            {
                return;
            }
            if (e.OriginalSource != null && e.OriginalSource is DependencyObject)
            {
                // Walks up from the clicked element to its SfComboBoxItem, and acts only when that
                // item has focus, so clicks on a scrollbar or empty area are ignored.
                var clickedElement = Syncfusion.UI.Xaml.Core.VisualTree.FindAscendant(e.OriginalSource as DependencyObject, typeof(SfComboBoxItem)) as SfComboBoxItem;
                if (clickedElement != null && clickedElement.FocusState != FocusState.Unfocused)
                {
                    this.UpdateSelectionOnItemPointerClick(clickedElement);
                }
            }
        }

        private void OnDropDownHostSelectedItemsChanged(object sender, SelectionChangedEventArgs e)
        {
            // Host changes caused by this control's own updates, such as filtering or restoring
            // after close, are ignored.
            if(this.IsDropDownSelectionUpdatedInternally)
            {
                return;
            }
            // Set so that OnSelectedIndexChanged does not write SelectedItem back while the host's
            // change is being applied.
            this.IsSelectionUpdatedInternally = true;
            if (SelectionMode == ComboBoxSelectionMode.Multiple)
            {
                // Multiple mode applies the host's added and removed items to SelectedItems and
                // refreshes the delimiter or placeholder display.
                this.UpdateSelectedItems(e.AddedItems, e.RemovedItems);
                this.UpdateContentPresenterContent();
            }
            else
            {
                // Multiple selections left over in single mode block host-driven changes; the flag
                // is cleared before the early return.
                if (this.SelectedItems != null && this.SelectedItems.Any())
                {
                    this.IsSelectionUpdatedInternally = false;
                    return;
                }
                if (DropDownListHost != null)
                {
                    // When closed and filled through Items rather than ItemsSource, the host's
                    // selection is adopted; when open, only with the Always trigger, otherwise the
                    // commit waits for Enter or a click.
                    if (!IsDropDownOpen && ItemsSource == null && DropDownListHost.SelectedItem != SelectedItem)
                    {
                        this.SelectedItem = DropDownListHost.SelectedItem;
                    }
                    else if (IsDropDownOpen && DropDownListHost.SelectedItem != null && SelectionChangeTrigger == ComboBoxSelectionChangeTrigger.Always)
                    {
                        this.SelectedItem = DropDownListHost.SelectedItem;
                    }
                }
            }
            this.IsSelectionUpdatedInternally = false;
        }

        internal override void UpdateHighlightedItem(string searchText, string previousSearchText)
        {
            // Runs when text search is on, or when filtering is on in editable single mode; token
            // filtering therefore needs text search as well.
            if (!this.IsTextSearchEnabled && !(this.IsFilteringEnabled && this.IsEditable && (this.SelectionMode != ComboBoxSelectionMode.Multiple)))
            {
                return;
            }
            List<object> filteredList = null;
            // Filtering is skipped for a grouped collection view with group styles.
            var isGroupingEnabled = ((this.ItemsSource as ICollectionView)?.CollectionGroups != null && GroupStyle != null && GroupStyle.Any()) ? true : false;
            if ((this.SelectionMode == ComboBoxSelectionMode.Single || this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token) 
                && this.IsFilteringEnabled && this.IsEditable && !isGroupingEnabled)
            {
                var matchingIndices = new List<int>();
                filteredList = new List<object>();
                var info = new ComboBoxFilterInfo() { Text = searchText };

                if (this.FilterBehavior == null)
                {
                    // The behavior returns indexes into Items; with four items and indexes [2, 0,
                    // 9], the filtered list is the items at 2 and 0 in that order, and 9 is
                    // dropped.
                    matchingIndices = new ComboBoxFilterBehavior().GetMatchingIndexes(this, info);
                }
                else
                {
                    matchingIndices = FilterBehavior.GetMatchingIndexes(this, info);
                }
                if (Items != null)
                {
                    filteredList.AddRange(matchingIndices.Where(index => index >= 0 && index < Items.Count).Select(index => Items[index]));
                }
                // IsFiltering stays true while the dropdown opens or closes below, so OpenDropDown
                // and UpdateContentPresenterVisibility leave the filtered state alone.
                this.IsFiltering = true;
                if (this.dropDownPresenter != null && this.noResultPresenter != null)
                {
                    // Matches with text open the list; no matches with no-results content opens
                    // the no-results view; otherwise the dropdown closes, with the list visible
                    // only for empty text.
                    if (filteredList.Any() && !string.IsNullOrEmpty(searchText))
                    {
                        this.dropDownPresenter.Visibility = Visibility.Visible;
                        this.noResultPresenter.Visibility = Visibility.Collapsed;
                        this.IsDropDownOpen = true;
                    }
                    else if (!filteredList.Any() && !string.IsNullOrEmpty(searchText) && (NoResultsFoundContent != null || NoResultsFoundTemplate != null))
                    {
                        this.dropDownPresenter.Visibility = Visibility.Collapsed;
                        this.noResultPresenter.Visibility = Visibility.Visible;
                        this.IsDropDownOpen = true;
                    }
                    else
                    {
                        this.dropDownPresenter.Visibility = string.IsNullOrEmpty(searchText) ? Visibility.Visible : Visibility.Collapsed;
                        this.noResultPresenter.Visibility = string.IsNullOrEmpty(searchText) ? Visibility.Collapsed : Visibility.Visible;
                        this.IsDropDownOpen = false;
                    }
                }
                // The host's ItemsSource becomes the filtered list, or the original ItemsSource
                // when nothing matched; the flag stops those changes from reaching the control's
                // selection.
                this.IsDropDownSelectionUpdatedInternally = true;
                if (DropDownListHost != null)
                {
                    DropDownListHost.ItemsSource = filteredList.Any() ? filteredList : this.ItemsSource;
                }
                // Selected items still in the filtered list are re-selected in the host, so their
                // checked state survives filtering.
                if (SelectedItems != null)
                {
                    foreach (var item in this.SelectedItems)
                    {
                        if (DropDownListHost != null && filteredList.Contains(item))
                        {
                            this.DropDownListHost.SelectedItems.Add(item);
                        }
                    }
                }
                this.IsDropDownSelectionUpdatedInternally = false;
                this.IsFiltering = false;
            }
            // Appending and highlighting need text search, even when filtering alone brought
            // control here.
            if (!this.IsTextSearchEnabled)
            {
                return;
            }
            this.UpdateAppendText(searchText, previousSearchText, filteredList);
        }

        private void UpdateAppendText(string searchText, string previousSearchText, IList<object> list)
        {
            // A filtered list that is empty clears the ghost suggestion and returns; a null list
            // means no filtering took place and the search goes on.
            if (list != null && !list.Any())
            {
                var suggestionTextblock = this.IsSingleSelectionMode ? singleSelectionSuggestionTextBlock : multiSelectionSuggestionTextBlock;
                if (suggestionTextblock != null)
                {
                    suggestionTextblock.Text = string.Empty;
                }
                return;
            }
            int searchIndex = 0;
            if (this.DropDownListHost != null)
            {
                // The search runs over the host's current items, which may already be the filtered
                // list; a custom non-default behavior gets them as a read-only wrapper.
                if (this.SearchBehavior == null)
                {
                    searchIndex = new ComboBoxSearchBehavior().FindFullMatchIndex(this, DropDownListHost.Items, searchText, previousSearchText);
                }
                else
                {
                    if (this.SearchBehavior is ComboBoxSearchBehavior)
                    {
                        searchIndex = (this.SearchBehavior as ComboBoxSearchBehavior).FindFullMatchIndex(this, DropDownListHost.Items, searchText, previousSearchText);
                    }
                    else if (this.SearchBehavior != null && DropDownListHost.Items != null)
                    {
                        var info = new ComboBoxSearchInfo()
                        {
                            FilteredItems = new ReadOnlyCollection<object>(DropDownListHost.Items),
                            Text = searchText
                        };
                        searchIndex = SearchBehavior.GetHighlightIndex(this, info);
                    }
                }
            }
            object suggestedItem = null;
            if (this.AutoAppendType == ComboBoxAutoAppendType.TextWithSelection)
            {
                // With TextWithSelection, empty text, or Backspace or Delete held while the text
                // matches no item, drops the match in editable single or token mode, so deleting
                // does not re-append the text just removed.
                if (string.IsNullOrEmpty(searchText) || ((DateTimeHandler.GetVirtualKeyStates(Windows.System.VirtualKey.Back).HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down) ||
                    DateTimeHandler.GetVirtualKeyStates(Windows.System.VirtualKey.Delete).HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down)) && GetValidItem(searchText) == null))
                {
                    if (this.IsEditable && ((this.SelectionMode == ComboBoxSelectionMode.Single) || (this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)))
                    {
                        searchIndex = -1;
                    }
                }
                suggestedItem = null;
                if (DropDownListHost?.Items != null && searchIndex >= 0 && searchIndex < DropDownListHost.Items.Count)
                {
                    suggestedItem = DropDownListHost.Items[searchIndex];                       
                    // Text is appended into the box only for prefix search in editable single or
                    // token mode, since only a prefix can be extended.
                    if (IsEditable && ((this.SelectionMode == ComboBoxSelectionMode.Single) || (this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token))
                        && this.TextSearchMode == ComboBoxTextSearchMode.StartsWith)
                    {
                        this.AppendSuggestedText(suggestedItem, searchText);
                    }
                }
            }
            else if (DropDownListHost?.Items != null && searchIndex >= 0 && searchIndex < DropDownListHost.Items.Count)
            {
                var suggestionItem = DropDownListHost.Items[searchIndex];
                // Without TextWithSelection the rest of the match is shown in a suggestion
                // TextBlock behind the text box instead of being typed into it.
                var searchPath = !string.IsNullOrEmpty(TextMemberPath) ? TextMemberPath : DisplayMemberPath;
                var selectedItem = suggestionItem != null ? GetStringFromMemberPath(suggestionItem, searchPath) : string.Empty;
                suggestedItem = DropDownListHost.Items[searchIndex];
                var suggestionTextblock = this.IsSingleSelectionMode ? singleSelectionSuggestionTextBlock : multiSelectionSuggestionTextBlock;
                if (suggestionTextblock != null && IsEditable && ((this.SelectionMode == ComboBoxSelectionMode.Single) || (this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)) &&
                this.TextSearchMode == ComboBoxTextSearchMode.StartsWith)
                {
                    // When the match does not start with the typed text, the item is selected and
                    // scrolled into view but no ghost text is shown.
                    if (searchText != null && !selectedItem.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        this.DropDownListHost.SelectedItem = suggestedItem;
                        this.DropDownListHost.ScrollIntoView(suggestedItem);
                        suggestionTextblock.Text = string.Empty;
                        return;
                    }
                    else
                    {
                        suggestionTextblock.Text = this.GetMemberValue(selectedItem);
                        var digit = suggestionTextblock.Text;
                        // Right-to-left layout hides the ghost text, because its prefix-aligned
                        // overlay would not line up.
                        if (this.FlowDirection == FlowDirection.RightToLeft)
                        {
                            suggestionTextblock.Visibility = Visibility.Collapsed;
                        }
                        if (this.enteredText == string.Empty)
                        {
                            suggestionTextblock.Text = string.Empty;
                            return;
                        }
                        else if (!string.IsNullOrEmpty(digit) && this.enteredText != null)
                        {
                            // The item text has its first enteredText.Length characters replaced
                            // by the typed ones: item Apple with enteredText ap gives apple, so
                            // the typed casing is kept.
                            digit = digit.Remove(0, this.enteredText.Length).Insert(0, this.enteredText);
                            // While deleting, the text after the typed prefix is rebuilt from the
                            // item's own text, and the ghost is hidden once the typed text is as
                            // long as the item.
                            if (DateTimeHandler.GetVirtualKeyStates(Windows.System.VirtualKey.Back).HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down) ||
                            DateTimeHandler.GetVirtualKeyStates(Windows.System.VirtualKey.Delete).HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down))
                            {
                                if (searchText != null && selectedItem.Contains(searchText, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    if (this.enteredText.Length < selectedItem.Length)
                                    {
                                        digit = digit.Replace(digit.Substring(this.enteredText.Length), selectedItem.Remove(0, this.enteredText.Length));
                                    }
                                    else if (this.enteredText.Length == selectedItem.Length)
                                    {
                                        suggestionTextblock.Visibility = Visibility.Collapsed;
                                    }
                                }
                            }
                            // Split into two runs: the typed prefix drawn with a zero-alpha brush,
                            // so it takes up space without showing, and the visible remainder
                            // after it, which appears right after the typed text.
                            if (this.enteredText.Equals(digit.Substring(0, this.enteredText.Length), StringComparison.CurrentCultureIgnoreCase))
                            {
                                suggestionTextblock.Inlines.Clear();
                                suggestionTextblock.Inlines.Add(new Run()
                                {
                                    Text = digit.Substring(0, this.enteredText.Length),
                                    Foreground = new SolidColorBrush(Color.FromArgb(0, 255, 0, 0))
                                });
                                suggestionTextblock.Inlines.Add(new Run() { Text = digit.Substring(this.enteredText.Length) });
                            }
                        }
                    }
                }
            }
            else if (this.singleSelectionSuggestionTextBlock != null && this.SelectionMode == ComboBoxSelectionMode.Single)
            {
                this.singleSelectionSuggestionTextBlock.Text = string.Empty;
            }
            else if (this.multiSelectionSuggestionTextBlock != null)
            {
                this.multiSelectionSuggestionTextBlock.Text = string.Empty;
            }
            if (IsDropDownOpen && suggestedItem != null)
            {
                // While open in non-editable or delimiter multiple mode, the match is shown by
                // moving keyboard focus to its container, so the list's navigation continues from
                // there.
                if (DropDownListHost?.Items != null && SelectionMode == ComboBoxSelectionMode.Multiple &&
                    (!IsEditable || (MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter)))
                {
                    HighlightedItemIndex = DropDownListHost.Items.IndexOf(suggestedItem);
                    DropDownListHost.ScrollIntoView(suggestedItem);
                    var suggestionListViewItem = DropDownListHost.ContainerFromItem(suggestedItem) as SfComboBoxItem;
                    if (suggestionListViewItem != null && suggestionListViewItem.FocusState == FocusState.Unfocused)
                    {
                        suggestionListViewItem.Focus(FocusState.Keyboard);
                    }
                }
                else
                {
                    // Open single mode selects the match in the host; token mode moves the border
                    // highlight to it instead of selecting.
                    if (DropDownListHost != null && this.SelectionMode == ComboBoxSelectionMode.Single)
                    {
                        DropDownListHost.SelectedItem = suggestedItem;
                    }
                    else if (DropDownListHost?.Items != null)
                    {
                        this.UpdateHighlightItem(false);
                        this.HighlightedItemIndex = DropDownListHost.Items.IndexOf(suggestedItem);
                        DropDownListHost.ScrollIntoView(suggestedItem);
                        this.UpdateHighlightItem(true);
                    }
                }
            }
            else
            {
                // While closed, single mode commits the match when not editable, or when editable
                // with the Always trigger.
                if (suggestedItem != null && this.SelectionMode == ComboBoxSelectionMode.Single)
                {
                    if (!IsEditable || SelectionChangeTrigger == ComboBoxSelectionChangeTrigger.Always)
                    {
                        SelectedItem = suggestedItem;
                    }
                }
            }
            // Containers exist only for realized items, so items without one are skipped; the
            // first TextBlock in each container gets the matched characters highlighted.
            if (DropDownListHost?.Items != null && this.TextHighlightMode != ComboBoxTextHighlightMode.None && IsEditable)
            {
                if ((this.SelectionMode == ComboBoxSelectionMode.Single ||
                (this.MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)))
                {
                    foreach (var item in DropDownListHost.Items)
                    {
                        var container = DropDownListHost.ContainerFromItem(item) as SfComboBoxItem;
                        if (container != null)
                        {
                            var contentTextBlock = Syncfusion.UI.Xaml.Core.VisualTree.FindDescendant(container, typeof(TextBlock)) as TextBlock;
                            if (ListView != null && contentTextBlock != null)
                            {
                                ListView.HighlightMatchedCharacters(contentTextBlock);
                            }
                        }
                    }
                }
            }
        }

        private string GetCharacterBasedOnKeyPress(KeyRoutedEventArgs e)
        {
            // GetKeyCode returns the character in the first slot and whether the key maps to one
            // in the second; without keyHandler or a mapping the result is null.
            if (keyHandler != null)
            {
                object[] returnCode = keyHandler.GetKeyCode(Convert.ToInt16(e.Key, CultureInfo.CurrentUICulture.DateTimeFormat));
                if ((bool)returnCode[1])
                {
                    return returnCode[0].ToString();
                }
            }
            return null;
        }

        private void UpdateHighlightedItemBasedOnSearchText(string inputText)
        {
            // The text before this key is kept and passed as the previous search text.
            var previousEnterText = enteredText;
            if (searchTimer != null)
            {
                // The first character starts a new half-second window, with the tick handler
                // removed before it is added so it is never attached twice; later characters
                // restart the window and are appended.
                if (string.IsNullOrEmpty(enteredText))
                {
                    enteredText += inputText;
                    searchTimer.Interval = TimeSpan.FromSeconds(0.5);
                    searchTimer.Tick -= OnTimeTickCompleted;
                    searchTimer.Tick += OnTimeTickCompleted;
                    searchTimer.Start();
                }
                else
                {
                    // Typing b then a within half a second gives ba, with b as the previous text;
                    // after a longer pause OnTimeTickCompleted resets the text.
                    searchTimer.Stop();
                    searchTimer.Start();
                    enteredText += inputText;
                }
            }
            // Runs even when the timer is gone, using whatever enteredText already holds.
            this.UpdateHighlightedItem(enteredText, previousEnterText);
        }

        private void OnTimeTickCompleted(object sender, object e)
        {
            if (searchTimer != null)
            {
                // Ends the typing window: the handler is detached and the text cleared so that the
                // next key starts a new search.
                searchTimer.Tick -= OnTimeTickCompleted;
                searchTimer.Stop();
                enteredText = string.Empty;
            }
        }

        private void RaiseIsDropDownOpenChangedEvent()
        {
            if (!this.IsKeyboardFocusWithInControl() || this.SelectionMode == ComboBoxSelectionMode.Single || this.SelectionMode == ComboBoxSelectionMode.Multiple)
            {
                // The expand or collapse event is built only when an automation listener exists.
                if (AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
                {
                    var automation = FrameworkElementAutomationPeer.FromElement(this) as ComboBoxAutomationPeer;
                    if (automation != null)
                    {
                        automation.RaiseExpandCollpaseEvent();
                    }
                }
            }
        }

        #endregion                 

        #region UIElement change handlers     

        #region Overlay change handler

        private void OnDropDownOverlayPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // The overlay state depends on whether keyboard focus is already inside; handling the
            // event keeps it from bubbling further.
            VisualStateManager.GoToState(this, IsKeyboardFocusWithInControl() ? TextBoxFocusedOverlayPointerOverState : TextBoxOverlayPointerOverState, true);
            e.Handled = true;
        }

        private void OnDropDownOverlayPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, IsKeyboardFocusWithInControl() ? TextBoxFocusedOverlayPressedState : TextBoxOverlayPressedState, true);
            e.Handled = true;
        }

        private void OnDropDownOverlayPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Clicking the glyph toggles the dropdown; editable single mode selects all text so
            // that typing replaces it.
            this.IsDropDownOpen = !this.IsDropDownOpen;
            if (this.EditTextBox != null && this.IsEditable && this.SelectionMode == ComboBoxSelectionMode.Single)
            {
                this.EditTextBox.SelectAll();
            }            
            // Focus goes to the typing target only when it is not already inside: the token
            // container in multiple mode, the edit box otherwise.
            if (!this.IsKeyboardFocusWithInControl())
            {
                if (this.SelectionMode == ComboBoxSelectionMode.Multiple)
                {
                    TokenContainerFocus(FocusState.Pointer);
                }
                else if (this.EditTextBox != null)
                {
                    this.EditTextBox.Focus(FocusState.Pointer);
                }
            }
            VisualStateManager.GoToState(this, IsKeyboardFocusWithInControl() ? TextBoxFocusedOverlayPointerOverState : TextBoxOverlayPointerOverState, true);
            e.Handled = true;
        }

        private void OnDropDownOverlayPointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Leaves the overlay state first, then restores the control's focus or normal state
            // depending on where keyboard focus is.
            VisualStateManager.GoToState(this, TextBoxUnfocusedState, true);
            if (this.IsKeyboardFocusWithInControl())
            {
                this.UpdateFocusVisualState();
            }
            else
            {
                VisualStateManager.GoToState(this, NormalState, true);
            }
        }
        #endregion               

        private void UpdateSelectionBoxUIElementVisibility()
        {
            // Every template part must be present; before OnApplyTemplate this does nothing, and
            // InitializeValues calls it again after Loaded.
            if (placeholderTextBlock == null || contentPresenter == null || EditTextBox == null || dropDownOverlay == null || this.TokenContainer == null)
            {
                return;
            }
            // A tab-stop value set explicitly is kept; otherwise editable single and token modes
            // leave tabbing to their inner text box, and all other modes make the control itself a
            // tab stop.
            if (ReadLocalValue(Control.IsTabStopProperty) == DependencyProperty.UnsetValue)
            {
                IsTabStop = (IsEditable && (this.SelectionMode == ComboBoxSelectionMode.Single || MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token)) ? false : true;
            }
            // Parts are updated in order, presenter, token container, edit box, overlay, and then
            // the text, so the text goes into the element that is now visible.
            var containsUserSelection = this.SelectedItem != null || (this.SelectedItems != null && this.SelectedItems.Any());
            UpdateNonEditablePresenterVisibility(containsUserSelection);
            UpdateTokenContainerVisibility(containsUserSelection);
            UpdateEditTextBoxVisibility();
            UpdateDropDownOverlayVisibility();
            this.UpdateSelectedItemText();
            
        }

        private void UpdateNonEditablePresenterVisibility(bool ContainsSelection)
        {
            if (contentPresenter != null)
            {
                // Visible in delimiter display, in non-editable single mode, and in non-editable
                // token mode when nothing is selected (placeholder) or a SelectionBoxItemTemplate
                // is set.
                contentPresenter.Visibility = ((SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter) || 
                                                (!IsEditable && (SelectionMode == ComboBoxSelectionMode.Single || 
                                                (MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token && (!ContainsSelection || SelectionBoxItemTemplate != null)))))
                                                ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        private void UpdateTokenContainerVisibility(bool ContainsSelection)
        {
            TokenItem tokenItem = null;
            if (this.TokenContainer != null)
            {
                // Shown in token display when editable, or when non-editable with a selection and
                // no template, the reverse of the presenter's token-mode rule.
                TokenContainer.Visibility = ((SelectionMode == ComboBoxSelectionMode.Multiple) && (MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token) &&
                                             (IsEditable || (SelectionBoxItemTemplate == null && ContainsSelection))) ? Visibility.Visible : Visibility.Collapsed;
                // The last token is checked for the editable text-box token.
                if (this.TokenContainer.Items.Count > 0)
                {
                    tokenItem = this.TokenContainer.Items[(this.TokenContainer.Items.Count - 1)] as TokenItem;
                }

                // An editable, visible container always ends with an editable token; one is added
                // when the last token is not of that kind.
                if (IsEditable && TokenContainer.Visibility == Visibility.Visible && (tokenItem == null || !tokenItem.ShowEditableTextBox))
                {
                    var suggestionTokenItem = new ComboBoxTokenItem() { ShowEditableTextBox = true };
                    this.CreateTokenItem(suggestionTokenItem, true);
                }
            }
            else
            {
                if (!IsEditable || (SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter ))
                {
                    if (tokenItem != null && tokenItem.ShowEditableTextBox)
                    {
                        RemoveTokenItem(tokenItem);
                    }
                }
            }
        }
        private void UpdateEditTextBoxVisibility()
        {
            if (EditTextBox != null)
            {
                // Only editable single mode types into this text box; token mode types into its
                // token.
                this.EditTextBox.Visibility = IsEditable && SelectionMode == ComboBoxSelectionMode.Single ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        private void UpdateDropDownOverlayVisibility()
        {
            if (this.dropDownOverlay != null)
            {
                // The glyph overlay appears in editable single mode and in any token display,
                // where the text entry covers the rest of the control.
                this.dropDownOverlay.Visibility = IsEditable && SelectionMode == ComboBoxSelectionMode.Single
                    || (SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Token) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void UpdateFocusVisualState()
        {
            // Reset to Normal first, so the focus state below is applied on top of a known base
            // state.
            VisualStateManager.GoToState(this, NormalState, true);
            if (!IsEditable || (SelectionMode == ComboBoxSelectionMode.Multiple && MultiSelectionDisplayMode == ComboBoxMultiSelectionDisplayMode.Delimiter))
            {
                // Non-editable and delimiter modes show the focused state only for keyboard focus
                // with the dropdown closed; editable modes always use EditableFocused.
                if (SelectionMode == ComboBoxSelectionMode.Single)
                {
                    VisualStateManager.GoToState(this, this.FocusState == FocusState.Keyboard && !IsDropDownOpen ? NonEditableSingleModeFocusedState : UnfocusedState, true);
                }
                else
                {
                    VisualStateManager.GoToState(this, this.FocusState == FocusState.Keyboard && !IsDropDownOpen ? NonEditableMultipleModeFocusedState : UnfocusedState, true);
                }

            }
            else
            {
                VisualStateManager.GoToState(this, EditableFocusedState, true);
            }
        }

        private void UpdateHighlightItem(bool isHighlightedItem)
        {
            // Works on whatever container HighlightedItemIndex points at, so callers clear the
            // highlight before changing the index and set it again afterwards.
            var highlightedItem = this.GetCurrentHighlightedItem();
            if (highlightedItem != null)
            {
                if (isHighlightedItem)
                {
                    // Adds a 1-pixel highlight border and reduces the left padding by one to
                    // offset the border's left edge, for example from 12 to 11.
                    highlightedItem.BorderBrush = highlightedItem.HighlightBorderBrush;
                    highlightedItem.BorderThickness = new Thickness(1);
                    highlightedItem.Padding = new Thickness(highlightedItem.Padding.Left - 1, highlightedItem.Padding.Top, highlightedItem.Padding.Right, highlightedItem.Padding.Bottom);
                }
                else
                {
                    // Clearing the local values lets the item's style supply the border and
                    // padding again.
                    highlightedItem.ClearValue(Control.BorderBrushProperty);
                    highlightedItem.ClearValue(Control.BorderThicknessProperty);
                    highlightedItem.ClearValue(Control.PaddingProperty);
                }
            }
        }

        private SfComboBoxItem GetCurrentHighlightedItem()
        {
            // Reads from the host items while open and from Items while closed, the same rule
            // HandleArrowKey uses; an empty list or an index out of range gives null.
            var suggestionList = IsDropDownOpen ? DropDownListHost?.Items : this.Items;
            if (suggestionList == null || !suggestionList.Any() || HighlightedItemIndex < 0 || HighlightedItemIndex >= suggestionList.Count)
            {
                return null;
            }
            object currentItem = suggestionList[HighlightedItemIndex];
            SfComboBoxItem comboItem = currentItem as SfComboBoxItem;
            // Items that are not containers are looked up through ContainerFromItem, which gives
            // null for items that are not realized.
            if (comboItem == null)
            {
                comboItem = DropDownListHost?.ContainerFromItem(currentItem) as SfComboBoxItem;
            }
            return comboItem;
        }

        #endregion

        #endregion

        #region Dependency Properties

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.IsEditable" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to indicate whether the text is editable or not.
        /// </summary>
        /// <value><c>False</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.IsEditable" />
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
                    "IsEditable",
                    typeof(bool),
                    typeof(SfComboBox),
                    new PropertyMetadata(false, OnIsEditableChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.IsTextSearchEnabled" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to indicate whether the textbox text is searching or not.
        /// </summary>
        /// <value><c>True</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.IsTextSearchEnabled" />
        public static readonly DependencyProperty IsTextSearchEnabledProperty = DependencyProperty.Register(
                    "IsTextSearchEnabled",
                    typeof(bool),
                    typeof(SfComboBox),
                    new PropertyMetadata(true));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.IsFilteringEnabled" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to indicate whether the ComboBox suggestion items are filtering while searching or not.
        /// </summary>
        /// <value><c>False</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.IsFilteringEnabled" />
        public static readonly DependencyProperty IsFilteringEnabledProperty = DependencyProperty.Register(
                   "IsFilteringEnabled",
                   typeof(bool),
                   typeof(SfComboBox),
                   new PropertyMetadata(false));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.SelectionChangeTrigger" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify whether the selection changes when selecting the suggestion item or committed changes.
        /// </summary>
        /// <value><c>Committed</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.SelectionChangeTrigger" />
        public static readonly DependencyProperty SelectionChangeTriggerProperty = DependencyProperty.Register(
                    "SelectionChangeTrigger",
                    typeof(ComboBoxSelectionChangeTrigger),
                    typeof(SfComboBox),
                    new PropertyMetadata(ComboBoxSelectionChangeTrigger.Committed));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.SelectedIndex" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the index of the selected item.
        /// </summary>
        ///<value><c>-1</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.SelectedIndex" />
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
                    "SelectedIndex",
                    typeof(int),
                    typeof(SfComboBox),
                    new PropertyMetadata(-1, OnSelectedIndexChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.TextSearchMode" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the string comparison used while searching the items.
        /// </summary>
        /// <value><c>StartsWith</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.TextSearchMode" />
        public static readonly DependencyProperty TextSearchModeProperty = DependencyProperty.Register(
                     "TextSearchMode",
                     typeof(ComboBoxTextSearchMode),
                     typeof(SfComboBox),
                     new PropertyMetadata(ComboBoxTextSearchMode.StartsWith));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.SelectionBoxItemTemplate" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the data template which need to render for each selected item.
        /// </summary>
        /// <value><c>null</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.SelectionBoxItemTemplate" />
        public static readonly DependencyProperty SelectionBoxItemTemplateProperty = DependencyProperty.Register(
            "SelectionBoxItemTemplate",
            typeof(DataTemplate),
            typeof(SfComboBox),
            new PropertyMetadata(null, OnSelectionBoxItemTemplateChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.MultiSelectionDisplayMode" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify how the selected items are displayed in multiple selection mode.
        /// </summary>
        /// <value><c>Delimiter</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.MultiSelectionDisplayMode" />
        public static readonly DependencyProperty MultiSelectionDisplayModeProperty = DependencyProperty.Register("MultiSelectionDisplayMode",
            typeof(ComboBoxMultiSelectionDisplayMode),
            typeof(DropDownListBase),
            new PropertyMetadata(ComboBoxMultiSelectionDisplayMode.Delimiter, OnMultiSelectionModeChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.SelectionMode" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify how many items can be selected at a time.
        /// </summary>
        ///<value><c>Single</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.SelectionMode" />
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode", typeof(ComboBoxSelectionMode), typeof(SfComboBox),
            new PropertyMetadata(ComboBoxSelectionMode.Single, OnSelectionModeChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.DelimiterText" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the selected items delimiter text.
        /// </summary>
        /// <value><c>Comma(,)</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.DelimiterText" />
        public static readonly DependencyProperty DelimiterTextProperty = DependencyProperty.Register("DelimiterText",
            typeof(string),
            typeof(DropDownListBase),
            new PropertyMetadata(",", OnDelimiterChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.IsMultiSelectCheckBoxEnabled" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify whether the multiselection check box enabled in dropdown list item or not.
        /// </summary>
        ///<value><c>True</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.IsMultiSelectCheckBoxEnabled" />
        public static readonly DependencyProperty IsMultiSelectCheckBoxEnabledProperty = DependencyProperty.Register("IsMultiSelectCheckBoxEnabled",
            typeof(bool),
            typeof(DropDownListBase),
            new PropertyMetadata(true, OnIsMultiSelectCheckBoxEnabledChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.ItemContainerStyle" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the style which need to apply for each item in dropdown.
        /// </summary>
        /// <value><c>null</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.ItemContainerStyle" />
        public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register("ItemContainerStyle",
            typeof(Style),
            typeof(SfComboBox),
            new PropertyMetadata(null, OnItemContainerStyleChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.ItemContainerStyleSelector" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the style selector which need to apply for each item in dropdown.
        /// </summary>
        /// <value><c>null</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.ItemContainerStyleSelector" />
        public static readonly DependencyProperty ItemContainerStyleSelectorProperty = DependencyProperty.Register("ItemContainerStyleSelector",
            typeof(StyleSelector),
            typeof(SfComboBox),
            new PropertyMetadata(null, OnItemContainerStyleChanged));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.FilterBehavior" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the behavior for filtering the suggestion items.
        /// </summary>
        /// <value><c>Null</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.FilterBehavior" />
        public static readonly DependencyProperty FilterBehaviorProperty = DependencyProperty.Register(
            "FilterBehavior",
            typeof(IComboBoxFilterBehavior),
            typeof(SfComboBox),
            new PropertyMetadata(null));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.SearchBehavior" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify the behavior for auto appending the suggestion items.
        /// </summary>
        /// <value><c>Null</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.SearchBehavior" />
        public static readonly DependencyProperty SearchBehaviorProperty = DependencyProperty.Register(
            "SearchBehavior",
            typeof(IComboBoxSearchBehavior),
            typeof(SfComboBox),
            new PropertyMetadata(null));

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="SfComboBox.TextHighlightMode" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify whether highlights the search text in suggestion items.
        /// </summary>
        /// <value><c>None</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.TextHighlightMode" />
        public static readonly DependencyProperty TextHighlightModeProperty = DependencyProperty.Register(
                   "TextHighlightMode",
                   typeof(ComboBoxTextHighlightMode),
                   typeof(SfComboBox),
                   new PropertyMetadata(ComboBoxTextHighlightMode.None));       

        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="AutoAppendType" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify whether needs to highlight the typed text and append the remaining text of the matched item to the text box.
        /// </summary>
        /// <value><c>TextWithSelection</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.AutoAppendType" />
        public static readonly DependencyProperty AutoAppendTypeProperty = DependencyProperty.Register(
            "AutoAppendType",
            typeof(ComboBoxAutoAppendType),
            typeof(SfAutoComplete),
            new PropertyMetadata(ComboBoxAutoAppendType.TextWithSelection));
        /// <summary>
        /// <see cref="DependencyProperty" /> for <see cref="AllowNull" />.<para/>
        /// The property of the <see cref="SfComboBox" /> to specify whether the selection can be removed or not.
        /// </summary>
        /// <value><c>false</c> if the value is not specified.</value>
        /// <seealso cref="SfComboBox.AllowNull" />
        public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register("AllowNull", typeof(bool), typeof(SfComboBox), new PropertyMetadata(false));

        #endregion
    }
}
