/*
 * Toggle-button counterpart of RibbonButton that has the same availability handling but no flyout
 * parking and no confirmation state. Changes to IsCommandAvailable and CommandUnavailabilityReason
 * go to the availability observer. ApplyAvailability sets the read-only IsCommandUnavailable,
 * whose callback switches the visual state, and it refreshes the tooltip. While the command is
 * unavailable, OnToggle shows an explanation instead of flipping IsChecked.
 */
using Microsoft.UI.Xaml;
using WuxPrimitives = Microsoft.UI.Xaml.Controls.Primitives;

namespace BellaLin.Framework.WinUI.Controls
{
    public sealed class RibbonToggleButton : WuxPrimitives.ToggleButton
    {
        private readonly CommandAvailabilityObserver _availabilityObserver;
        private readonly CommandUnavailabilityPresenter _unavailabilityPresenter;

        public RibbonToggleButton()
        {
            DefaultStyleKey = typeof(RibbonToggleButton);
            // Built before the observer, so it exists if the observer calls ApplyAvailability
            // during construction.
            _unavailabilityPresenter = new CommandUnavailabilityPresenter(this);
            _availabilityObserver = new CommandAvailabilityObserver(
                this,
                () => IsCommandAvailable,
                ApplyAvailability);
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Only the availability group is managed here; it is pushed after the template loads
            // so a state set earlier becomes visible, without animation.
            UpdateAvailabilityState(useTransitions: false);
        }

        /// <summary>
        /// Skipping base.OnToggle leaves IsChecked unchanged, so the user gets the explanation and
        /// the state stays put; for example, a checked, unavailable button is still checked after a
        /// click.
        /// </summary>
        protected override void OnToggle()
        {
            if (IsCommandUnavailable)
            {
                _unavailabilityPresenter.ShowExplanation(CurrentUnavailabilityReason);
                return;
            }
            base.OnToggle();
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

        public bool IsCommandAvailable
        {
            get => (bool)GetValue(IsCommandAvailableProperty);
            set => SetValue(IsCommandAvailableProperty, value);
        }

        /// <summary>
        /// Both inputs go through Reevaluate instead of setting IsCommandUnavailable directly; that
        /// flag changes only in ApplyAvailability.
        /// </summary>
        private static void OnIsCommandAvailableChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonToggleButton)d)._availabilityObserver.Reevaluate();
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
            ((RibbonToggleButton)d)._availabilityObserver.Reevaluate();
        }

        /// <summary>
        /// The private setter keeps this derived from the observer's result; its default false
        /// agrees with IsCommandAvailable defaulting to true.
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
            ((RibbonToggleButton)d).UpdateAvailabilityState(useTransitions: false);
        }

        /// <summary>
        /// There is no flyout to park here, so the flag and the tooltip are the only state kept in
        /// step. isAvailable false sets the flag true and passes true with the resolved reason to
        /// the presenter.
        /// </summary>
        private void ApplyAvailability(bool isAvailable)
        {
            IsCommandUnavailable = !isAvailable;
            _unavailabilityPresenter.UpdateToolTip(!isAvailable, CurrentUnavailabilityReason);
        }

        /// <summary>
        /// Evaluated on each read, so the explanation shown in OnToggle uses the reason current at
        /// toggle time.
        /// </summary>
        private string CurrentUnavailabilityReason => CommandUnavailabilityPresenter.ResolveReason(
            _availabilityObserver.Command,
            CommandUnavailabilityReason);

        /// <summary>
        /// Glyph and Caption have no change callback, and the control's code never reads them.
        /// </summary>
        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register(
                nameof(Glyph),
                typeof(string),
                typeof(RibbonToggleButton),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(
                nameof(Caption),
                typeof(string),
                typeof(RibbonToggleButton),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsCommandAvailableProperty =
            DependencyProperty.Register(
                nameof(IsCommandAvailable),
                typeof(bool),
                typeof(RibbonToggleButton),
                new PropertyMetadata(true, OnIsCommandAvailableChanged));

        public static readonly DependencyProperty CommandUnavailabilityReasonProperty =
            DependencyProperty.Register(
                nameof(CommandUnavailabilityReason),
                typeof(string),
                typeof(RibbonToggleButton),
                new PropertyMetadata(string.Empty, OnCommandUnavailabilityReasonChanged));

        public static readonly DependencyProperty IsCommandUnavailableProperty =
            DependencyProperty.Register(
                nameof(IsCommandUnavailable),
                typeof(bool),
                typeof(RibbonToggleButton),
                new PropertyMetadata(false, OnIsCommandUnavailableChanged));
    }
}
