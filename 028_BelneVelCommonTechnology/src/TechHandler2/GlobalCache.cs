using System.Collections.Generic;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// A shared dictionary of values with string keys.
    /// </summary>
    public class GlobalCache : Dictionary<string, object>
    {
        /// <summary>
        /// Adds the key value pair or overwrites it, if the key is already existing.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void AddOrChange(string key, object value)
        {
            if (ContainsKey(key))
            {
                this[key] = value;
            }
            else
            {
                Add(key, value);
            }
        }

        /// <summary>
        /// Gets the value by key.
        /// </summary>
        /// <param name="key">The key.</param>
        public T GetValue<T>(string key)
        {
            // This throws KeyNotFoundException for a missing key and InvalidCastException for a
            // wrong type.
            return (T)this[key];
        }
    }
}
