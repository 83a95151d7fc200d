/*
 * Builds and runs the dialog that customizes a quick access toolbar. The left list holds candidate
 * commands taken from the ribbon's tabs, from the backstage buttons and from static toolbar items
 * that have no ribbon counterpart. The right list is a working copy of the toolbar's items.
 * OnApplyTemplate localizes the template parts, fills both lists and wires the buttons, and
 * OnLoaded rebuilds the working copy whenever the dialog is opened from outside. Add, Remove, Up,
 * Down and Reset edit only that copy; the toolbar's position, label setting and items change only
 * on OK. Nested confirmation dialogs hide this dialog and then reopen it, with a flag that keeps
 * OnLoaded from discarding pending edits.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the More Commands dialog to customize the QAT.
    /// </summary>
    public class MoreCommandsDialog : Control
    {
        #region Private Members

        /// <summary>
        /// The toolbar whose items this dialog edits. It must be assigned before OnApplyTemplate
        /// runs, because that method reads its Items straight away and finds the ribbon by walking
        /// up from it.
        /// </summary>
        internal QuickAccessToolBar quickAccessToolBar;

        /// <summary>
        /// Working copy of the toolbar rows shown in the right list. Add, Remove and the move
        /// buttons change only this copy, and OK writes it back to the toolbar in this order.
        /// </summary>
        internal ObservableCollection<MoreCommandsDialogModel> qatItemsCollection = new ObservableCollection<MoreCommandsDialogModel>();

        /// <summary>
        /// Rows of the left list. The list is cleared and refilled each time a different source is
        /// chosen in the commands combo box, so it never holds more than one source's rows.
        /// </summary>
        ObservableCollection<MoreCommandsDialogModel> ribbonItemsCollection = new ObservableCollection<MoreCommandsDialogModel>();

        /// <summary>
        /// Flattened ribbon elements: every group, the children of each RibbonItemsHost, and other
        /// group items except RibbonItemHost and RibbonGallery. It is used only to decide which
        /// static toolbar items have a counterpart in the ribbon.
        /// </summary>
        ObservableCollection<FrameworkElement> ribbonElements = new ObservableCollection<FrameworkElement>();

        /// <summary>
        /// Static toolbar items for which FindItemInRibbon found no ribbon element with equal
        /// Content or Header. On OK these are added to the toolbar directly instead of going
        /// through AddClonedItemToQAT.
        /// </summary>
        ObservableCollection<FrameworkElement> commandsNotInRibbon = new ObservableCollection<FrameworkElement>();

        /// <summary>
        /// BackstageViewButtonItem entries gathered from both the backstage view's Items and its
        /// FooterItems.
        /// </summary>
        ObservableCollection<FrameworkElement> backStageViewButtonCollection = new ObservableCollection<FrameworkElement>();

        /// <summary>
        /// Read back on OK to choose the toolbar position; OnLoaded sets index 1 for BelowRibbon
        /// and 0 otherwise.
        /// </summary>
        internal ComboBox qatPosition;

        internal CheckBox qatCommandLabel;

        private ListView ribbonItemsListView;

        private ListView qatItemsListView;

        private SfRibbon ribbon;

        private ComboBox commandsComboBox;

        private Button removeButton;

        private Button upButton;

        private Button downButton;

        /// <summary>
        /// Set when a reset is confirmed and cleared again by any later add, remove or move. OK
        /// checks it to choose between restoring the static items and applying the edited list.
        /// </summary>
        private bool isResetClicked = false;

        /// <summary>
        /// Guards the re-entrant SelectionChanged that fires when a separator pick is reverted, so
        /// the revert is not handled as a new choice.
        /// </summary>
        private bool isSeparatorItemSelected = false;

        /// <summary>
        /// True while this dialog is being reopened after a nested ContentDialog, so that OnLoaded
        /// keeps the pending edits instead of rebuilding from the toolbar.
        /// </summary>
        private bool isDialogShownInternally = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MoreCommandsDialog"/> class.
        /// </summary>
        public MoreCommandsDialog()
        {
            // Keying the default style by this type lets the control pick up its template from the
            // theme resources.
            this.DefaultStyleKey = typeof(MoreCommandsDialog);
            // The working copy is refreshed on each Loaded, not only once in OnApplyTemplate, so
            // edits left behind by a cancelled session are discarded.
            this.Loaded += OnLoaded;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method applies the MoreCommandsDialog template.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The position combo box and label check box have no null checks later: OnLoaded and
            // OnOKButtonClick read them directly.
            this.qatPosition = this.GetTemplateChild("QatPosition") as ComboBox;
            this.qatCommandLabel = this.GetTemplateChild("chkQatCommandLabel") as CheckBox;

            var commandLabel = this.GetTemplateChild("QATCommandLabel") as TextBlock;
            if (commandLabel != null)
            {
                commandLabel.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Alwaysshowcommandlabels");
            }

            var aboveRibbon = this.GetTemplateChild("AboveRibbonComboBoxItem") as ComboBoxItem;
            if (aboveRibbon != null)
            {
                aboveRibbon.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AboveRibbon");
            }

            var belowRibbon = this.GetTemplateChild("BelowRibbonComboBoxItem") as ComboBoxItem;
            if (belowRibbon != null)
            {
                belowRibbon.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("BelowRibbon");
            }

            var headerText = this.GetTemplateChild("HeaderTitleLabel") as TextBlock;
            if (headerText != null)
            {
                headerText.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("CustomizeQuickAccessToolbar");
            }

            var positionLabel = this.GetTemplateChild("ToolbarPosition") as TextBlock;
            if (positionLabel != null)
            {
                // A trailing space separates the label from the position combo box that follows it
                // in the template.
                positionLabel.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ToolbarPosition") + " ";
            }

            var QATItems = this.GetTemplateChild("qat") as TextBlock;
            if (QATItems != null)
            {
                QATItems.Text = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("QuickAccessToolbar");
            }

            var addButton = this.GetTemplateChild("AddtoQATButton") as Button;
            if (addButton != null)
            {
                addButton.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Add");
                addButton.Click += OnAddButtonClick;
            }

            this.removeButton = this.GetTemplateChild("RemoveFromQATButton") as Button;
            if (this.removeButton != null)
            {
                this.removeButton.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Remove");
                this.removeButton.Click += OnRemoveButtonClick;
            }

            this.upButton = this.GetTemplateChild("MoveUpButton") as Button;
            if (this.upButton != null)
            {
                this.upButton.Click += OnUpButtonClick;
            }

            this.downButton = this.GetTemplateChild("MoveDownButton") as Button;
            if (this.downButton != null)
            {
                this.downButton.Click += OnDownButtonClick;
            }

            var OkButton = this.GetTemplateChild("OKButton") as Button;
            if (OkButton != null)
            {
                OkButton.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("OK");
                OkButton.Click += OnOKButtonClick;
            }

            var cancelButton = this.GetTemplateChild("CancelButton") as Button;
            if (cancelButton != null)
            {
                cancelButton.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Cancel");
                cancelButton.Click += OnCancelClick;
            }

            var cancelIconButton = this.GetTemplateChild("HeaderCancelIconButton") as Button;
            if (cancelIconButton != null)
            {
                cancelIconButton.Click += OnCancelClick;
            }

            var resetButton = this.GetTemplateChild("ResetButton") as Button;
            if (resetButton != null)
            {
                resetButton.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Reset");
                resetButton.Click += OnResetButtonClick;
            };

            this.qatItemsListView = this.GetTemplateChild("QATItemsListView") as ListView;
            if (qatItemsListView != null)
            {
                // Each toolbar item is flattened into rows. A RibbonItemsHost contributes one row
                // per child, and rows with a Content already listed are skipped.
                foreach (var item in quickAccessToolBar.Items)
                {
                    UpdateQATListviewItemsSource(item as FrameworkElement);
                }

                this.qatItemsListView.ItemsSource = this.qatItemsCollection;
                // No row is selected at first, so Remove, Up and Down stay off until
                // OnQatItemsListViewSelectionChanged turns them on.
                if (this.qatItemsListView.SelectedIndex < 0)
                {
                    this.removeButton.IsEnabled = false;
                    this.upButton.IsEnabled = false;
                    this.downButton.IsEnabled = false;
                }

                this.qatItemsListView.SelectionChanged += OnQatItemsListViewSelectionChanged;
            }

            this.ribbonItemsListView = this.GetTemplateChild("RibbonItemsListView") as ListView;

            this.commandsComboBox = this.GetTemplateChild("ComboBoxCommands") as ComboBox;
            // The ribbon is located by walking up the visual tree from the toolbar, so the toolbar
            // has to be in the ribbon's tree by the time the template is applied.
            this.ribbon = this.FindParent<SfRibbon>(quickAccessToolBar);

            if (commandsComboBox != null)
            {
                commandsComboBox.Header = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Choosecommandsfrom");
                // The first two entries are matched by their localized text in
                // OnCommandsComboBoxSelectionChanged, so these strings and the ones compared there
                // must stay identical.
                this.commandsComboBox.Items.Add(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AllCommands"));
                this.commandsComboBox.Items.Add(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("CommandsNotintheRibbon"));
                // This exact literal marks a separator entry. The selection handler compares
                // against the same literal and refuses to keep it selected.
                this.commandsComboBox.Items.Add("----------------------");
                if (this.ribbon.Backstage != null)
                {
                    // The backstage entry is formatted from the same "Tab" resource used for the
                    // tab entries, and the selection handler rebuilds this string to recognize it.
                    this.commandsComboBox.Items.Add(string.Format(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Tab"), this.ribbon.BackstageMenuButtonContent));
                    this.commandsComboBox.Items.Add("----------------------");
                }

                // Setting index 0 before subscribing means this first selection does not run the
                // handler; the initial "All Commands" list is built by the code below.
                this.commandsComboBox.SelectedIndex = 0;
                this.commandsComboBox.SelectionChanged += OnCommandsComboBoxSelectionChanged;
            }

            if (this.ribbon.Backstage != null)
            {
                // Backstage content is cast to BackstageView here without a type check.
                var backstageView = this.ribbon.Backstage.Content as BackstageView;
                foreach (var item in backstageView.Items)
                {
                    if (item is BackstageViewButtonItem)
                    {
                        this.backStageViewButtonCollection.Add(item as FrameworkElement);
                    }
                }

                foreach (var item in backstageView.FooterItems)
                {
                    if (item is BackstageViewButtonItem)
                    {
                        this.backStageViewButtonCollection.Add(item as FrameworkElement);
                    }
                }
            }

            // At this point commandsNotInRibbon has not been filled yet, so in practice this adds
            // only the backstage button rows. The not-in-ribbon rows are added further down, once
            // they are known.
            AddCommandsNotInRibbon();

            foreach (var tab in this.ribbon.Tabs)
            {
                // One combo box entry per tab, placed after the backstage entry and separator, in
                // tab order.
                this.commandsComboBox.Items.Add(string.Format(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Tab"), tab.Header.ToString()));

                foreach (var item in tab.Items)
                {
                    // Every tab item is cast directly to RibbonGroup, so tabs are expected to
                    // contain only groups.
                    var group = (RibbonGroup)item;
                    if (group.Header != null)
                    {
                        // A group's header row is added before its items, so the list reads as
                        // header followed by commands. A group without a header contributes only
                        // its items.
                        this.ribbonItemsCollection.Add(new MoreCommandsDialogModel(group.Header.ToString(), null, group));
                    }

                    UpdateRibbonListviewItemsSource(group);
                    this.ribbonElements.Add(group);
                    foreach (var elements in group.Items)
                    {
                        var item1 = elements as FrameworkElement;
                        if (item1 is RibbonItemsHost)
                        {
                            foreach (var element in (item1 as RibbonItemsHost).Children)
                            {
                                this.ribbonElements.Add(element as FrameworkElement);
                            }
                        }
                        else
                        {
                            // RibbonItemHost and RibbonGallery items are kept out of
                            // ribbonElements, so static toolbar items are never matched against
                            // them.
                            if (!(item1 is RibbonItemHost || item1 is RibbonGallery))
                            {
                                this.ribbonElements.Add(item1);
                            }
                        }
                    }
                }
            }

            this.ribbonItemsListView.ItemsSource = this.ribbonItemsCollection;
            this.ribbonItemsListView.SelectionChanged += OnRibbonItemsListViewSelectionChanged;

            // For each static toolbar item, every flattened ribbon element is compared. The flag
            // becomes true on any match and stays true, so only items with no match at all are
            // collected.
            foreach (var item in quickAccessToolBar.StaticItemsInQAT)
            {
                bool isCommandNotInRibbon = false;
                foreach (var elements in this.ribbonElements)
                {
                    // An element that is itself a RibbonItemsHost is searched through its
                    // children, not compared as a whole.
                    if (elements is RibbonItemsHost)
                    {
                        foreach (var element in (elements as RibbonItemsHost).Children)
                        {
                            FindItemInRibbon(item, element as FrameworkElement, ref isCommandNotInRibbon);
                        }
                    }
                    else
                    {
                        FindItemInRibbon(item, elements, ref isCommandNotInRibbon);
                    }
                }

                if (!isCommandNotInRibbon)
                {
                    this.commandsNotInRibbon.Add(item);
                }
            }

            // The commands not in the ribbon are known only now, so their rows are added and
            // moved to the front of the initial "All Commands" list.
            int existingCount = this.ribbonItemsCollection.Count;
            foreach (var item in this.commandsNotInRibbon)
            {
                AddItemToRibbonCollecion(item);
            }

            // With existingCount 5 and two new rows at indices 5 and 6, Move(5,0) and then
            // Move(6,1) give the order new0, new1, old0 to old4. The result matches the order
            // OnCommandsComboBoxSelectionChanged builds for "All Commands": not-in-ribbon
            // commands, then backstage buttons, then tabs.
            for (int i = existingCount; i < this.ribbonItemsCollection.Count; i++)
            {
                this.ribbonItemsCollection.Move(i, i - existingCount);
            }
        }

        /// <summary>
        /// Adds the rows that come before the tab rows in the "All Commands" view: commands not in
        /// the ribbon first, then each backstage button that has a Header, using the button's own
        /// icon.
        /// </summary>
        private void AddCommandsNotInRibbon()
        {
            if (this.commandsNotInRibbon.Count > 0)
            {
                foreach (var item in commandsNotInRibbon)
                {
                    AddItemToRibbonCollecion(item as FrameworkElement);
                }
            }

            if (this.ribbon.Backstage != null)
            {
                foreach (BackstageViewButtonItem button in this.backStageViewButtonCollection)
                {
                    if (button.Header != null)
                    {
                        this.ribbonItemsCollection.Add(new MoreCommandsDialogModel(button.Header.ToString(), button.GetIcon(button), button));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag to true when the two elements show the same command. Two content controls
        /// match when their Content values are equal, and two RibbonComboBox instances match when
        /// their Headers are equal. The flag is never reset here, so the caller gets an OR over all
        /// comparisons.
        /// </summary>
        private void FindItemInRibbon(FrameworkElement staticItem, FrameworkElement ribbonItem, ref bool isCommandNotInRibbon)
        {
            //Check items whether the buttons in the RibbonItemsCollection are presented in QAT or not

            var ribbonButton = ribbonItem as ContentControl;
            if (ribbonButton != null && ribbonButton.Content != null)
            {
                var staticButton = staticItem as ContentControl;
                if (staticButton != null && staticButton.Content != null)
                {
                    // Equals on the Content objects, so string contents match by text while other
                    // contents depend on their own Equals.
                    if (ribbonButton.Content.Equals(staticButton.Content))
                    {
                        isCommandNotInRibbon = true;
                        return;
                    }
                }
            }

            RibbonComboBox comboBox = ribbonItem as RibbonComboBox;
            if (comboBox != null && comboBox.Header != null)
            {
                var comboBox1 = staticItem as RibbonComboBox;
                if (comboBox1 != null && comboBox1.Header != null)
                {
                    if (comboBox.Header.Equals((staticItem as RibbonComboBox).Header))
                    {
                        isCommandNotInRibbon = true;
                    }
                }
            }
        }

        /// <summary>
        /// Climbs VisualTreeHelper parents from the child itself upward. It returns the first
        /// ancestor of type T, or null once the root is passed without a match.
        /// </summary>
        private T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }

            //check if the parent matches the type we're looking for
            var parent = parentObject as T;
            return parent ?? null;
        }

        /// <summary>
        /// Turns one toolbar element into working-copy rows, expanding a RibbonItemsHost into its
        /// children. It then scrolls the current selection, which may be none, into view.
        /// </summary>
        private void UpdateQATListviewItemsSource(FrameworkElement item)
        {
            if (!(item is RibbonItemsHost))
            {
                AddItemToQATCollecion(item);
            }
            else
            {
                var host = item as RibbonItemsHost;
                if (host != null)
                {
                    foreach (var pi in host.Children)
                    {
                        AddItemToQATCollecion(pi as FrameworkElement);
                    }
                }
            }

            this.qatItemsListView.ScrollIntoView(this.qatItemsListView.SelectedItem);
        }

        /// <summary>
        /// Builds a row from a content control, using its Content text, or from a RibbonComboBox,
        /// using its Header. Any other element produces no row.
        /// </summary>
        private void AddItemToQATCollecion(FrameworkElement item)
        {
            MoreCommandsDialogModel moreCommandDialogModel = null;
            var contentControl = item as ContentControl;
            if (contentControl != null && contentControl.Content != null)
            {
                var iconElement = item as RibbonButton;
                // A RibbonButton whose Tag is exactly of type RibbonGroup gets no icon; the check
                // compares types with ==, so a subclass of RibbonGroup does not count. Every other
                // element takes its icon from the toolbar's GetIcon.
                var icon = ((iconElement != null && iconElement.Tag != null && iconElement.Tag.GetType() == typeof(RibbonGroup)) ? null : quickAccessToolBar.GetIcon(item));
                // When the control's Tag holds a FrameworkElement, the row points at that element
                // rather than at the control, so later comparisons and OK act on the tagged
                // element.
                if (contentControl.Tag != null && contentControl.Tag is FrameworkElement)
                {
                    moreCommandDialogModel = new MoreCommandsDialogModel(contentControl.Content.ToString(), icon,
                                                                  (FrameworkElement)contentControl.Tag);
                }
                else
                {
                    moreCommandDialogModel = new MoreCommandsDialogModel(contentControl.Content.ToString(), icon, contentControl);
                }
            }
            else
            {
                var comboBoxItem = item as RibbonComboBox;
                if (comboBoxItem != null && comboBoxItem.Header != null)
                {
                    moreCommandDialogModel = new MoreCommandsDialogModel(comboBoxItem.Header.ToString(), null, comboBoxItem);
                }
            }
            // A row is not added when an existing row's Content is == to the new row's Content, so
            // two commands sharing one caption appear only once.
            if (moreCommandDialogModel != null && !qatItemsCollection.Any(x => x.Content == moreCommandDialogModel.Content))
            {
                this.qatItemsCollection.Add(moreCommandDialogModel);
            }
        }

        /// <summary>
        /// Creates a new 20 by 20 icon copied from the row's SymbolIcon, FontIcon or BitmapIcon, so
        /// the toolbar row gets its own element instead of sharing the one shown in the commands
        /// list. Any other icon type, or no icon, yields null.
        /// </summary>
        private IconElement GetIcon(MoreCommandsDialogModel dialogModel)
        {
            IconElement imgControl = null;
            var iconElement = dialogModel.Icon as SymbolIcon;
            if (iconElement != null)
            {
                imgControl = new SymbolIcon(iconElement.Symbol) { Height = 20, Width = 20 };
            }
            else
            {
                var iconElement1 = dialogModel.Icon as FontIcon;
                if (iconElement1 != null)
                {
                    imgControl = new FontIcon() { FontFamily = iconElement1.FontFamily, Glyph = iconElement1.Glyph, Height = 20, Width = 20 };
                }
                else
                {
                    var iconElement2 = dialogModel.Icon as BitmapIcon;
                    if (iconElement2 != null)
                    {
                        imgControl = new BitmapIcon() { UriSource = iconElement2.UriSource, Height = 20, Width = 20 };
                    }
                }
            }
            return imgControl;
        }

        /// <summary>
        /// Adds a row for each item of the group, expanding a RibbonItemsHost into its children.
        /// Items that are not FrameworkElements fall through AddItemToRibbonCollecion without
        /// producing a row.
        /// </summary>
        private void UpdateRibbonListviewItemsSource(RibbonGroup ribbonGroup)
        {
            foreach (var item in ribbonGroup.Items)
            {
                FrameworkElement ribbonItem = item as FrameworkElement;
                if (!(ribbonItem is RibbonItemsHost))
                {
                    AddItemToRibbonCollecion(ribbonItem);
                }
                else if (ribbonItem is RibbonItemsHost)
                {
                    foreach (var pi in (ribbonItem as RibbonItemsHost).Children)
                    {
                        AddItemToRibbonCollecion(pi as FrameworkElement);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the toolbar list, this list does no duplicate check: every content control with
        /// Content and every RibbonComboBox with a Header becomes a row.
        /// </summary>
        private void AddItemToRibbonCollecion(FrameworkElement item)
        {
            var button = item as ContentControl;
            if (button != null && button.Content != null)
            {
                this.ribbonItemsCollection.Add(new MoreCommandsDialogModel(button.Content.ToString(), quickAccessToolBar.GetIcon(item),
                                                           button));
            }
            else
            {
                var comboBox = item as RibbonComboBox;
                if (comboBox != null && comboBox.Header != null)
                {
                    this.ribbonItemsCollection.Add(new MoreCommandsDialogModel(comboBox.Header.ToString(), null, comboBox));
                }
            }
        }

        private void AddClonedItemToQAT(FrameworkElement item)
        {
            // Skips elements the toolbar already reports as present, so OK does not add the same
            // element twice.
            if (quickAccessToolBar.ItemExistsInQAT(item))
            {
                return;
            }
            quickAccessToolBar.AddIRibbonItemToQAT(item);
        }

        /// <summary>
        /// Moves the selected row one place up or down and keeps it selected. For example, row 2
        /// moved up is removed, reinserted at 1 and selected at 1. The bounds hold only because the
        /// Up and Down buttons are enabled just when a neighbor exists in that direction.
        /// </summary>
        private void ChangePosition(bool isUpButtonClicked)
        {
            // Any reorder cancels a pending reset, so OK applies the edited list.
            this.isResetClicked = false;
            int selectedIndex = this.qatItemsListView.SelectedIndex;
            var moreCommandDialogModel = (MoreCommandsDialogModel)this.qatItemsListView.SelectedItem;
            this.qatItemsCollection.RemoveAt(selectedIndex);
            int insertIndex = isUpButtonClicked ? selectedIndex - 1 : selectedIndex + 1;
            this.qatItemsCollection.Insert(insertIndex, moreCommandDialogModel);
            this.qatItemsListView.ItemsSource = this.qatItemsCollection;
            // Changing the selection raises OnQatItemsListViewSelectionChanged, which refreshes
            // the Up and Down buttons for the new position.
            this.qatItemsListView.SelectedIndex = insertIndex;
        }

        #endregion

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded also fires when this dialog is reopened after a nested confirmation;
            // rebuilding then would discard the user's pending edits.
            if (isDialogShownInternally)
            {
                return;
            }

            this.isResetClicked = false;
            this.qatItemsCollection.Clear();
            foreach (var item in quickAccessToolBar.Items)
            {
                UpdateQATListviewItemsSource(item as FrameworkElement);
            }

            // Clearing ItemsSource before assigning the same collection again forces the list to
            // rebind to the refreshed rows.
            this.qatItemsListView.ItemsSource = null;
            this.qatItemsListView.ItemsSource = this.qatItemsCollection;

            if (this.qatItemsListView.SelectedIndex < 0)
            {
                this.removeButton.IsEnabled = false;
            }

            this.commandsComboBox.SelectedIndex = 0;
            this.ribbonItemsListView.SelectedIndex = 0;
            // The toolbar's current position and label state are shown again on every open, so
            // values left unconfirmed by Cancel do not carry over.
            qatPosition.SelectedIndex = quickAccessToolBar.Position == QATPosition.BelowRibbon ? 1 : 0;
            // The box is checked when the toolbar's menu item currently reads "HideCommandLabels",
            // that is, when labels are being shown.
            qatCommandLabel.IsChecked = quickAccessToolBar.commandLabelMenuItem.Text == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("HideCommandLabels") ? true : false;
        }

        private async void OnAddButtonClick(object sender, RoutedEventArgs e)
        {
            // The ribbon theme dictionary is loaded to supply the template for the notice dialog.
            var resourceDictionary = new ResourceDictionary
            {
                Source = new Uri("ms-appx:///Syncfusion.Ribbon.WinUI/Themes/ribbon.xaml", UriKind.RelativeOrAbsolute)
            };
            var selectedItem = (MoreCommandsDialogModel)this.ribbonItemsListView.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }

            bool isAlreadyPresentinQAT = false;
            isResetClicked = false;
            // A candidate counts as already present when a row has equal Content and the same
            // RibbonElement. For combo boxes, equal Content and the same element type are enough.
            foreach (var item in this.qatItemsCollection)
            {
                if (item.Content.Equals(selectedItem.Content) && item.RibbonElement.Equals(selectedItem.RibbonElement))
                {
                    isAlreadyPresentinQAT = true;
                }
                else if (item.RibbonElement is RibbonComboBox && item.Content.Equals(selectedItem.Content) && item.RibbonElement.GetType().Equals(selectedItem.RibbonElement.GetType()))
                {
                    //Combobox items header equal. So used this workaround here.
                    isAlreadyPresentinQAT = true;
                }
            }

            if (isAlreadyPresentinQAT)
            {
                var cd = new ContentDialog();
                cd.RequestedTheme = ActualTheme;
                cd.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AddContentDialog");
                cd.ContentTemplate = resourceDictionary["AddContentDialogTemplate"] as DataTemplate;
                cd.PrimaryButtonText = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("OK");
                cd.DefaultButton = ContentDialogButton.Primary;
                cd.XamlRoot = this.XamlRoot;

                // This dialog is hidden before the notice is shown, because WinUI allows only one
                // ContentDialog open at a time. It is reopened only if the notice returns Primary;
                // any other result leaves it closed.
                this.quickAccessToolBar.moreCommandDialog.Hide();
                var result = await cd.ShowAsync();
                if (result == ContentDialogResult.Primary)
                {
                    cd.Hide();
                    // The flag is held for the whole reopened session, so OnLoaded leaves the
                    // working copy untouched.
                    this.isDialogShownInternally = true;
                    await this.quickAccessToolBar.moreCommandDialog.ShowAsync();
                    this.isDialogShownInternally = false;
                }
            }
            else
            {
                // With nothing selected on the right, the command is appended at the end and
                // selected. Otherwise it goes directly below the selection; for example, with row
                // 2 selected it is inserted and selected at 3.
                if (this.qatItemsListView.SelectedIndex < 0)
                {
                    // The row gets a freshly built icon from GetIcon rather than the candidate's
                    // icon element.
                    this.qatItemsCollection.Add(new MoreCommandsDialogModel(selectedItem.Content, GetIcon(selectedItem), selectedItem.RibbonElement));
                    this.qatItemsListView.ItemsSource = null;
                    this.qatItemsListView.ItemsSource = this.qatItemsCollection;
                    this.qatItemsListView.SelectedIndex = this.qatItemsCollection.Count - 1;
                }
                else
                {
                    int insertedIndex = this.qatItemsListView.SelectedIndex + 1;
                    this.qatItemsCollection.Insert(insertedIndex, new MoreCommandsDialogModel(selectedItem.Content, GetIcon(selectedItem), selectedItem.RibbonElement));
                    this.qatItemsListView.ItemsSource = null;
                    this.qatItemsListView.ItemsSource = this.qatItemsCollection;
                    this.qatItemsListView.SelectedIndex = insertedIndex;
                }

                this.qatItemsListView.ScrollIntoView(this.qatItemsListView.SelectedItem);

                // The left selection moves to the next row unless it is already on the last one,
                // so repeated clicks add consecutive commands.
                if (this.ribbonItemsListView.SelectedIndex < this.ribbonItemsListView.Items.Count - 1)
                {
                    this.ribbonItemsListView.SelectedIndex = this.ribbonItemsListView.SelectedIndex + 1;
                }

                // With 4 rows and the new row at index 3, Down is off and Up is on.
                this.downButton.IsEnabled = this.qatItemsListView.SelectedIndex < this.qatItemsListView.Items.Count - 1;
                this.upButton.IsEnabled = this.qatItemsListView.SelectedIndex > 0;
            }
        }

        /// <summary>
        /// Expects a selected row; Remove is enabled only after a selection has been made.
        /// </summary>
        private void OnRemoveButtonClick(object sender, RoutedEventArgs e)
        {
            int selectedIndex = this.qatItemsListView.SelectedIndex;
            this.isResetClicked = false;
            this.qatItemsCollection.RemoveAt(selectedIndex);
            // Keeps a selection near the removed row. Removing index 2 of 3 rows leaves 2 rows, so
            // index 1 is selected; removing the only row gives index -1 and turns Remove off.
            this.qatItemsListView.SelectedIndex = (selectedIndex == this.qatItemsCollection.Count) ? selectedIndex - 1 : selectedIndex;
            if (this.qatItemsListView.Items.Count == 0)
            {
                this.removeButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Asks for confirmation, then reopens this dialog whatever the answer. On Yes only the
        /// working copy is reset to the static items; the toolbar itself changes only when OK is
        /// clicked.
        /// </summary>
        private async void OnResetButtonClick(object sender, RoutedEventArgs e)
        {
            var resourceDictionary = new ResourceDictionary
            {
                Source = new Uri("ms-appx:///Syncfusion.Ribbon.WinUI/Themes/ribbon.xaml", UriKind.RelativeOrAbsolute)
            };

            var cd = new ContentDialog();
            cd.RequestedTheme = ActualTheme;
            cd.Content = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("ResetContentDialog");
            cd.ContentTemplate = resourceDictionary["ResetContentDialogTemplate"] as DataTemplate;
            cd.PrimaryButtonText = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Yes");
            cd.SecondaryButtonText = RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("No");
            cd.DefaultButton = ContentDialogButton.Primary;
            cd.XamlRoot = this.XamlRoot;

            // This dialog is hidden first so that the confirmation is the only ContentDialog open.
            this.quickAccessToolBar.moreCommandDialog.Hide();
            var result = await cd.ShowAsync();
            if (result == ContentDialogResult.Primary)
            {
                // Recording the reset lets OK copy the static items back directly, unless a later
                // edit clears the flag.
                this.isResetClicked = true;
                this.qatItemsCollection.Clear();
                foreach (var item in this.quickAccessToolBar.StaticItemsInQAT)
                {
                    UpdateQATListviewItemsSource(item as FrameworkElement);
                }

                this.removeButton.IsEnabled = false;

                cd.Hide();
                this.isDialogShownInternally = true;
                await this.quickAccessToolBar.moreCommandDialog.ShowAsync();
                this.isDialogShownInternally = false;
            }
            else
            {
                cd.Hide();
                this.isDialogShownInternally = true;
                await this.quickAccessToolBar.moreCommandDialog.ShowAsync();
                this.isDialogShownInternally = false;
            }
        }

        /// <summary>
        /// Reached only when a row above exists, since Up is disabled on the first row.
        /// </summary>
        private void OnUpButtonClick(object sender, RoutedEventArgs e)
        {
            this.ChangePosition(true);
        }

        /// <summary>
        /// Reached only when a row below exists, since Down is disabled on the last row.
        /// </summary>
        private void OnDownButtonClick(object sender, RoutedEventArgs e)
        {
            this.ChangePosition(false);
        }

        /// <summary>
        /// Only hides the dialog. The working copy keeps its edits until the next external open,
        /// when OnLoaded rebuilds it.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.quickAccessToolBar.moreCommandDialog.Hide();
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            // The position is chosen by comparing the selected item's text with the localized
            // "AboveRibbon" string set in OnApplyTemplate; any other text means below.
            this.quickAccessToolBar.Position = ((qatPosition.SelectedItem as ComboBoxItem).Content.ToString() == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AboveRibbon")) ? QATPosition.AboveRibbon : QATPosition.BelowRibbon;
            this.quickAccessToolBar.ChangeCommandLabelVisibility((bool)this.qatCommandLabel.IsChecked);
            if (this.isResetClicked)
            {
                // After a reset, the toolbar gets the static items themselves, in their stored
                // order.
                this.quickAccessToolBar.Items.Clear();
                foreach (var item in this.quickAccessToolBar.StaticItemsInQAT)
                {
                    this.quickAccessToolBar.Items.Add(item);
                }

                this.isResetClicked = false;
            }
            else
            {
                // The toolbar is cleared and refilled in working-copy order. A row whose element
                // is one of the not-in-ribbon commands, by reference, goes to
                // ItemsInQATCollection; every other element goes through AddClonedItemToQAT.
                this.quickAccessToolBar.Items.Clear();
                foreach (var item in this.qatItemsCollection)
                {
                    bool isCommandNotinRibbon = false;
                    foreach (var itemNotInRibbon in this.commandsNotInRibbon)
                    {
                        if (item.RibbonElement == itemNotInRibbon)
                        {
                            this.quickAccessToolBar.ItemsInQATCollection.Add(itemNotInRibbon);
                            isCommandNotinRibbon = true;
                            break;
                        }
                    }

                    if (!isCommandNotinRibbon)
                    {
                        AddClonedItemToQAT(item.RibbonElement);
                    }
                }
            }

            this.quickAccessToolBar.moreCommandDialog.Hide();
        }

        private void OnRibbonItemsListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the selected command visible, including when Add steps the selection down past
            // the visible area.
            this.ribbonItemsListView.ScrollIntoView(this.ribbonItemsListView.SelectedItem);
        }

        private void OnQatItemsListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Up is enabled past the first row and Down before the last. With 4 rows and index 3
            // selected, Down is off.
            this.removeButton.IsEnabled = true;
            this.downButton.IsEnabled = (sender as ListView).SelectedIndex < this.qatItemsListView.Items.Count - 1;
            this.upButton.IsEnabled = (sender as ListView).SelectedIndex > 0;
        }

        /// <summary>
        /// Chooses which commands fill the left list by matching the selected entry's text against
        /// the localized labels, in this order: not in ribbon, separator, backstage, then "All
        /// Commands" or a single tab.
        /// </summary>
        private void OnCommandsComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is the second SelectionChanged raised by reverting a separator pick; clearing
            // the flag and doing nothing keeps the list that was already shown.
            if (this.isSeparatorItemSelected == true)
            {
                this.isSeparatorItemSelected = false;
            }
            else
            {
                var item = (sender as ComboBox).SelectedItem.ToString();
                if (item == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("CommandsNotintheRibbon"))
                {
                    this.ribbonItemsListView.ItemsSource = null;
                    this.ribbonItemsCollection.Clear();
                    foreach (var commandItem in this.commandsNotInRibbon)
                    {
                        AddItemToRibbonCollecion(commandItem);
                    }
                }
                else if (item == "----------------------")
                {
                    this.isSeparatorItemSelected = true;
                    this.commandsComboBox.SelectedItem = e.RemovedItems[0];
                }
                else if (item == string.Format(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Tab"), this.ribbon.BackstageMenuButtonContent))
                {
                    this.ribbonItemsListView.ItemsSource = null;
                    this.ribbonItemsCollection.Clear();
                    if (this.ribbon.Backstage != null)
                    {
                        foreach (BackstageViewButtonItem button in this.backStageViewButtonCollection)
                        {
                            if (button.Header != null)
                            {
                                this.ribbonItemsCollection.Add(new MoreCommandsDialogModel(button.Header.ToString(), button.GetIcon(button), button));
                            }
                        }
                    }
                }
                else
                {
                    this.ribbonItemsListView.ItemsSource = null;
                    this.ribbonItemsCollection.Clear();
                    // For "All Commands", the not-in-ribbon and backstage rows come first, then
                    // every tab; for a single tab, only groups whose formatted tab text equals the
                    // chosen entry.
                    if (item == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AllCommands"))
                    {
                        AddCommandsNotInRibbon();
                    }

                    foreach (var tab in this.ribbon.Tabs)
                    {
                        if (string.Format(RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("Tab"), tab.Header.ToString()) == item || item == RibbonLocalizationResourceAccessor.Instance.GetLocalizedStringResource("AllCommands"))
                        {
                            foreach (RibbonGroup group in tab.Items)
                            {
                                // Here a group contributes its header row and items only when it
                                // has a Header.
                                if (group.Header != null)
                                {
                                    this.ribbonItemsCollection.Add(new MoreCommandsDialogModel(group.Header.ToString(), null, group));
                                    UpdateRibbonListviewItemsSource(group);
                                }
                            }
                        }
                    }
                }

                // Every branch except the separator revert has set ItemsSource to null, so this
                // rebinds the refreshed rows and selects the first one. The separator branch keeps
                // the current list and selection.
                if (this.ribbonItemsListView.ItemsSource != ribbonItemsCollection)
                {
                    this.ribbonItemsListView.ItemsSource = null;
                    this.ribbonItemsListView.ItemsSource = this.ribbonItemsCollection;
                    this.ribbonItemsListView.SelectedIndex = 0;
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Detaches the handlers attached in the constructor and OnApplyTemplate and drops the
        /// dialog's references to its parts and collections.
        /// </summary>
        internal void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Loaded is detached first so that a later load cannot run OnLoaded against the
                // nulled collections and parts.
                this.Loaded -= OnLoaded;

                if (this.removeButton != null)
                {
                    this.removeButton.Click -= OnRemoveButtonClick;
                    this.removeButton = null;
                }

                if (this.upButton != null)
                {
                    this.upButton.Click -= OnUpButtonClick;
                    this.upButton = null;
                }

                if (this.downButton != null)
                {
                    this.downButton.Click -= OnDownButtonClick;
                    this.downButton = null;
                }

                if (this.ribbonItemsListView != null)
                {
                    this.ribbonItemsListView.SelectionChanged -= OnRibbonItemsListViewSelectionChanged;
                    this.ribbonItemsListView = null;
                }

                if (this.qatItemsListView != null)
                {
                    this.qatItemsListView.SelectionChanged -= OnQatItemsListViewSelectionChanged;
                    this.qatItemsListView = null;
                }

                // The collections are emptied before being released, so any list still bound to
                // them shows no rows.
                if (this.qatItemsCollection != null)
                {
                    this.qatItemsCollection.Clear();
                    this.qatItemsCollection = null;
                }

                if (this.ribbonItemsCollection != null)
                {
                    this.ribbonItemsCollection.Clear();
                    this.ribbonItemsCollection = null;
                }

                if (this.ribbonElements != null)
                {
                    this.ribbonElements.Clear();
                    this.ribbonElements = null;
                }

                if (this.commandsNotInRibbon != null)
                {
                    this.commandsNotInRibbon.Clear();
                    this.commandsNotInRibbon = null;
                }

                if (this.ribbon != null)
                {
                    this.ribbon = null;
                }

                if (this.commandsComboBox != null)
                {
                    this.commandsComboBox.SelectionChanged -= OnCommandsComboBoxSelectionChanged;
                    this.commandsComboBox = null;
                }
            }
        }
        #endregion
    }
}
