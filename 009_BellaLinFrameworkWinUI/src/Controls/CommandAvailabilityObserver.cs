using System;
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace BellaLin.Framework.WinUI.Controls;

/// <summary>
/// A button's view of command readiness. Observes the button's Command and its CanExecuteChanged
/// event, and combines the hosting gate with the command's own CanExecute. When either says no, the
/// bound command is parked (Button.Command is set to null) so the button neither subscribes to nor
/// executes it; when both allow it again, the parked command is restored. The combined outcome is
/// reported through the supplied callback.
/// </summary>
internal sealed class CommandAvailabilityObserver
{
	private readonly ButtonBase _button;
	private readonly Func<bool> _hostGate;
	private readonly Action<bool> _applyState;
	private ICommand? _observedCommand;
	private ICommand? _detachedCommand;
	private bool _isSwappingCommand;

	/// <summary>
	/// <paramref name="hostGate"/> reports whether hosting permits the button to be enabled at all;
	/// <paramref name="applyState"/> receives the combined availability.
	/// </summary>
	internal CommandAvailabilityObserver(
		ButtonBase button,
		Func<bool> hostGate,
		Action<bool> applyState)
	{
		_button = button ?? throw new ArgumentNullException(nameof(button));
		_hostGate = hostGate ?? throw new ArgumentNullException(nameof(hostGate));
		_applyState = applyState ?? throw new ArgumentNullException(nameof(applyState));

		// The CanExecuteChanged subscription lives only while the button is in the live tree.
		button.Loaded += (_, _) => Attach();
		button.Unloaded += (_, _) => Detach();

		// Rebinding the command re-attaches the observer. Our own park/restore swaps are told apart
		// by _isSwappingCommand.
		button.RegisterPropertyChangedCallback(
			ButtonBase.CommandProperty,
			(s, dp) =>
			{
				// Park and restore write Button.Command themselves. Without this guard, each swap
				// would call back into Attach and Reevaluate.
				if (_isSwappingCommand) return;

				Attach();
			});
	}

	/// <summary>
	/// The command availability is judged by: the parked command if there is one, otherwise the
	/// observed one.
	/// </summary>
	internal ICommand? Command => _detachedCommand ?? _observedCommand;

	/// <summary>
	/// Combines the hosting gate with the command's own <see cref="ICommand.CanExecute"/>. When both
	/// allow it, a parked command is restored; otherwise the bound command is parked.
	/// </summary>
	internal void Reevaluate()
	{
		var command = Command;
		// A missing command counts as allowed, so the host gate alone decides. The parameter is
		// read from the button on each call.
		var commandAllows = command?.CanExecute(_button.CommandParameter) ?? true;
		var allowed = _hostGate() && commandAllows;

		if (allowed)
			Reattach(command);
		else
			Park(command);

		// Reported on every evaluation, even when the outcome has not changed.
		_applyState(allowed);
	}

	private void Attach()
	{
		// Unhook the previous command first, so a rebind never leaves a handler on the old command
		// or subscribes twice.
		DetachCommandEvent();

		// A parked command stays the observed one across re-attaching, unless a new command was bound.
		_observedCommand = _button.Command ?? _detachedCommand;
		_detachedCommand = null;
		if (_observedCommand is not null)
			_observedCommand.CanExecuteChanged += OnCanExecuteChanged;

		Reevaluate();
	}

	private void Detach()
	{
		// Restore a parked command so the button leaves the tree with its binding intact.
		Reattach(Command);
		DetachCommandEvent();
		_observedCommand = null;
	}

	private void DetachCommandEvent()
	{
		if (_observedCommand is null) return;

		_observedCommand.CanExecuteChanged -= OnCanExecuteChanged;
	}

	private void Park(ICommand? command)
	{
		// Parking twice does nothing, so the first parked command is kept. A null command has
		// nothing to park.
		if (command is null || _detachedCommand is not null) return;

		_detachedCommand = command;
		SetButtonCommand(null);
	}

	private void Reattach(ICommand? command)
	{
		// With nothing parked, the button still wears its command, so there is nothing to write
		// back.
		if (_detachedCommand is null) return;

		_detachedCommand = null;
		SetButtonCommand(command);
	}

	private void SetButtonCommand(ICommand? command)
	{
		_isSwappingCommand = true;
		// The finally block clears the flag even if the setter throws, so later outside rebinds
		// are still noticed.
		try
		{
			_button.Command = command;
		}
		finally
		{
			_isSwappingCommand = false;
		}
	}

	private void OnCanExecuteChanged(object? sender, EventArgs e)
	{
		Reevaluate();
	}
}
