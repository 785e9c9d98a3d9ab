/*
 * Adapts a parameterless action and a predicate to ICommand. CanExecute and Execute ignore the
 * command parameter and simply call the supplied delegates.
 */
namespace Component.Wellbeing.Data.DeviceReadout.ViewModels;

using System;
using System.Windows.Input;

public class Command : ICommand
{
    private readonly Action _execute;
    private readonly Func<bool> _canExecute;

    public Command(Action execute, Func<bool> canExecute)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
        return _canExecute();
    }

    public void Execute(object parameter)
    {
        _execute();
    }

    public event EventHandler CanExecuteChanged;
}
