using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System;
using System.ComponentModel;

namespace Syncfusion.UI.Xaml.Ribbon
{
	/// <summary>
	/// This class is used to initialize the <see cref="RibbonTabHeadersView"/> of the <see cref="RibbonControl"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class RibbonTabHeadersView : ItemsControl, IDisposable
	{
		/// <summary>
		///  Identifies the <see cref="SelectedItem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(RibbonTab), typeof(RibbonTabHeadersView), new PropertyMetadata(null));
		

		private RepeatButton tabScrollButtonLeft;
		private RepeatButton tabScrollButtonRight;
		private ScrollViewer tabViewScrollViewer;


		/// <summary>
		/// Gets selected <see cref="RibbonTab" />.
		/// </summary>
		public RibbonTab SelectedItem
		{
			get { return (RibbonTab)GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Gets or sets <see cref="SfRibbon"/> as template parent.
		/// </summary>
		internal SfRibbon TemplatedParent { get; set; }

        /// <summary>
		/// Initializes a new instance of <see cref="RibbonTabHeadersView"/> class.
		/// </summary>
		public RibbonTabHeadersView()
        {
            this.DefaultStyleKey = typeof(RibbonTabHeadersView);
			// Both handlers are attached in the constructor, so they work before the template is
			// applied; Dispose detaches SizeChanged but never GotFocus.
			this.SizeChanged += RibbonTabHeadersViewSizeChanged;
			this.GotFocus += RibbonTabHeadersViewGotFocus;
        }

		/// <summary>
		/// Called when the items collection has changed.
		/// </summary>
		/// <param name="e">None</param>
		/// <returns>None</returns>
		protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
            // Changing the tabs rebuilds the context menus only when the ribbon has a quick access
            // toolbar.
            if (this.TemplatedParent != null && this.TemplatedParent.QuickAccessToolBar != null)
                this.TemplatedParent.AddingcontextMenuToitems();
        }


        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        /// <returns>None</returns>
        protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.tabScrollButtonLeft = this.GetTemplateChild("TabScrollButtonLeft") as RepeatButton;
			this.tabScrollButtonRight = this.GetTemplateChild("TabScrollButtonRight") as RepeatButton;
			this.tabViewScrollViewer = this.GetTemplateChild("TabViewScrollViewer") as ScrollViewer;
			// The scroll buttons are wired only when the scroll viewer exists, since both of them
			// scroll that viewer.
			if (tabViewScrollViewer != null)
			{
				tabViewScrollViewer.Loaded += this.ScrollViewerLoaded;
				tabViewScrollViewer.ViewChanged += this.ScrollViewerViewChanged;

				if (this.tabScrollButtonLeft != null)
				{
					this.tabScrollButtonLeft.Click += this.ScrollLeftClick;
				}

				if (this.tabScrollButtonRight != null)
				{
					this.tabScrollButtonRight.Click += this.ScrollRightClick;
				}
			}
		}


        /// <summary>
        /// When overridden in a derived class, called before processing a key that has one or more accelerator keys.
        /// </summary>
        /// <param name="args">None</param>
        /// <returns>None</returns>
        protected override void OnProcessKeyboardAccelerators(ProcessKeyboardAcceleratorEventArgs args)
        {
            base.OnProcessKeyboardAccelerators(args);
            if (args.Key == Windows.System.VirtualKey.Enter)
            {
                // The foreach casts every item to RibbonTab, so any other kind of item throws an
                // InvalidCastException here.
                foreach (RibbonTab item in Items)
                {
                    if (item.FocusState == FocusState.Keyboard)
                    {
                            this.SelectedItem = item;
                            // TemplatedParent must already be set before Enter is pressed on a
                            // keyboard-focused tab; it is not null-checked here.
                            this.TemplatedParent.UpdateSelectedTab(item);
                    }
                }
            }
        }

        /// <summary>
        /// Called before the DoubleTapped event occurs.
        /// </summary>
        /// <param name="e">None</param>
        /// <returns>None</returns>
        protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
        {
            base.OnDoubleTapped(e);
            // Also unchecked: a double tap before TemplatedParent is set throws a
            // NullReferenceException.
            this.TemplatedParent.RibbonTabHeadersViewDoubleTap();
          
        }
 
        private void RibbonTabHeadersViewSizeChanged(object sender, SizeChangedEventArgs e)
		{
			ChangeScrollButtonVisibility();
		}

		private void RibbonTabHeadersViewGotFocus(object sender, RoutedEventArgs e)
		{
			var ribbonTab = e.OriginalSource as RibbonTab;
			if (ribbonTab != null)
			{
				// Only keyboard focus selects a tab, so moving with Tab through the headers
				// switches tabs, while focus from a pointer or from code does not.
				if (ribbonTab.FocusState == FocusState.Keyboard)
				{
					this.SelectedItem = ribbonTab;
					this.TemplatedParent.UpdateSelectedTab(ribbonTab);
				}
			}
		}

		private void ChangeScrollButtonVisibility()
		{
			if (tabViewScrollViewer != null && tabScrollButtonRight != null && tabScrollButtonLeft != null)
			{
				// The left button shows once the view has moved away from the start, and the right
				// button hides only at the exact end. For example, with ScrollableWidth 300 and
				// HorizontalOffset 300, only the left button is visible.
				if (tabViewScrollViewer.ScrollableWidth > 0)
				{
					tabScrollButtonLeft.Visibility = tabViewScrollViewer.HorizontalOffset > 0 ? Visibility.Visible : Visibility.Collapsed;
					tabScrollButtonRight.Visibility = tabViewScrollViewer.ScrollableWidth == tabViewScrollViewer.HorizontalOffset ? Visibility.Collapsed : Visibility.Visible;
				}
				else
				{
					tabScrollButtonRight.Visibility = Visibility.Collapsed;
					tabScrollButtonLeft.Visibility = Visibility.Collapsed;
				}
			}
		}

		private void ScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
		{
			ChangeScrollButtonVisibility();
		}

		private void ScrollViewerLoaded(object sender, RoutedEventArgs e)
		{
			ChangeScrollButtonVisibility();
		}

		private void ScrollRightClick(object sender, RoutedEventArgs e)
		{
			// Scrolls one viewport per click with the zoom factor at 1. ScrollViewer clamps values
			// past either end, which is why the left click can safely pass a negative offset.
			this.tabViewScrollViewer.ChangeView(this.tabViewScrollViewer.HorizontalOffset + this.tabViewScrollViewer.ViewportWidth, 0, 1);
		}

		private void ScrollLeftClick(object sender, RoutedEventArgs e)
		{
			this.tabViewScrollViewer.ChangeView(this.tabViewScrollViewer.HorizontalOffset - this.tabViewScrollViewer.ViewportWidth, 0, 1);
		}


		/// <summary>
		/// Releases the resources used by this class.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.SizeChanged -= RibbonTabHeadersViewSizeChanged;
				this.SelectedItem = null;
				// ItemsSource is cleared before Items, because Items cannot be modified while an
				// ItemsSource is set.
				this.ItemsSource = null;
				this.Items.Clear();

				if (tabScrollButtonLeft != null)
				{
					tabScrollButtonLeft.Click -= ScrollLeftClick;
					tabScrollButtonLeft = null;
				}

				if (tabScrollButtonRight != null)
				{
					tabScrollButtonRight.Click -= ScrollRightClick;
					tabScrollButtonRight = null;
				}

				if (tabViewScrollViewer != null)
				{
					tabViewScrollViewer.Loaded -= this.ScrollViewerLoaded;
					tabViewScrollViewer.ViewChanged -= this.ScrollViewerViewChanged;
					tabViewScrollViewer = null;
				}
			}
		}
    }
}
