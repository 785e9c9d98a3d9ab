// Stand-in for the AsyncAwaitBestPractices.MVVM package, which is not served here: the command
// that runs a task with its parameter.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM
{
    public interface IAsyncCommand<in T> : ICommand
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>
    /// Runs <c>execute</c> with the parameter each time the command is executed; it can always
    /// execute. A parameter of another type is passed as default(T).
    /// </summary>
    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public Task ExecuteAsync(T parameter) => _execute(parameter);

        public void Execute(object parameter) => ExecuteAsync(parameter is T typed ? typed : default).SafeFireAndForget();
    }
}
