/*
 * Ribbon command button that turns four boolean dependency properties into visual-state groups and
 * reacts to whether its command is available. Changes to IsCommandAvailable or
 * CommandUnavailabilityReason are passed to the availability observer through Reevaluate.
 * Availability reaches the control only through ApplyAvailability, which sets the read-only
 * IsCommandUnavailable, parks or restores the Flyout, and updates the tooltip. The Click handler
 * shows an explanation while the command is unavailable. The confirmation observer drives
 * AwaitsConfirmation through its callback, and each property-changed callback switches the
 * matching visual state.
 */
using Microsoft.UI.Xaml;

namespace BellaLin.Framework.WinUI.Controls
{
    public sealed class RibbonButton : global::Microsoft.UI.Xaml.Controls.Button
    {
        private readonly ConfirmationStateObserver _confirmationObserver;
        private readonly CommandAvailabilityObserver _availabilityObserver;
        private readonly CommandUnavailabilityPresenter _unavailabilityPresenter;
        /// <summary>
        /// Holds the Flyout taken away while the command is unavailable, and is null when nothing
        /// is parked; ParkOwnFlyout tests this field to avoid parking twice or restoring nothing.
        /// </summary>
        private global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase? _parkedFlyout;

        public RibbonButton()
        {
            // Makes the control look up the default style keyed by its own type instead of the
            // base Button style.
            DefaultStyleKey = typeof(RibbonButton);
            // The callback only sets AwaitsConfirmation; that property's change callback then
            // switches the confirmation visual state.
            _confirmationObserver = new ConfirmationStateObserver(
                this,
                armed =>
                {
                    AwaitsConfirmation = armed;
                });
            // Created before the availability observer, so the presenter already exists if the
            // observer calls ApplyAvailability, which uses it, during construction.
            _unavailabilityPresenter = new CommandUnavailabilityPresenter(this);
            // The observer gets a delegate that reads IsCommandAvailable and gets
            // ApplyAvailability as the callback that receives the availability result.
            _availabilityObserver = new CommandAvailabilityObserver(
                this,
                () => IsCommandAvailable,
                ApplyAvailability);
            // The handler returns at once unless IsCommandUnavailable is true.
            Click += OnRibbonButtonClick;
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Visual states can only be entered once the template exists, so values set before
            // this point are pushed here in one pass, without transitions so the first appearance
            // does not animate.
            UpdatePrimaryState(useTransitions: false);
            UpdateConfirmationState(useTransitions: false);
            UpdateActiveState(useTransitions: false);
            UpdateAvailabilityState(useTransitions: false);
        }

        private void UpdatePrimaryState(bool useTransitions)
        {
            global::Microsoft.UI.Xaml.VisualStateManager.GoToState(
                this,
                IsPrimary ? "Primary" : "Standard",
                useTransitions);
        }

        private void UpdateConfirmationState(bool useTransitions)
        {
            global::Microsoft.UI.Xaml.VisualStateManager.GoToState(
                this,
                AwaitsConfirmation ? "AwaitsConfirmation" : "NotAwaitingConfirmation",
                useTransitions);
        }

        private void UpdateActiveState(bool useTransitions)
        {
            global::Microsoft.UI.Xaml.VisualStateManager.GoToState(
                this,
                IsActive ? "Active" : "Inactive",
                useTransitions);
        }

        private void UpdateAvailabilityState(bool useTransitions)
        {
            global::Microsoft.UI.Xaml.VisualStateManager.GoToState(
                this,
                IsCommandUnavailable ? "CommandUnavailable" : "CommandAvailable",
                useTransitions);
        }

        public string Glyph
        {
            get => (string)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public bool IsPrimary
        {
            get => (bool)GetValue(IsPrimaryProperty);
            set => SetValue(IsPrimaryProperty, value);
        }

        /// <summary>
        /// Each visual-state callback in this class passes useTransitions false, so state switches
        /// are immediate.
        /// </summary>
        private static void OnIsPrimaryChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonButton)d).UpdatePrimaryState(useTransitions: false);
        }

        public bool AwaitsConfirmation
        {
            get => (bool)GetValue(AwaitsConfirmationProperty);
            set => SetValue(AwaitsConfirmationProperty, value);
        }

        private static void OnAwaitsConfirmationChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonButton)d).UpdateConfirmationState(useTransitions: false);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        private static void OnIsActiveChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonButton)d).UpdateActiveState(useTransitions: false);
        }

        public bool IsCommandAvailable
        {
            get => (bool)GetValue(IsCommandAvailableProperty);
            set => SetValue(IsCommandAvailableProperty, value);
        }

        /// <summary>
        /// Neither this callback nor the reason callback touches IsCommandUnavailable directly;
        /// that flag is set only in ApplyAvailability, the observer's callback.
        /// </summary>
        private static void OnIsCommandAvailableChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonButton)d)._availabilityObserver.Reevaluate();
        }

        public string CommandUnavailabilityReason
        {
            get => (string)GetValue(CommandUnavailabilityReasonProperty);
            set => SetValue(CommandUnavailabilityReasonProperty, value);
        }

        private static void OnCommandUnavailabilityReasonChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonButton)d)._availabilityObserver.Reevaluate();
        }

        /// <summary>
        /// Derived state: the private setter is used only by ApplyAvailability, and its default
        /// false agrees with IsCommandAvailable defaulting to true.
        /// </summary>
        public bool IsCommandUnavailable
        {
            get => (bool)GetValue(IsCommandUnavailableProperty);
            private set => SetValue(IsCommandUnavailableProperty, value);
        }

        private static void OnIsCommandUnavailableChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonButton)d).UpdateAvailabilityState(useTransitions: false);
        }

        /// <summary>
        /// Keeps three things in step: the visual state through IsCommandUnavailable, flyout
        /// parking, and the tooltip. For example, isAvailable false sets the flag true, parks any
        /// Flyout and passes true with the resolved reason to the presenter; true reverses each
        /// step.
        /// </summary>
        private void ApplyAvailability(bool isAvailable)
        {
            IsCommandUnavailable = !isAvailable;
            ParkOwnFlyout(parkFlyout: !isAvailable);
            _unavailabilityPresenter.UpdateToolTip(!isAvailable, CurrentUnavailabilityReason);
        }

        /// <summary>
        /// Parking moves Flyout into _parkedFlyout and clears Flyout, so a click cannot open it;
        /// restoring puts it back and clears the field. Repeating a call with the same argument
        /// does nothing: a second park returns because a flyout is already held or none is set, and
        /// a restore with nothing parked returns at once.
        /// </summary>
        private void ParkOwnFlyout(bool parkFlyout)
        {
            if (parkFlyout)
            {
                if (_parkedFlyout is not null || Flyout is null)
                {
                    return;
                }
                _parkedFlyout = Flyout;
                Flyout = null;
                return;
            }

            if (_parkedFlyout is null)
            {
                return;
            }
            Flyout = _parkedFlyout;
            _parkedFlyout = null;
        }

        /// <summary>
        /// Recomputed on every read from the observer's current Command and the
        /// CommandUnavailabilityReason property; ResolveReason decides how the two combine.
        /// </summary>
        private string CurrentUnavailabilityReason => CommandUnavailabilityPresenter.ResolveReason(
            _availabilityObserver.Command,
            CommandUnavailabilityReason);

        /// <summary>
        /// When the command is available the handler returns and the button acts as a plain Button.
        /// Only in the unavailable state does a click show the explanation, with the reason
        /// resolved at click time.
        /// </summary>
        private void OnRibbonButtonClick(object sender, RoutedEventArgs e)
        {
            if (!IsCommandUnavailable)
            {
                return;
            }
            _unavailabilityPresenter.ShowExplanation(CurrentUnavailabilityReason);
        }

        /// <summary>
        /// Glyph and Caption default to empty strings and have no change callback, so the control's
        /// own code never reacts to them.
        /// </summary>
        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register(
                nameof(Glyph),
                typeof(string),
                typeof(RibbonButton),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(
                nameof(Caption),
                typeof(string),
                typeof(RibbonButton),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsPrimaryProperty =
            DependencyProperty.Register(
                nameof(IsPrimary),
                typeof(bool),
                typeof(RibbonButton),
                new PropertyMetadata(false, OnIsPrimaryChanged));

        public static readonly DependencyProperty AwaitsConfirmationProperty =
            DependencyProperty.Register(
                nameof(AwaitsConfirmation),
                typeof(bool),
                typeof(RibbonButton),
                new PropertyMetadata(false, OnAwaitsConfirmationChanged));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(
                nameof(IsActive),
                typeof(bool),
                typeof(RibbonButton),
                new PropertyMetadata(false, OnIsActiveChanged));

        /// <summary>
        /// Defaults to true, so a button counts as available until this is set to false.
        /// </summary>
        public static readonly DependencyProperty IsCommandAvailableProperty =
            DependencyProperty.Register(
                nameof(IsCommandAvailable),
                typeof(bool),
                typeof(RibbonButton),
                new PropertyMetadata(true, OnIsCommandAvailableChanged));

        public static readonly DependencyProperty CommandUnavailabilityReasonProperty =
            DependencyProperty.Register(
                nameof(CommandUnavailabilityReason),
                typeof(string),
                typeof(RibbonButton),
                new PropertyMetadata(string.Empty, OnCommandUnavailabilityReasonChanged));

        /// <summary>
        /// Its change callback is what moves the control between the CommandAvailable and
        /// CommandUnavailable visual states.
        /// </summary>
        public static readonly DependencyProperty IsCommandUnavailableProperty =
            DependencyProperty.Register(
                nameof(IsCommandUnavailable),
                typeof(bool),
                typeof(RibbonButton),
                new PropertyMetadata(false, OnIsCommandUnavailableChanged));
    }
}
