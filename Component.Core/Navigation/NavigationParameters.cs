using System.Collections.Generic;
using Component.Contracts.Models;

namespace Component.Core.Navigation
{
    /// <summary>
    /// Values handed to a view on navigation; a value is found only under its key and type.
    /// </summary>
    public class NavigationParameters : INavigationParameters
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            _values[key] = value;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (_values.TryGetValue(key, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
