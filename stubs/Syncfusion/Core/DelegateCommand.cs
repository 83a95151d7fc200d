// Stands in for the command type of the Syncfusion WinUI core (Syncfusion.UI.Xaml.Core DelegateCommand) that 008's
// calendar header buttons use and no folder holds; the library needs a paid licence and is not served.
using System.Windows.Input;

namespace Syncfusion.UI.Xaml.Core
{
    /// <summary>A command that runs the given action, when the given check allows it.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object?> execute;
        private readonly Func<object?, bool> canExecute;

        public DelegateCommand(Action<object?> execute, Func<object?, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) => this.canExecute(parameter);

        public void Execute(object? parameter) => this.execute(parameter);
    }
}
