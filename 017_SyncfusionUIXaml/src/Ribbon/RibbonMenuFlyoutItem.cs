using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>
	/// This class is used to initialize the <see cref="RibbonMenuFlyoutItem"/> of the <see cref="RibbonControl"/>.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class RibbonMenuFlyoutItem : MenuFlyoutItem, IDisposable
	{
		/// <summary>
		///  Identifies the <see cref="RibbonItemHostContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RibbonItemHostContentProperty = DependencyProperty.Register(nameof(RibbonItemHostContent), typeof(object), typeof(RibbonMenuFlyoutItem), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(RibbonMenuFlyoutItem), new PropertyMetadata(null));

		/// <summary>
		/// Defines the behavior of <see cref="RibbonMenuFlyoutItem" />.
		/// </summary>
		private Button primaryButton;

		/// <summary>
		/// Defines the behavior of <see cref="RibbonMenuFlyoutItem" />.
		/// </summary>
		internal Button secondaryButton;

		/// <summary>
		/// Defines the behavior of <see cref="RibbonMenuFlyoutItem" />.
		/// </summary>
		internal Border rootBorder;

		/// <summary>
		/// Three-state mode flag read by UpdateVisualState and PrimaryButtonClick: true means
		/// drop-down button, false means split button, null means a plain button or a host for
		/// RibbonItemHostContent.
		/// </summary>
		internal bool? isDropdownButton = true;

		/// <summary>
		/// Kept so its Tapped handler can be detached in Dispose and so ContentPresenterTapped can
		/// check whether the hosted content is a ComboBox.
		/// </summary>
		private ContentPresenter menuFlyoutItemContentPresenter;

		/// <summary>
		/// Initializes new instance of <see cref="RibbonMenuFlyoutItem"/> class.
		/// </summary>
		/// <param name="isDropDownButton"></param>
		public RibbonMenuFlyoutItem(bool? isDropDownButton = null)
		{
			// The mode is fixed at construction; nothing else in this class assigns it, so the
			// visual state chosen on load never changes afterwards.
			this.isDropdownButton = isDropDownButton;
			this.DefaultStyleKey = typeof(RibbonMenuFlyoutItem);
			// Filled by the owner before the item loads; on Loaded these entries are moved into
			// the flyout attached to RootBorder.
			this.Items = new List<MenuFlyoutItemBase>();
		}

		/// <summary>
		/// Gets the list of button dropdown items.
		/// </summary>
		internal IList<MenuFlyoutItemBase> Items { get; }

		/// <summary>
		/// The menu that hosts this item; it is closed after a plain click or a sub-item tap, and
		/// left open when the click only opens the drop-down.
		/// </summary>
		internal Flyout ParentFlyout { get; set; }

		internal string KeyTip { get; set; }

		/// <summary>
		/// Gets or sets the content of this <see cref="RibbonMenuFlyoutItem"/>.
		/// </summary>
		public object RibbonItemHostContent
		{
			get { return (object)GetValue(RibbonItemHostContentProperty); }
			set { SetValue(RibbonItemHostContentProperty, value); }
		}

        /// <summary>
        /// Dropdown button template.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ItemTemplateProperty);
            }

            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        /// <returns>None</returns>
        protected override void OnApplyTemplate()
		{
			// Every template part is optional: each missing part is skipped by a null check, so a
			// template without PrimaryButton or SecondaryButton still loads, it just has no click
			// behaviour.
			this.primaryButton = this.GetTemplateChild("PrimaryButton") as Button;
			this.menuFlyoutItemContentPresenter = this.GetTemplateChild("MenuFlyoutItemContentPresenter") as ContentPresenter;
			if (this.menuFlyoutItemContentPresenter != null)
			{
				// Tapping the hosted content closes the parent menu, except when the content is a
				// ComboBox, because its own drop-down needs the menu to stay open.
				this.menuFlyoutItemContentPresenter.Tapped += this.ContentPresenterTapped;
			}

			this.secondaryButton = this.GetTemplateChild("SecondaryButton") as Button;
			this.rootBorder = this.GetTemplateChild("RootBorder") as Border;
			// Subscribed here rather than in the constructor, so a template applied more than once
			// adds this handler again each time.
			this.Loaded += this.RibbonMenuFlyoutItemLoaded;
			if (this.primaryButton != null)
			{
				this.primaryButton.Click += this.PrimaryButtonClick;
			}

			if (this.secondaryButton != null)
			{
				this.secondaryButton.Click += this.SecondaryButtonClick;
			}

			base.OnApplyTemplate();
		}

		private void ContentPresenterTapped(object sender, TappedRoutedEventArgs e)
		{
			// Reads menuFlyoutItemContentPresenter without a null check; this is safe because the
			// handler is only attached after that field was found non-null.
			if (this.ParentFlyout != null && this.ParentFlyout.IsOpen && !(this.menuFlyoutItemContentPresenter.Content is ComboBox))
			{
				this.ParentFlyout.Hide();
			}
		}

		private void RibbonMenuFlyoutItemLoaded(object sender, RoutedEventArgs e)
		{
			// The sub-menu is the flyout attached to RootBorder in the template; if rootBorder or
			// that flyout is missing, no items are added and only the visual state is set.
			var flyout = FlyoutBase.GetAttachedFlyout(this.rootBorder) as MenuFlyout;
			if (flyout != null)
			{
				flyout.Placement = FlyoutPlacementMode.RightEdgeAlignedTop;
				flyout.Opening += this.FlyoutOpening;
				flyout.Closing += this.FlyoutClosing;
				// The flyout is cleared before the items are added so that a second Loaded does
				// not add every entry twice.
				flyout.Items.Clear();
				foreach (var menuItem in Items)
				{
					// Each entry must be a MenuFlyoutItem, because the cast on the next line is
					// not checked; a separator or sub-item there would throw a
					// NullReferenceException.
					flyout.Items.Add(menuItem);
					(menuItem as MenuFlyoutItem).Tapped += this.RibbonMenuFlyoutItemTapped;
				}
			}

			UpdateVisualState();
		}

		private void UpdateVisualState()
		{
			// The order matters: an explicit true or false mode comes first, and
			// RibbonItemHostContent is only considered when the flag is null.
			if (this.isDropdownButton == true)
			{
				VisualStateManager.GoToState(this, "DropdownButtonMode", false);
			}
			else if (this.isDropdownButton == false)
			{
				VisualStateManager.GoToState(this, "SplitButtonMode", false);
			}
			else if (this.RibbonItemHostContent != null)
			{
				VisualStateManager.GoToState(this, "RibbonItemHostMode", false);
			}
			else
			{
				VisualStateManager.GoToState(this, "ButtonMode", false);
			}
		}

		private void RibbonMenuFlyoutItemTapped(object sender, TappedRoutedEventArgs e)
		{
			if (this.ParentFlyout != null && this.ParentFlyout.IsOpen)
			{
				this.ParentFlyout.Hide();
			}
		}

		private void FlyoutClosing(FlyoutBase sender, FlyoutBaseClosingEventArgs args)
		{
			// Drives the template's open and closed look of the drop-down arrow; Opening and
			// Closing are paired with each other.
			VisualStateManager.GoToState(this, "FlyoutClose", false);
		}

		private void FlyoutOpening(object sender, object e)
		{
			VisualStateManager.GoToState(this, "FlyoutOpen", false);
		}

		private void SecondaryButtonClick(object sender, RoutedEventArgs e)
		{
			// Only the arrow part of a split button opens the sub-menu; its primary part acts as a
			// plain click.
			FlyoutBase.ShowAttachedFlyout(this.rootBorder);
		}

		private void PrimaryButtonClick(object sender, RoutedEventArgs e)
		{
			// In drop-down mode the whole button opens the sub-menu and keeps the parent open; in
			// every other mode a click closes the parent menu.
			if (this.isDropdownButton == true)
			{
				FlyoutBase.ShowAttachedFlyout(this.rootBorder);
			}
			else if (this.ParentFlyout != null && this.ParentFlyout.IsOpen)
			{
				this.ParentFlyout.Hide();
			}
		}

		/// <summary>
		/// Releases the resources used by this class.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// There is no finalizer here, so suppressing finalization only matters for a subclass
			// that adds one.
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
				if (menuFlyoutItemContentPresenter != null)
				{
					menuFlyoutItemContentPresenter.Tapped -= this.ContentPresenterTapped;
					menuFlyoutItemContentPresenter = null;
				}

				if (primaryButton != null)
				{
					primaryButton.Click -= PrimaryButtonClick;
					primaryButton = null;
				}

				if (secondaryButton != null)
				{
					secondaryButton.Click -= SecondaryButtonClick;
					secondaryButton = null;
				}

				if (rootBorder != null)
				{
					var flyout = FlyoutBase.GetAttachedFlyout(this.rootBorder) as MenuFlyout;
					if (flyout != null)
					{
						flyout.Opening -= this.FlyoutOpening;
						flyout.Closing -= this.FlyoutClosing;

						// Same unchecked cast as in the Loaded handler: every entry in the flyout
						// must be a MenuFlyoutItem.
						foreach (var menuItem in flyout.Items)
						{
							(menuItem as MenuFlyoutItem).Tapped -= this.RibbonMenuFlyoutItemTapped;
						}

						flyout.Items.Clear();
						flyout = null;
					}

					rootBorder = null;
				}
				// Items is cleared after the flyout, because the flyout loop above detaches
				// handlers by walking flyout.Items rather than this list.
				Items.Clear();
				ParentFlyout = null;
				RibbonItemHostContent = null;
				ItemTemplate = null;
				// Detached last; a Loaded event raised after disposal would otherwise go through a
				// rootBorder that is already null.
				this.Loaded -= this.RibbonMenuFlyoutItemLoaded;
			}
		}
	}
}
