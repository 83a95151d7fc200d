using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Syncfusion.UI.Xaml.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
    /// Represents the BackstageView in the ribbon control.
    /// </summary>
    public sealed class BackstageView : Control, IDisposable
    {
        /// <summary>
        /// Identifies the Title property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(BackstageView),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Items property.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register(nameof(Items), typeof(IList<IBackstageViewItem>), typeof(BackstageView),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the FooterItems property.
        /// </summary>
        public static readonly DependencyProperty FooterItemsProperty =
            DependencyProperty.Register(nameof(FooterItems), typeof(IList<IBackstageViewItem>), typeof(BackstageView),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the SelectedItem property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(BackstageViewTabItem), typeof(BackstageView),
                new PropertyMetadata(null, OnSelectedItemPropertyChanged));

        /// <summary>
        /// Identifies the ShowBackButton property.
        /// </summary>
        public static readonly DependencyProperty ShowBackButtonProperty =
            DependencyProperty.Register(nameof(ShowBackButton), typeof(bool), typeof(BackstageView),
                new PropertyMetadata(true));

        /// <summary>
        /// Set from the template in OnApplyTemplate and cleared on dispose.
        /// </summary>
        internal Button backButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="BackstageView"/> class.
        /// </summary>
        public BackstageView()
        {
            // Each instance gets its own lists, because a reference-type default in
            // PropertyMetadata would be shared by every instance.
            Items = new List<IBackstageViewItem>();
            FooterItems = new List<IBackstageViewItem>();
            // Selects the default template from the style keyed by this type.
            this.DefaultStyleKey = typeof(BackstageView);
        }

        /// <summary>
        /// Gets or sets the title of the backstage view.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets the collection of backstage view items.
        /// </summary>
        public IList<IBackstageViewItem> Items
        {
            get { return (IList<IBackstageViewItem>)GetValue(ItemsProperty); }
            // The private setter keeps the collection instance fixed; callers change its contents
            // instead.
            private set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Gets the collection of backstage view footer items.
        /// </summary>
        public IList<IBackstageViewItem> FooterItems
        {
            get { return (IList<IBackstageViewItem>)GetValue(FooterItemsProperty); }
            private set { SetValue(FooterItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected item in the backstage view.
        /// </summary>
        public BackstageViewTabItem SelectedItem
        {
            get { return (BackstageViewTabItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the back button.
        /// </summary>
        public bool ShowBackButton
        {
            get { return (bool)GetValue(ShowBackButtonProperty); }
            set { SetValue(ShowBackButtonProperty, value); }
        }

        /// <summary>
        /// Event raised when the selection changes.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        private void BackButtonClick(object sender, RoutedEventArgs e)
        {
            // Closes the backstage through the owning ribbon; nothing happens when the view is not
            // inside a RibbonBackstage.
            RibbonBackstage item = LogicalTree.FindParent<RibbonBackstage>(this);
            if (item != null)
                item.Ribbon.IsBackstageOpen = false;
        }

        /// <summary>
        /// On load, selects the first tab item when nothing is selected and moves keyboard focus
        /// there.
        /// </summary>
        private void BackstageViewLoaded(object sender, RoutedEventArgs e)
        {
            // Buttons and separators are skipped; only tab items can be selected.
            if (SelectedItem == null)
                SelectedItem = Items?.FirstOrDefault(item => item is BackstageViewTabItem) as BackstageViewTabItem;

            // With no tab item at all, focus goes to the view itself so keyboard input still
            // reaches it.
            if (SelectedItem != null)
                SelectedItem.Focus(FocusState.Keyboard);
            else this.Focus(FocusState.Keyboard);
        }

        /// <summary>
        /// Applies the template for the control.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // The template must contain a Button named BackButton; without one, the next line
            // throws.
            this.backButton = GetTemplateChild("BackButton") as Button;
            backButton.Click += BackButtonClick;
            // Loaded is subscribed on every template application, so applying the template again
            // adds another handler.
            this.Loaded += this.BackstageViewLoaded;
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Keeps IsSelected on the old and new items in step with SelectedItem, then raises
        /// SelectionChanged.
        /// </summary>
        private static async void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Deselects the old item first, so at most one tab item is marked selected.
            if (e.OldValue != null) (e.OldValue as BackstageViewTabItem).IsSelected = false;

            if (e.NewValue != null)
            {
                (e.NewValue as BackstageViewTabItem).IsSelected = true;
                // The handler is async void; SelectionChanged is raised only after the focus
                // attempt finishes.
                await FocusManager.TryFocusAsync(e.NewValue as BackstageViewTabItem, FocusState.Keyboard);
            }

            BackstageView view = d as BackstageView;
            // The removed and added lists each hold one entry, which is null when selection was
            // cleared or first set.
            view.SelectionChanged?.Invoke(view, new SelectionChangedEventArgs(new List<object>() { e.OldValue }, new List<object>() { e.NewValue }));
        }

        /// <summary>
        /// Updates the selected item in the backstage view.
        /// </summary>
        /// <param name="backstageViewTabItem">The backstage view tab item.</param>
        internal void UpdateSelectedItem(BackstageViewTabItem backstageViewTabItem)
        {
            // Goes through the property, so the change handler updates selection state and raises
            // the event.
            SelectedItem = backstageViewTabItem;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="BackstageView"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the unmanaged and optionally the managed resources used by the <see cref="BackstageView"/> class.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (backButton != null)
                {
                    backButton.Click -= BackButtonClick;
                    this.backButton = null;
                }

                // Clears the lists but keeps the instances, because the setters are private.
                if(Items != null)
                    Items.Clear();

                if(FooterItems != null)
                    FooterItems.Clear();

                // Clearing the selection deselects the current item and raises SelectionChanged
                // with a null new value.
                SelectedItem = null;

                // Unsubscribes only one Loaded handler.
                this.Loaded -= this.BackstageViewLoaded;
            }
        }
    }
}
