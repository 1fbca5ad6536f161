/*
 * Carries the caret line, column, file path and current word of a refactoring request. Service
 * lookups go to an optional inner provider, and the result is null when there is none. It also
 * keeps a per-context cache, so a value requested under the same key is built only once.
 */
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Default implementation of the refactoring context that wraps a service provider for a more strongly typed access.
    /// </summary>
    public class RefactoringContext : IRefactoringContext, System.IServiceProvider
    {
        private readonly System.IServiceProvider provider;
        /// <summary>
        /// Keys are compared ordinally while ignoring case, so "Decl" and "decl" share one entry.
        /// </summary>
        private readonly Dictionary<string, object> cachedValues = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        public RefactoringContext(System.IServiceProvider provider, int line, int column, string path, string currentWord)
        {
            this.provider = provider;
            this.Line = line;
            this.Column = column;
            this.Path = path;
            this.CurrentWord = currentWord;
        }

        public int Line { get; private set; }

        public int Column { get; private set; }

        public string Path { get; private set; }

        public virtual T GetService<T>()
        {
            // With no provider the null result is cast to T, and for a value type T that cast
            // throws.
            return (T)this.GetService(typeof(T));
        }

        public T GetCached<T>([NotNull] string key, [NotNull] System.Func<T> factoryMethod)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }

            if (factoryMethod == null)
            {
                throw new System.ArgumentNullException("factoryMethod");
            }

            object value;
            // The factory runs only when the key is missing. Its result is stored even when it is
            // null, so later calls with that key return it without calling the factory again.
            if (!this.cachedValues.TryGetValue(key, out value))
            {
                value = factoryMethod();
                this.cachedValues[key] = value;
            }

            return (T)value;
        }

        public string CurrentWord { get; private set; }

        /// <summary>
        /// Returns the extension including the dot, so "prog.src" gives ".src". It is empty when
        /// Path has no extension.
        /// </summary>
        public string DocumentType { get { return System.IO.Path.GetExtension(Path); } }

        public object GetService(System.Type serviceType)
        {
            if (this.provider == null)
            {
                return null;
            }

            return this.provider.GetService(serviceType);
        }
    }
}
