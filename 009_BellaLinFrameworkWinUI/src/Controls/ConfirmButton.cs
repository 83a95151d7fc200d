/*
 * Button that restyles itself for two states. While AwaitsConfirmation is true it shows white on
 * red and grows by 2 on each side. While HasBeenExecuted is true it shows white on green with a
 * larger font. An observer created in the constructor drives AwaitsConfirmation from the bound
 * command. The look captured in OnApplyTemplate is the baseline that both callbacks restore when
 * their flag turns false.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using BellaLin.Framework.WinUI.Commands;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.Framework.WinUI.Controls;

public class ConfirmButton : Button
{
	public ConfirmButton()
	{
		// While the button is loaded, the observer keeps AwaitsConfirmation in step with the bound
		// command's armed state for the current CommandParameter.
		_confirmationObserver = new ConfirmationStateObserver(this, armed => AwaitsConfirmation = armed);
	}

	protected override void OnApplyTemplate()
	{
		base.OnApplyTemplate();
		// Both state callbacks restore these values, so a reset before the template is applied
		// would assign the field defaults.
		this._cachedMargin = this.Margin;
		this._cachedForeground = this.Foreground;
		this._cachedFontSize = this.FontSize;
		this._cachedBackground = this.Background;
	}

	protected Thickness _cachedMargin;

	protected Brush? _cachedForeground;

	protected Brush? _cachedBackground;
	protected double _cachedFontSize;

	public static readonly DependencyProperty AwaitsConfirmationProperty =
		DependencyProperty.Register("AwaitsConfirmation", typeof(bool), typeof(ConfirmButton),
			new PropertyMetadata(false, ConfirmationChanged));

	/// <summary>
	/// Tints the button while its command is armed. Callers that tint the button themselves set
	/// this to false.
	/// </summary>
	public static readonly DependencyProperty TintsBackgroundWhenArmedProperty =
		DependencyProperty.Register("TintsBackgroundWhenArmed", typeof(bool), typeof(ConfirmButton),
			new PropertyMetadata(true));

	public bool AwaitsConfirmation
	{
		get => (bool)GetValue(AwaitsConfirmationProperty);
		set => SetValue(AwaitsConfirmationProperty, value);
	}

	public bool TintsBackgroundWhenArmed
	{
		get => (bool)GetValue(TintsBackgroundWhenArmedProperty);
		set => SetValue(TintsBackgroundWhenArmedProperty, value);
	}

	private static void ConfirmationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		var buttonControl = d as ConfirmButton;
		if (buttonControl is null) return;

		// Hand-managed callers tint the button themselves.
		if (!buttonControl.TintsBackgroundWhenArmed) return;

		if (e.NewValue is true)
		{
			buttonControl.Foreground = new SolidColorBrush(Colors.White);
			buttonControl.Background = new SolidColorBrush(Colors.Red);
			// Lowering every margin side by 2 widens the button outward by 2 on each side; a
			// margin of 4 becomes 2. Turning the flag off restores the cached margin rather than
			// adding 2 back.
			buttonControl.Margin = new Thickness(buttonControl.Margin.Left - 2,
				buttonControl.Margin.Top - 2, buttonControl.Margin.Right - 2,
				buttonControl.Margin.Bottom - 2);
		}
		else
		{
			buttonControl.Foreground = buttonControl._cachedForeground;
			buttonControl.Background = buttonControl._cachedBackground;
			buttonControl.Margin = buttonControl._cachedMargin;
		}
	}

	private readonly ConfirmationStateObserver _confirmationObserver;

	public static readonly DependencyProperty HasBeenExecutedProperty =
		DependencyProperty.Register("HasBeenExecuted", typeof(bool),
			typeof(ConfirmButton), new PropertyMetadata(false, OnExecuted));

	public bool HasBeenExecuted
	{
		get { return (bool)GetValue(HasBeenExecutedProperty); }
		set { SetValue(HasBeenExecutedProperty, value); }
	}

	private static void OnExecuted(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		var exportButtonControl = d as ConfirmButton;
		if (exportButtonControl is null) return;

		if (e.NewValue is true)
		{
			exportButtonControl.Foreground = new SolidColorBrush(Colors.White);
			exportButtonControl.Background = new SolidColorBrush(Colors.Green);
			// The resource value is unboxed directly, so it must be a double.
			exportButtonControl.FontSize =
				(double)Application.Current.Resources["BcsFontSizeXXL"];
		}
		else
		{
			exportButtonControl.Foreground = exportButtonControl._cachedForeground;
			exportButtonControl.Background = exportButtonControl._cachedBackground;
			
			// A zero cache means the template was never applied, so the current font size is kept.
			if (exportButtonControl._cachedFontSize > 0)
			{
				exportButtonControl.FontSize = exportButtonControl._cachedFontSize;
			}
		}
	}
}
