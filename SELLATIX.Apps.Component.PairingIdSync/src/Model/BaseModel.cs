using System.Runtime.CompilerServices;
using Component.Contracts;

namespace SELLATIX.Apps.Component.PairingIdSync.Model
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged when a property really changes.
    /// </summary>
    public class BaseModel : PropertyChangedBase
    {
        /// <summary>
        /// Sets the field and raises PropertyChanged; returns false when the value is unchanged.
        /// </summary>
        protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(ref backingField, value, propertyName);
        }
    }
}
