using System;

namespace Component.Contracts.Models
{
    /// <summary>
    /// Carries the id of the changed setting and a reader that converts its new value.
    /// </summary>
    public class ConfigurationChangedEventArgs : EventArgs
    {
        private readonly Func<Type, object> _readValue;

        public ConfigurationChangedEventArgs(string id, Func<Type, object> readValue)
        {
            Id = id;
            _readValue = readValue;
        }

        public string Id { get; }

        /// <summary>
        /// True when the change is of <paramref name="key"/>; the value is then converted to T.
        /// </summary>
        public bool TryGetValue<T>(ConfigurationKey<T> key, out T value)
        {
            if (key == null || key.Id != Id)
            {
                value = default(T);
                return false;
            }
            value = (T)_readValue(typeof(T));
            return true;
        }
    }
}
