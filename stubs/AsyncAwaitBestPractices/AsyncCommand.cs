// Stand-in for the AsyncAwaitBestPractices.MVVM package, which is not served here: a bindable
// command that runs a task.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
    }

    /// <summary>
    /// Runs <c>execute</c> each time the command is executed; it can always execute.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public Task ExecuteAsync() => _execute();

        public async void Execute(object parameter) => await ExecuteAsync();
    }
}
