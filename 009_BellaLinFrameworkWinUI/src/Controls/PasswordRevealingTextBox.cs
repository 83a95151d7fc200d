using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls;

/// <summary>
/// A password box whose Password can be bound two-way; IsPasswordRevealing shows the password in
/// plain text, otherwise it can only be peeked at.
/// </summary>
public sealed class PasswordRevealingTextBox : UserControl
{
    private readonly PasswordBox _box = new();

    public PasswordRevealingTextBox()
    {
        Content = _box;
        _box.PasswordChanged += (_, _) => Password = _box.Password;
    }

    public static readonly DependencyProperty PasswordProperty =
        DependencyProperty.Register(nameof(Password), typeof(string), typeof(PasswordRevealingTextBox), new PropertyMetadata(string.Empty,
            (d, e) =>
            {
                var box = ((PasswordRevealingTextBox)d)._box;
                if (box.Password != (string)e.NewValue) box.Password = (string)e.NewValue ?? string.Empty;
            }));

    public static readonly DependencyProperty IsPasswordRevealingProperty =
        DependencyProperty.Register(nameof(IsPasswordRevealing), typeof(bool), typeof(PasswordRevealingTextBox), new PropertyMetadata(false,
            (d, e) => ((PasswordRevealingTextBox)d)._box.PasswordRevealMode = (bool)e.NewValue ? PasswordRevealMode.Visible : PasswordRevealMode.Peek));

    public string Password
    {
        get => (string)GetValue(PasswordProperty);
        set => SetValue(PasswordProperty, value);
    }

    public bool IsPasswordRevealing
    {
        get => (bool)GetValue(IsPasswordRevealingProperty);
        set => SetValue(IsPasswordRevealingProperty, value);
    }
}
