using System.Windows.Input;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls;

/// <summary>
/// Tooltip-and-flyout explanation for a button disabled because its command cannot run.
/// The reason prefers the command's own <see cref="UICommandBase.DisabledReason"/>, falling back to
/// the button's, then to a generic line. The button's own tooltip is restored when it becomes
/// available again.
/// </summary>
internal sealed class CommandUnavailabilityPresenter
{
	private readonly FrameworkElement _owner;
	private object? _ownTooltip;
	private bool _hasStoredOwnTooltip;

	internal CommandUnavailabilityPresenter(FrameworkElement owner) => _owner = owner;

	private static string? GenericReason =>
		SafeResourceLoader.Instance.GetString("CommandUnavailability_Reason_Generic");

	/// <summary>
	/// A whitespace-only reason counts as missing. GenericReason is nullable, so callers must still
	/// handle a null result.
	/// </summary>
	internal static string? ResolveReason(ICommand? command, string? buttonReason)
	{
		if (command is UICommandBase uiCommand && !string.IsNullOrWhiteSpace(uiCommand.DisabledReason))
			return uiCommand.DisabledReason;

		if (!string.IsNullOrWhiteSpace(buttonReason))
			return buttonReason;

		return GenericReason;
	}

	internal void UpdateToolTip(bool isUnavailable, string? reason)
	{
		if (isUnavailable)
		{
			// Store the caller's tooltip once, so it can be handed back when availability returns.
			if (!_hasStoredOwnTooltip)
			{
				_ownTooltip = ToolTipService.GetToolTip(_owner);
				_hasStoredOwnTooltip = true;
			}

			// Repeated calls while unavailable only replace the shown reason. The stored tooltip
			// stays the one captured first.
			ToolTipService.SetToolTip(_owner, reason);
		}
		else if (_hasStoredOwnTooltip)
		{
			ToolTipService.SetToolTip(_owner, _ownTooltip);
			// Clearing the flag lets the next unavailable spell capture the tooltip afresh,
			// including any change made in between.
			_hasStoredOwnTooltip = false;
			_ownTooltip = null;
		}
	}

	internal void ShowExplanation(string reason)
	{
		var explanation = new TextBlock { Text = reason, TextWrapping = TextWrapping.Wrap, MaxWidth = 280 };

		// A new flyout is built on each call and no reference is kept to it.
		new Flyout { Content = explanation }.ShowAt(_owner);
	}
}
