using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Helpers
{
    /// <summary>
    /// Helper class for integrating password boxes in secure applications.
    /// </summary>
    public static class PasswordHelper
    {
        /// <summary>
        /// The dependency proeprty for password.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password",
            typeof(string),
            typeof(PasswordHelper),
            new PropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        /// <summary>
        /// The dependency property for password attach.
        /// </summary>
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach",
            typeof(bool),
            typeof(PasswordHelper),
            new PropertyMetadata(false, Attach));

        /// <summary>
        /// The dependency property for password updating.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached(
            "IsUpdating",
            typeof(bool),
            typeof(PasswordHelper),
            new PropertyMetadata(false));

        /// <summary>
        /// Sets the attach value to the specified dependency property.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <param name="value">The value to set.</param>
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Gets the attach value of the specified dependency property.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <returns>The bool result value.</returns>
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        /// <summary>
        /// Gets the password value of the specified dependency property.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <returns>The string result value.</returns>
        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        /// <summary>
        /// Sets the password value of the specified dependency property.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <param name="value">The value to set.</param>
        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// Gets the is updating value of the specified dependency property.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        private static bool GetIsUpdating(DependencyObject dp)
        {
            // The metadata default is false, so this cast holds even before SetIsUpdating has run
            // on the box.
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        /// <summary>
        /// Sets the is updating value of the specified dependency property.
        /// </summary>
        /// <param name="dp">The dependency property.</param>
        /// <param name="value">The value to set.</param>
        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        /// <summary>
        /// Callback when password property has been changed.
        /// </summary>
        /// <param name="sender">The dependency object which fires the callback.</param>
        /// <param name="e">The event arguments which passes in by the PropertyChangedCallback.</param>
        private static void OnPasswordPropertyChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Only PasswordBox supports the binding; on any other element the value is stored and
            // nothing more happens.
            if (sender is not PasswordBox passwordBox)
            {
                return;
            }

            // The handler is removed before the write so that setting Password does not raise
            // PasswordChanged and echo the value back into the property.
            passwordBox.PasswordChanged -= PasswordChanged;

            // While PasswordChanged is copying the box's text into the property, the box already
            // holds that text, so writing it back would reset the caret.
            if (!GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }

            // Removing first and then adding means the handler is attached exactly once, even when
            // it was already attached by Attach.
            passwordBox.PasswordChanged += PasswordChanged;
        }

        /// <summary>
        /// Attaches the password box with password change event.
        /// </summary>
        /// <param name="sender">The dependency object which fires the callback.</param>
        /// <param name="e">The event arguments which passes in by the PropertyChangedCallback.</param>
        private static void Attach(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            if (sender is not PasswordBox passwordBox)
            {
                return;
            }

            // Both the old and new value are checked, so turning Attach on twice or off twice adds
            // or removes the handler only as often as the flag changes.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            if(passwordBox == null)
            {
                return;
            }

            // The flag marks the property write below as coming from the box, so
            // OnPasswordPropertyChanged leaves Password alone.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    };
}
