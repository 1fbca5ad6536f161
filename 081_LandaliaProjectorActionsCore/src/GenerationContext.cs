/*
 * Keeps objects keyed by type in a tree of contexts. A lookup that misses locally falls back to
 * each parent in turn, and yields the default when none of them has the value. Only the root
 * stores the id map, so SetGlobal and Get with an id reach that one map from any child. Disposing
 * a child removes it from its parent's Children list and clears its values.
 */
using System;
using System.Collections.Generic;

namespace Landalia.Projector.ActionsCore
{
    public class GenerationContext : IGenerationContext
    {
        private bool disposed;

        public GenerationContext()
            : this(true)
        {
        }

        private GenerationContext(GenerationContext parentContext)
            : this(false)
        {
            ParentContext = parentContext;
        }

        private GenerationContext(bool isRoot = true)
        {
            Children = new List<IGenerationContext>();
            Values = new Dictionary<Type, object>();
            if (isRoot)
            {
                Set(new IdMapp());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Set<T>(T value)
        {
            // The key is the compile-time T, not the object's runtime type. Add throws if this
            // context already holds a value for T, but a child may still hide a parent's value.
            Values.Add(typeof(T), value);
        }

        public void SetGlobal<T>(string id, T value)
        {
            Get<IdMapp>()[id] = value;
        }

        public T Get<T>(string id)
        {
            if (Get<IdMapp>().TryGetValue(id, out var value))
            {
                return (T)value;
            }
            // An unknown id gives default(T), for example null or 0, instead of throwing.
            return default(T);
        }

        public IGenerationContext CreateChildContext()
        {
            var child = new GenerationContext(this);
            Children.Add(child);
            return child;
        }

        public T Get<T>()
        {
            if (Values.TryGetValue(typeof(T), out var value))
            {
                return (T)value;
            }
            if (ParentContext != null)
            {
                return ParentContext.Get<T>();
            }
            return default;
        }

        public IList<IGenerationContext> Children { get; }

        internal GenerationContext ParentContext { get; }

        internal Dictionary<Type, object> Values { get; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    ParentContext?.Children.Remove(this);
                    Values.Clear();
                }
            }
            disposed = true;
        }

        private class IdMapp : Dictionary<string, object>
        {
        }
    }
}
