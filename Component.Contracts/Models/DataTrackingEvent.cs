/*
 * Holds an analytics event's name and its properties in the order they were added. Add returns the
 * event itself so calls chain, and because the class is enumerable with an Add method, collection
 * initializer syntax like new DataTrackingEvent("x") { { "a", 1 } } also works.
 */
using System.Collections;
using System.Collections.Generic;

namespace Component.Contracts.Models
{
    /// <summary>
    /// A named analytics event with key/value properties.
    /// </summary>
    public class DataTrackingEvent : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _properties = new List<KeyValuePair<string, object>>();

        public DataTrackingEvent(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; }

        public IReadOnlyList<KeyValuePair<string, object>> Properties => _properties;

        /// <summary>
        /// Each call appends a pair; an existing key is not checked, so a repeated key gives two
        /// entries.
        /// </summary>
        public DataTrackingEvent Add(string key, object value)
        {
            _properties.Add(new KeyValuePair<string, object>(key, value));
            return this;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Pairs print in KeyValuePair form, e.g. event "Open" with ("a", 1) gives "Open [a, 1]".
        /// </summary>
        public override string ToString() => $"{EventName} {string.Join(", ", _properties)}";
    }
}
