using System.Collections.Generic;

namespace BelneVel.Common.Technology.Common.Injection
{
    /// <summary>
    /// Named objects handed to injection methods.
    /// </summary>
    public class InjectionParameters : Dictionary<string, object>
    {
        /// <summary>
        /// The parameter of the given name as T, or default(T) when it is missing or of another type.
        /// </summary>
        public T Get<T>(string name)
        {
            object value;
            return this.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }
    }
}
