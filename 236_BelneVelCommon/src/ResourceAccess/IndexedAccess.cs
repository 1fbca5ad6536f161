using System;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Indexer over a lookup function, so that bindings can write <c>Strings[Key]</c>.
    /// </summary>
    public class IndexedAccess<T>
    {
        private readonly Func<string, T> lookup;

        public IndexedAccess(Func<string, T> lookup)
        {
            this.lookup = lookup ?? throw new ArgumentNullException("lookup");
        }

        public T this[string key]
        {
            get { return this.lookup(key); }
        }
    }
}
