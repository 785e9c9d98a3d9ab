using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DRALADEX.Navigation.MVVM
{
    /// <summary>
    /// Base of the screen models: raises PropertyChanged when a property really changes.
    /// </summary>
    public abstract class PropertyChangedHandlerBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return false;
            }
            backingField = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
