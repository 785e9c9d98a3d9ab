using System;
using Component.Contracts.Commands;

namespace Component.Command
{
    /// <summary>
    /// Basic class implementing semantics of the Command pattern.
    /// Encapsulates an action (execute) as well as a probe (can execute) determining if action can be performed on a specific binding context.
    /// binding to button or menu items provides GUI automation and additionally if probe returns false the bound GUI element is automatically disabled.
    /// </summary>
    public class Command : ExecutionProbe<object>, ICommand
    {
        /// <summary>
        /// Shared by every variant. Void actions leave null as the result, and async variants store
        /// their Task here and cast it back.
        /// </summary>
        protected readonly Func<object, object> execute;

        /// <summary>
        /// Constructor requiring an action to execute. The action takes as a parameter the DataContext of the binding context.
        /// Optionaaly a probe can be provided to allow additional control on whether or not the bound GUI element is enabled.
        /// </summary>
        public Command(Func<object, object> execute, Predicate<object> canExecute = null) : base(canExecute) { this.execute = execute; }
        public Command(Action<object> target, Predicate<object> probe = null) : base(probe) { execute = o => { target(o); return (object)null; }; }

        /// <summary>
        /// When the probe rejects the parameter the action is skipped without notice, and any
        /// result is discarded.
        /// </summary>
        public void Execute(object parameter) { if (CanExecute(parameter)) execute(parameter); }
    }

    /// <summary>
    /// Typed Command class
    /// Using typed object as parameter for execution and probe methods
    /// </summary>
    public class Command<T> : Command, ICommand<T>
    {
        /// <summary>
        /// A missing probe is passed on as null rather than being wrapped.
        /// </summary>
        public Command(Action<T> execute, Predicate<T> canExecute = null) : base(
            o => execute(CastToT(o)), canExecute == null ? (Predicate<object>) null : o => canExecute(CastToT(o))) { }

        /// <summary>
        /// Null maps to default(T), and mismatched types throw InvalidCastException.
        /// </summary>
        static T CastToT(object o) { return o != null ? (T)o : default(T); }

        public bool CanExecute(T parameter) { return base.CanExecute(parameter); }

        public virtual void Execute(T parameter) { base.Execute(parameter); }
    }
}
