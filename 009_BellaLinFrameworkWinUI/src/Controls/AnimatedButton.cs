using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls
{
    /// <summary>
    /// Represents a button control that provides expanded visual state management,
    /// supporting distinct states for normal, awaiting confirmation, and command
    /// execution or cancellation outcomes. <see cref="AnimatedButton"/> enables
    /// interaction patterns that require explicit confirmation or provide visual
    /// feedback for command results. It extends <see cref="Button"/>
    /// with additional state management.
    /// </summary>
    /// <remarks>Typical use cases include destructive actions that require the user to confirm
    /// their intent before proceeding, or operations where providing feedback about
    /// success or cancellation is important. State transitions are handled
    /// automatically when the relevant dependency properties are set.
    /// </remarks>
    public sealed class AnimatedButton : Button
    {
        /// <summary>
        /// The field keeps a reference to the observer for the button's lifetime. Its callback
        /// writes AwaitsConfirmation, which runs OnAwaitsConfirmationChanged.
        /// </summary>
        private readonly ConfirmationStateObserver _confirmationObserver;

        public AnimatedButton()
        {
            // The default style must define the states "AwaitsConfirmation",
            // "NotAwaitingConfirmation", "Executed", "Cancelled" and "Normal". A missing name
            // makes GoToState return false with no visual change.
            DefaultStyleKey = typeof(AnimatedButton);
            _confirmationObserver = new ConfirmationStateObserver(this, armed =>
            {
                AwaitsConfirmation = armed;
            });
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();            // Ensure the initial visual matches the current value
            // Before the template exists, GoToState finds no states. A value set earlier only
            // shows from this call. The confirmation and execution states are reapplied here.
            SetConfirmationState(AwaitsConfirmation);
            SetExecutionState(CommandHasExecuted && !CommandHasBeenCancelled, CommandHasBeenCancelled);
        }

        public bool AwaitsConfirmation
        {
            get => (bool)GetValue(AwaitsConfirmationProperty);
            set => SetValue(AwaitsConfirmationProperty, value);
        }

        public static readonly DependencyProperty AwaitsConfirmationProperty =
            DependencyProperty.Register(
                nameof(AwaitsConfirmation),
                typeof(bool),
                typeof(AnimatedButton),
                new PropertyMetadata(false, OnAwaitsConfirmationChanged));

        private static void OnAwaitsConfirmationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not AnimatedButton btn) return;

            var armed = (bool)e.NewValue;
            btn.SetConfirmationState(armed);
        }

        /// <summary>
        /// Without transitions the state switches instantly.
        /// </summary>
        private bool SetConfirmationState(bool awaitsConfirmation)
        {
            if (awaitsConfirmation)
            {
                return VisualStateManager.GoToState(this, "AwaitsConfirmation", useTransitions: false);
            }
            else
            {
                return VisualStateManager.GoToState(this, "NotAwaitingConfirmation", useTransitions: false);
            }
        }


        public bool CommandHasExecuted
        {
            get => (bool)GetValue(CommandHasExecutedProperty);
            set => SetValue(CommandHasExecutedProperty, value);
        }

        public static readonly DependencyProperty CommandHasExecutedProperty =
            DependencyProperty.Register(
                nameof(CommandHasExecuted),
                typeof(bool),
                typeof(AnimatedButton),
                new PropertyMetadata(false, OnCommandHasExecuted));

        private static void OnCommandHasExecuted(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not AnimatedButton btn) return;

            var executed = (bool)e.NewValue;

            // CommandHasBeenCancelled wins
            if (btn.CommandHasBeenCancelled) return;

            // While CommandHasBeenCancelled is true, changing CommandHasExecuted has no visual
            // effect.
            btn.SetExecutionState(executed, false);
        }


        public bool CommandHasBeenCancelled
        {
            get => (bool)GetValue(CommandHasBeenCancelledProperty);
            set => SetValue(CommandHasBeenCancelledProperty, value);
        }

        public static readonly DependencyProperty CommandHasBeenCancelledProperty =
            DependencyProperty.Register(
                nameof(CommandHasBeenCancelled),
                typeof(bool),
                typeof(AnimatedButton),
                new PropertyMetadata(false, OnCommandHasBeenCancelled));

        private static void OnCommandHasBeenCancelled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not AnimatedButton btn) return;

            var cancelled = (bool)e.NewValue;

            // This always passes hasExecuted false. Clearing cancellation shows Normal even if
            // CommandHasExecuted is still true.
            btn.SetExecutionState(false, cancelled);
        }

        /// <summary>
        /// Executed takes precedence here, but neither caller passes both flags as true.
        /// </summary>
        private bool SetExecutionState(bool hasExecuted, bool hasBeenCancelled)
        {
            if (hasExecuted)
            {
                return VisualStateManager.GoToState(this, "Executed", false);
            }
            else if (hasBeenCancelled)
            {
                return VisualStateManager.GoToState(this, "Cancelled", false);
            }
            else
            {
                return VisualStateManager.GoToState(this, "Normal", false);
            }
        }
    }
}
