/*
 * Command contracts built on the platform ICommand: a typed variant, async variants, and
 * ExecutionProbe, a reusable "can execute" part that a command can hand CanExecute and
 * CanExecuteChanged to. IAsyncCommand<T> joins the async and typed forms, so one object exposes
 * both ExecuteAsync overloads.
 */
using System;
using System.Threading.Tasks;

namespace Component.Contracts.Commands
{
    /// <summary>
    /// A bindable command.
    /// </summary>
    public interface ICommand : System.Windows.Input.ICommand
    {
    }

    public interface ICommand<in T> : ICommand
    {
        bool CanExecute(T parameter);

        void Execute(T parameter);
    }

    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }

    public interface IAsyncCommand<in T> : IAsyncCommand, ICommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>
    /// The "can execute" half of a command: a probe (none: always) and its change event.
    /// </summary>
    public class ExecutionProbe<T>
    {
        private readonly Predicate<T> _canExecute;

        public ExecutionProbe(Predicate<T> canExecute)
        {
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter)
        {
            // A null predicate means no restriction, so CanExecute is then true for every
            // parameter. For example, new ExecutionProbe<int>(null).CanExecute(5) gives true.
            return _canExecute == null || _canExecute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
