using Component.Contracts;

namespace DRALADEX.Navigation.MVVM
{
    /// <summary>
    /// Base of the debug pages' screen models: raises PropertyChanged when a property really
    /// changes.
    /// </summary>
    public abstract class PropertyChangedHandlerBase : PropertyChangedBase
    {
    }
}
