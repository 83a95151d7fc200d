using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>
    /// Represents a drop-down content button control that requires user input.
    /// </summary>
    /// <remarks>
    /// <para>A drop-down content button is a <see cref="T:Microsoft.UI.Xaml.Controls.ContentControl" /> that invokes and opens a flyout (drop-down) when clicked by users.
    /// </para>
    /// <para>SfDropDownBase enables you to create a content control that displays a <see cref="T:Microsoft.UI.Xaml.Controls.Button" /> which allows users to pick any control and display its content.
    /// </para>
    /// <para>It also displays a chevron-down glyph, which gives users a hint regarding the drop-down in the SfDropDownBase. When the <see cref="P:Syncfusion.UI.Xaml.Editors.SfDropDownBase.ShowDropDownButton" /> property is set to <b>false</b>, then the drop-down button is hidden. This way you can also use SfDropDownBase as a content host. 
    /// </para>
    /// <para>You can also customize the drop-down button using the <see cref="P:Syncfusion.UI.Xaml.Editors.SfDropDownBase.DropDownButtonTemplate" /> property. Since the SfDropDownBase is a content control, you can set any object as its content and display the object in the button's content area.
    /// 	</para>
    /// <para>The drop-down control has two mode. They are: 
    /// <list type="bullet"><item><description><see cref="F:Syncfusion.UI.Xaml.Editors.DropDownMode.DropDown"/>: In this mode, the drop-down button is displayed inside the <see cref="P:Syncfusion.UI.Xaml.Editors.SfDropDownBase.Content" /> area. Choosing on drop-down button raises the <see cref="E:Syncfusion.UI.Xaml.Editors.SfDropDownBase.DropDownOpened" /> event and opens the drop-down flyout.</description></item>
    /// <item><description><see cref="F:Syncfusion.UI.Xaml.Editors.DropDownMode.Split"/>: In this mode, two separate clickable areas are displayed. The primary area which displays the <see cref="P:Syncfusion.UI.Xaml.Editors.SfDropDownBase.Content" /> and the secondary area which displays the drop-down button. Choosing the primary area raises the <see cref="M:Syncfusion.UI.Xaml.Editors.SfDropDownBase.OnPrimaryButtonClicked" /> event, and choosing on drop-down button raises the <see cref="E:Syncfusion.UI.Xaml.Editors.SfDropDownBase.DropDownOpened" /> event and opens the drop-down flyout.</description></item></list></para>
    /// </remarks>
    [Microsoft.UI.Xaml.Markup.ContentProperty(Name = "Content")]
    public abstract class SfDropDownBase : Control, IDisposable
    {
        #region Fields

        /// <summary>
        /// The primaryButton object
        /// </summary>
        Button? primaryButton;

        /// <summary>
        /// The secondaryButton object
        /// </summary>
        Button? secondaryButton;

        /// <summary>
        /// The flyout object
        /// </summary>
        DropDownFlyout? flyout;

        /// <summary>
        /// The flyout presenter object
        /// </summary>
        DropDownFlyoutPresenter? flyoutPresenter;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SfDropDownBase" /> class.
        /// </summary>
        public SfDropDownBase()
        {
            // The default style is keyed on this base type, so derived controls that do not set
            // their own key share its template.
            this.DefaultStyleKey = typeof(SfDropDownBase);
            // Loaded hooks events a second time because the flyout and buttons found in
            // OnApplyTemplate may be attached before the control is in the tree. IsOpen may also
            // have been set before loading.
            this.Loaded += SfDropDownBase_Loaded;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the drop-down button is clicked.
        /// </summary>
        /// <include file='..\..\Common\SfDropDownBase/Documentation/SfDropDownBase.xml' path='Events/DropDownOpened[@name="Description"]'/>
        public event EventHandler DropDownOpened;

        /// <summary>
        /// Occurs when the drop-down flyout closed.
        /// </summary>
        /// <include file='..\..\Common\SfDropDownBase/Documentation/SfDropDownBase.xml' path='Events/DropDownClosed[@name="Description"]'/>
        public event EventHandler DropDownClosed;

        #endregion

        #region Dependency Property CLR Accessors

        /// <summary>
        /// Gets or sets the content displayed in the button area.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template used to display the content.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template used to display the drop-down button.
        /// </summary>
        public DataTemplate DropDownButtonTemplate
        {
            get { return (DataTemplate)GetValue(DropDownButtonTemplateProperty); }
            set { SetValue(DropDownButtonTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the drop-down flyout.
        /// </summary>
        public double DropDownHeight
        {
            get { return (double)GetValue(DropDownHeightProperty); }
            set { SetValue(DropDownHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mode of the drop-down control.
        /// </summary>
        public DropDownMode DropDownMode
        {
            get { return (DropDownMode)GetValue(DropDownModeProperty); }
            set { SetValue(DropDownModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placement of the drop-down flyout.
        /// </summary>
        public FlyoutPlacementMode DropDownPlacement
        {
            get { return (FlyoutPlacementMode)GetValue(DropDownPlacementProperty); }
            set { SetValue(DropDownPlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down flyout is open.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down button is shown.
        /// </summary>
        public bool ShowDropDownButton
        {
            get { return (bool)GetValue(ShowDropDownButtonProperty); }
            set { SetValue(ShowDropDownButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the submit buttons are shown in the drop-down flyout.
        /// </summary>
        public bool ShowSubmitButtons
        {
            get { return (bool)GetValue(ShowSubmitButtonsProperty); }
            set { SetValue(ShowSubmitButtonsProperty, value); }
        }

        #endregion

        #region Dependency Property Definitions

        /// <summary>
        /// Identifies the <see cref="Content" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Content" /> dependency property.
        /// </value>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(SfDropDownBase),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ContentTemplate" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="ContentTemplate" /> dependency property.
        /// </value>
        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(SfDropDownBase), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DropDownButtonTemplate" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DropDownButtonTemplate" /> dependency property.
        /// </value>
        public static readonly DependencyProperty DropDownButtonTemplateProperty =
            DependencyProperty.Register("DropDownButtonTemplate", typeof(DataTemplate), typeof(SfDropDownBase), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="DropDownHeight" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DropDownHeight" /> dependency property.
        /// </value>
        public static readonly DependencyProperty DropDownHeightProperty =
            DependencyProperty.Register("DropDownHeight", typeof(double), typeof(SfDropDownBase), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Identifies the <see cref="DropDownMode" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DropDownMode" /> dependency property.
        /// </value>
        public static readonly DependencyProperty DropDownModeProperty =
            DependencyProperty.Register("DropDownMode", typeof(DropDownMode), typeof(SfDropDownBase),
                new PropertyMetadata(DropDownMode.DropDown, OnDropDownModeChanged));

        /// <summary>
        /// Identifies the <see cref="DropDownPlacement" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DropDownPlacement" /> dependency property.
        /// </value>
        public static readonly DependencyProperty DropDownPlacementProperty =
            DependencyProperty.Register("DropDownPlacement", typeof(FlyoutPlacementMode), typeof(SfDropDownBase),
                new PropertyMetadata(FlyoutPlacementMode.Auto));

        /// <summary>
        /// Identifies the <see cref="ShowDropDownButton" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="ShowDropDownButton" /> dependency property.
        /// </value>
        public static readonly DependencyProperty ShowDropDownButtonProperty =
            DependencyProperty.Register("ShowDropDownButton", typeof(bool), typeof(SfDropDownBase), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="ShowSubmitButtons" /> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="ShowSubmitButtons" /> dependency property.
        /// </value>
        public static readonly DependencyProperty ShowSubmitButtonsProperty =
            DependencyProperty.Register("ShowSubmitButtons", typeof(bool), typeof(SfDropDownBase), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="IsOpen"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="IsOpen" /> dependency property.
        /// </value>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(SfDropDownBase), new PropertyMetadata(false, OnIsOpenChanged));

        #endregion

        #region Dependency Property Methods

        /// <summary>
        /// Called when <see cref="DropDownMode" /> property is changed in
        /// <see cref="SfDropDownBase" />.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnDropDownModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dropDown = d as SfDropDownBase;
            // Only the two known modes map to visual states. Any other value leaves the current
            // state unchanged.
            if (dropDown.DropDownMode == DropDownMode.DropDown)
            {
                VisualStateManager.GoToState(dropDown, "DropDown", false);
            }
            else if (dropDown.DropDownMode == DropDownMode.Split)
            {
                VisualStateManager.GoToState(dropDown, "Split", false);
            }
        }

        /// <summary>
        /// Called when <see cref="IsOpen" /> property is changed in
        /// <see cref="SfDropDownBase"/>.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dropDown = d as SfDropDownBase;
            // IsOpen is the single switch for the flyout. OpenDropDown and CloseDropDown also set
            // IsOpen, so this callback re-enters them. The guards in those methods stop the loop,
            // because a dependency property raises no change when it is set to its current value.
            if ((bool)e.NewValue)
            {
                dropDown.OpenDropDown();
            }
            else
            {
                dropDown.CloseDropDown();
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Called when the DropDownBase template is applied to attach or reset events.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // Handlers are detached from the previous template parts before the fields are
            // reassigned. Otherwise a re-applied template would leave the old buttons still wired
            // to this control.
            this.UnHookEvents();
            
            this.primaryButton = this.GetTemplateChild("PrimaryButton") as Button;
            this.secondaryButton = this.GetTemplateChild("SecondaryButton") as Button;
            
            // The flyout comes from the attached-flyout property, not from the template. A derived
            // class must attach it before the template is applied, or it stays null and toggling
            // does nothing.
            this.flyout = FlyoutBase.GetAttachedFlyout(this) as DropDownFlyout;
            
            // HookEvents unhooks first, so calling it here and again from Loaded still leaves
            // exactly one subscription per event.
            this.HookEvents();
            
            // Set the initial visual state based on DropDownMode
            if (this.DropDownMode == DropDownMode.DropDown)
            {
                VisualStateManager.GoToState(this, "DropDown", false);
            }
            else if (this.DropDownMode == DropDownMode.Split)
            {
                VisualStateManager.GoToState(this, "Split", false);
            }
        }

        /// <summary>
        /// Handles the XAML <see cref="E:Windows.UI.Xaml.UIElement.KeyDown" />
        /// event.
        /// </summary>
        /// <param name="e">
        /// The data for the <see cref="T:Windows.UI.Xaml.Input.KeyRoutedEventArgs" />
        /// object.
        /// </param>
        /// <exception cref="System.ArgumentNullException">e</exception>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            base.OnKeyDown(e);

            if (e == null && !IsEnabled)
            {
                return;
            }

            // Only Enter and Space show the pressed look. The action itself happens on key up.
            var key = e.Key;
            if (key != VirtualKey.Enter && key != VirtualKey.Space)
            {
                return;
            }

            // In Split mode the keyboard drives the primary area. In DropDown mode it drives the
            // drop-down button.
            if (this.DropDownMode == DropDownMode.Split)
            {
                if (this.primaryButton != null)
                {
                    VisualStateManager.GoToState(this.primaryButton, "Pressed", true);
                }
            }
            else
            {
                if (this.secondaryButton != null)
                {
                    VisualStateManager.GoToState(this.secondaryButton, "Pressed", true);
                }
            }
        }

        /// <summary>
        /// Handles the XAML <see cref="E:Windows.UI.Xaml.UIElement.KeyUp" />
        /// event.
        /// </summary>
        /// <param name="e">
        /// The data for the <see cref="T:Windows.UI.Xaml.Input.KeyRoutedEventArgs" />
        /// object.
        /// </param>
        /// <exception cref="System.ArgumentNullException">e</exception>
        protected override void OnKeyUp(KeyRoutedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            base.OnKeyUp(e);

            if (e == null && !IsEnabled)
            {
                return;
            }

            var key = e.Key;
            if (key == VirtualKey.Enter || key == VirtualKey.Space)
            {
                // Enter or Space in Split mode performs the primary action and never opens the
                // flyout. In DropDown mode it toggles the flyout.
                if (this.DropDownMode == DropDownMode.Split && this.primaryButton != null)
                {
                    this.OnPrimaryButtonClicked();
                    VisualStateManager.GoToState(this.primaryButton, "Normal", true);
                }

                if (this.DropDownMode == DropDownMode.DropDown)
                {
                    if (this.secondaryButton != null)
                    {
                        VisualStateManager.GoToState(this.secondaryButton, "Normal", true);
                    }

                    this.ToggleDropDownVisibility();
                }
            }
            else if (key == VirtualKey.F4 || (e.KeyStatus.IsMenuKeyDown && key == VirtualKey.Down))
            {
                this.ToggleDropDownVisibility();
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because all cleanup happens in Dispose(bool) with
            // disposing true.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Shows the <see cref="SfDropDownBase"/> drop-down content.
        /// </summary>
        internal void OpenFlyout()
        {
            this.OpenDropDown();
        }

        /// <summary>
        /// Closes the <see cref="SfDropDownBase"/> drop-down content.
        /// </summary>
        internal void CloseFlyout()
        {
            this.CloseDropDown();
        }

        /// <summary>
        /// Determines whether the drop down is open.
        /// </summary>
        /// <returns> <c>true</c> if the internal Flyout is opened; otherwise, <c>false</c></returns>
        internal bool IsDropDownOpen()
        {
            return this.flyout != null && this.flyout.IsOpen;
        }
        #endregion

        #region Virtual Methods

        /// <summary>
        /// The virtual method that will be invoked when the primary button is clicked in <see cref="DropDownMode"/> as Split.
        /// </summary>
        protected virtual void OnPrimaryButtonClicked()
        {
        }

        /// <summary>
        /// Called when the Accept button is clicked.
        /// </summary>
        protected virtual void OnAcceptButtonClicked()
        {
        }

        /// <summary>
        /// Called when the Decline button is clicked.
        /// </summary>
        protected virtual void OnDeclineButtonClicked()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Opens the drop-down flyout with all settings.
        /// </summary>
        protected virtual void OpenDropDown()
        {
            // Setting IsOpen re-enters this method through OnIsOpenChanged. The inner call finds
            // IsOpen already true and shows the flyout.
            if (!this.IsOpen)
            {
                this.IsOpen = true;
            }

            // Checking the flyout's own state keeps a second ShowAt from running when the
            // re-entrant call has already opened it. It also stops a duplicate open when the
            // flyout is already showing.
            if (this.flyout != null && !this.flyout.IsOpen)
            {
                // Placement is read at every opening, so a change to DropDownPlacement applies
                // from the next open.
                var options = new FlyoutShowOptions();
                options.Placement = this.DropDownPlacement;
                this.flyout.ShowAt(this, options);
            }
        }

        /// <summary>
        /// Closes the drop-down flyout.
        /// </summary>
        protected virtual void CloseDropDown()
        {
            // This may re-enter through OnIsOpenChanged. The IsOpen check on the flyout keeps Hide
            // from running twice.
            this.IsOpen = false;

            if (this.flyout != null && this.flyout.IsOpen)
            {
                this.flyout.Hide();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached before the part fields are cleared. Once the fields are
                // null, UnHookEvents can no longer reach them.
                this.UnHookEvents();

                if (this.primaryButton != null)
                {
                    this.primaryButton = null;
                }

                if (this.secondaryButton != null)
                {
                    this.secondaryButton = null;
                }

                if (this.flyout != null)
                {
                    // The flyout's content is detached so that the control instance inside it is
                    // released together with the flyout.
                    if (this.flyout.Content != null)
                    {
                        this.flyout.Content = null;
                    }

                    this.flyout = null;
                }

                // Removing the Loaded handler stops a disposed control from re-hooking events if
                // it is loaded again.
                this.Loaded -= SfDropDownBase_Loaded;
            }
        }
        #endregion

        #region Private Events

        /// <summary>
        /// Called when [flyout presenter key down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyRoutedEventArgs" /> instance containing the event data.</param>
        private void OnFlyoutPresenterKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Enter inside the open drop-down acts like the Accept button. It runs the accept hook
            // and closes the flyout, passing null sender and arguments.
            if (e.Key == VirtualKey.Enter)
            {
                this.OnAcceptButtonClick(null, null);
            }
        }

        /// <summary>
        /// Called when <see cref="SfDropDownBase" /> is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void SfDropDownBase_Loaded(object sender, RoutedEventArgs e)
        {
            this.HookEvents();

            // If IsOpen was set to true before the control loaded, the callback could not show the
            // flyout then. The open request is replayed here.
            if (this.IsOpen)
            {
                this.OpenDropDown();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Hooks the events.
        /// </summary>
        private void HookEvents()
        {
            // Unhooking first makes this method repeatable without adding duplicate handlers.
            this.UnHookEvents();

            if (this.flyout != null)
            {
                this.flyout.Opening += this.OnFlyoutOpening;
                this.flyout.Opened += this.OnFlyoutOpened;
                this.flyout.Closed += this.OnFlyoutClosed;
            }

            if (this.primaryButton != null)
            {
                this.primaryButton.Click += this.PrimaryButton_Click;
            }

            if (this.secondaryButton != null)
            {
                this.secondaryButton.Click += this.SecondaryButton_Click;
            }
        }

        /// <summary>
        /// Uns the hook events.
        /// </summary>
        private void UnHookEvents()
        {
            if (this.flyout != null)
            {
                this.flyout.Opening -= this.OnFlyoutOpening;
                this.flyout.Opened -= this.OnFlyoutOpened;
                this.flyout.Closed -= this.OnFlyoutClosed;
            }

            if (this.primaryButton != null)
            {
                this.primaryButton.Click -= this.PrimaryButton_Click;
            }

            if (this.secondaryButton != null)
            {
                this.secondaryButton.Click -= this.SecondaryButton_Click;
            }
        }

        /// <summary>
        /// Called when [flyout opening].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="object" /> instance containing the event data.</param>
        private void OnFlyoutOpening(object? sender, object e)
        {
            if (this.flyout == null)
            {
                return;
            }

            // The presenter is fetched at each opening. Its Loaded, KeyDown and Unloaded handlers
            // are added here and removed in OnFlyoutClosed, so each open/close cycle adds and
            // removes exactly one set.
            this.flyoutPresenter = this.flyout.GetChild();
            // Height and submit-button visibility are copied at each opening. Changes made while
            // the flyout is open take effect on the next open. A NaN height, the default, leaves
            // sizing to the content.
            this.flyout.Height = this.DropDownHeight;
            this.flyout.ShowSubmitButtons = this.ShowSubmitButtons;

            if (this.flyoutPresenter != null)
            {
                this.flyoutPresenter.Loaded += this.OnFlyoutPresenterLoaded;
                this.flyoutPresenter.KeyDown += this.OnFlyoutPresenterKeyDown;
                this.flyoutPresenter.Unloaded += this.OnFlyoutPresenterUnLoaded;
            }
        }

        /// <summary>
        /// Called when [flyout presenter loaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnFlyoutPresenterLoaded(object? sender, RoutedEventArgs e)
        {
            // Accept and decline handlers are tied to the presenter's loaded lifetime and removed
            // again in OnFlyoutPresenterUnLoaded.
            if (this.flyoutPresenter != null)
            {
                this.flyoutPresenter.AcceptButtonClicked += this.OnAcceptButtonClick;
                this.flyoutPresenter.DeclineButtonClicked += this.OnDeclineButtonClick;
            }
        }

        /// <summary>
        /// Called when [flyout presenter un load].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnFlyoutPresenterUnLoaded(object? sender, RoutedEventArgs e)
        {
            if (this.flyoutPresenter != null)
            {
                this.flyoutPresenter.AcceptButtonClicked -= this.OnAcceptButtonClick;
                this.flyoutPresenter.DeclineButtonClicked -= this.OnDeclineButtonClick;
            }
        }

        /// <summary>
        /// Called when [flyout opened].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="object" /> instance containing the event data.</param>
        private void OnFlyoutOpened(object? sender, object e)
        {
            // Raise the events.
            this.DropDownOpened?.Invoke(this, new EventArgs());

            // When the flyout hosts a color palette directly, its theme base color is refreshed
            // each time the flyout opens.
            var flyout = sender as DropDownFlyout;
            if (flyout is not null && flyout.Content is SfColorPalette palette)
            {
                palette.UpdateThemeBaseColor();
            }
        }

        /// <summary>
        /// Called when [flyout closed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="object" /> instance containing the event data.</param>
        private void OnFlyoutClosed(object? sender, object e)
        {
            // The flyout can close without going through CloseDropDown, for example by light
            // dismiss. This keeps IsOpen in step and resets the drop-down button's pressed look.
            this.IsOpen = false;
            if (this.secondaryButton != null)
            {
                VisualStateManager.GoToState(this.secondaryButton, "Normal", true);
            }

            // Raise the events.
            this.DropDownClosed?.Invoke(this, new EventArgs());

            if (this.flyoutPresenter != null)
            {
                this.flyoutPresenter.Loaded -= this.OnFlyoutPresenterLoaded;
                this.flyoutPresenter.KeyDown -= this.OnFlyoutPresenterKeyDown;
                this.flyoutPresenter.Unloaded -= this.OnFlyoutPresenterUnLoaded;
            }
        }

        /// <summary>
        /// Called when [accept button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnAcceptButtonClick(object? sender, EventArgs e)
        {
            // The derived-class hook runs before the flyout closes, so it can still read the
            // drop-down content.
            this.OnAcceptButtonClicked();

            if (this.flyout != null)
            {
                this.CloseDropDown();
            }
        }

        /// <summary>
        /// Called when [decline button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnDeclineButtonClick(object? sender, EventArgs e)
        {
            this.OnDeclineButtonClicked();

            if (this.flyout != null)
            {
                this.CloseDropDown();
            }
        }

        /// <summary>
        /// Called when [primary button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void PrimaryButton_Click(object sender, RoutedEventArgs e)
        {
            // Focus is taken so that later key presses reach OnKeyDown and OnKeyUp on this
            // control.
            this.Focus(FocusState.Programmatic);
            if (this.DropDownMode == DropDownMode.Split)
            {
                this.OnPrimaryButtonClicked();
            }

            // In DropDown mode the whole button opens the drop-down. In Split mode the primary
            // area only runs the primary action.
            if (this.DropDownMode == DropDownMode.DropDown)
            {
                this.ToggleDropDownVisibility();
            }
        }

        /// <summary>
        /// Called when [secondary button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void SecondaryButton_Click(object sender, RoutedEventArgs e)
        {
            this.Focus(FocusState.Programmatic);
            this.ToggleDropDownVisibility();
        }

        /// <summary>
        /// Invoked when the drop-down button is clicked to open or close the flyout.
        /// </summary>
        private void ToggleDropDownVisibility()
        {
            // Without an attached flyout, toggling does nothing and IsOpen is left unchanged.
            if (this.flyout == null)
            {
                return;
            }
            if (!this.flyout.IsOpen)
            {
                this.OpenDropDown();
            }
            else
            {
                this.CloseDropDown();
            }
        }
        #endregion
    }
}
