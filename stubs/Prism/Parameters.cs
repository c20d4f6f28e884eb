// Stand-in for Prism.Forms written for this project: key/value parameters for navigation and dialogs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Common
{
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
    }

    /// <summary>Ordered list of key/value pairs; supports collection initializers { { "key", value } }.</summary>
    public abstract class ParametersBase : IParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        /// <summary>The value of the first entry with the key, converted to T; default(T) when missing or null.</summary>
        public T GetValue<T>(string key) => ConvertTo<T>(this[key]);

        /// <summary>The value as T: cast when it is one, else converted (e.g. "42" to int); default(T) for null.</summary>
        internal static T ConvertTo<T>(object value)
        {
            if (value == null)
                return default(T);
            if (value is T typed)
                return typed;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
