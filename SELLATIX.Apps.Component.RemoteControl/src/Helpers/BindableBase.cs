using System.Runtime.CompilerServices;
using Component.Contracts;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    /// <summary>
    /// Base of the bindable models and view models: raises PropertyChanged when a property
    /// changes.
    /// </summary>
    public abstract class BindableBase : PropertyChangedBase
    {
        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the field; returns
        /// whether it did.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(ref field, value, propertyName);
        }
    }
}
