/*
 * Lets a binding close the flyout: when IsOpened turns false the flyout is hidden, but turning it
 * true again does not show it.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.Framework.WinUI.Controls;

public class CloseableFlyout : Flyout
{
	/// <summary>
	/// Defaults to true, so the first false that is assigned hides the flyout.
	/// </summary>
	public static readonly DependencyProperty IsOpenedProperty =
		DependencyProperty.Register(nameof(IsOpened), typeof(bool), typeof(CloseableFlyout),
			new PropertyMetadata(true, OnOpenedChanged));

	public bool IsOpened
	{
		get => (bool)GetValue(IsOpenedProperty);
		set => SetValue(IsOpenedProperty, value);
	}

	private static void OnOpenedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		if (d is not CloseableFlyout ctrl) return;
		if (!ctrl.IsOpened) ctrl.Hide();
	}
}
