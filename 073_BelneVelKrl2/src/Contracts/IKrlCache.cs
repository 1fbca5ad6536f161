using System;

namespace BelneVel.Krl2.Contracts
{
     /// <summary>
     /// This cache stores calculated values that are bound to a specific node.
     /// </summary>
    internal interface IKrlCache
    {
        bool TryGetCachedValue<T>(IKrlNode node, string key, out T value);
        void AddCachedValue(IKrlNode node, string key, object value);
        /// <summary>
        /// Returns the stored value if present; otherwise calls create and stores its result.
        /// </summary>
        T GetOrAdd<T>(IKrlNode node, string key, Func<T> create);
    }
}
