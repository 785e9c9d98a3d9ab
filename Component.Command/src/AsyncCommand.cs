/*
 * Lets a command return a task that callers can await, while the synchronous Execute from Command
 * still works. ExecuteAsync checks the probe first and returns an already completed task when the
 * probe refuses. The generic form casts each object parameter to T.
 */
using System;
using System.Threading.Tasks;

namespace Component.Command
{
    public class AsyncCommand : Command,
        Contracts.Commands.IAsyncCommand
    {
        public AsyncCommand(Func<object, Task> execute, Predicate<object> canExecute = null) : base(execute, canExecute) { }

        public Task ExecuteAsync(object parameter)
        {
            // The stored delegate returns object, so the cast recovers the Task the constructor's
            // function produced.
            return CanExecute(parameter) ? (Task) execute(parameter) : Task.CompletedTask;
        }
    }

    public class AsyncCommand<T> : AsyncCommand, Contracts.Commands.IAsyncCommand<T>
    {
        public AsyncCommand(Func<T, Task> execute, Predicate<T> canExecute = null) : base(
            o => execute(CastToT(o)), canExecute == null ? (Predicate<object>) null : o => canExecute(CastToT(o)))
        { }

        static T CastToT(object o)
        {
            // A null parameter becomes default(T), so a value-type T gets its zero value instead
            // of failing to unbox.
            return o != null ? (T)o : default(T);
        }

        public bool CanExecute(T parameter)
        {
            return base.CanExecute(parameter);
        }

        public async void Execute(T parameter)
        {
            await ExecuteAsync(parameter);
        }

        public Task ExecuteAsync(T parameter)
        {
            return CanExecute(parameter) ? (Task)execute(parameter) : Task.CompletedTask;
        }
    }
}
