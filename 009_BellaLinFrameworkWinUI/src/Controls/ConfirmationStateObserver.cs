using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using BellaLin.Framework.WinUI.Commands;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace BellaLin.Framework.WinUI.Controls;

/// <summary>
/// Mirrors an observable command's confirmation state onto a button, so the state follows the
/// command instead of a field. The subscription lives only while the button is loaded.
/// </summary>
internal sealed class ConfirmationStateObserver
{
	private readonly ButtonBase _button;
	private readonly Action<bool> _applyState;
	private UICommandBase? _observedCommand;

	internal ConfirmationStateObserver(ButtonBase button, Action<bool> applyState)
	{
		_button = button;
		_applyState = applyState;

		button.Loaded += (_, _) => Attach();
		button.Unloaded += (_, _) => Detach();

		// Binding or unbinding the command while the button is already loaded must re-point the
		// subscription, or the button keeps listening to a command it no longer wears.
		button.RegisterPropertyChangedCallback(
			ButtonBase.CommandProperty,
			(s, dp) =>
			{
				if (_button.IsLoaded) Attach();
			});
	}

	private void Attach()
	{
		// Unsubscribe first, so a rebind never leaves a handler on the previous command.
		Detach();

		_observedCommand = _button.Command as UICommandBase;
		// A command that is not a UICommandBase carries no confirmation state. The button's state
		// is then left as it was.
		if (_observedCommand is null) return;

		_observedCommand.PropertyChanged += OnCommandPropertyChanged;
		ApplyState();
	}

	private void ApplyState()
	{
		// Only reached while a command is observed, because Detach removes the handler before
		// clearing the field.
		_applyState(_observedCommand!.IsArmedFor(_button.CommandParameter));
	}

	private void Detach()
	{
		if (_observedCommand is null) return;

		_observedCommand.PropertyChanged -= OnCommandPropertyChanged;
		_observedCommand = null;
	}

	private void OnCommandPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			// Other property changes are ignored.
			case nameof(UICommandBase.AwaitsConfirmation):
			case nameof(UICommandBase.ArmedParameter):
				ApplyState();
				break;
		}
	}
}
