/*
 * Case-insensitive name-to-value store for transformation parameters. Set overwrites by name;
 * every getter treats a missing name and a value of another type alike, then falls back to a
 * default, throws, or reports false, depending on the overload.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.TransformationService
{
    public class TransformationParameters : ITransformationParameters
    {
        public int Count
        {
            get { return values.Count; }
        }

        public void Set<T>([NotNull] string parameterName, T value)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            values[parameterName] = value;
        }

        public bool Contains([NotNull] string parameterName)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            return values.ContainsKey(parameterName);
        }

        public T Get<T>(string parameterName)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            // Uses a throwing fallback, so a missing or wrongly typed parameter raises
            // ArgumentException instead of returning a default.
            return Get<T>(parameterName, () => { throw new ArgumentException("Parameter " + parameterName + " not found.", parameterName); });
        }

        /// <summary>
        /// The factory runs only when no usable value exists. Example: after
        /// Set("SuppressFileDelete", true), Get&lt;bool&gt;("suppressfiledelete", ...) returns
        /// true, while Get&lt;int&gt; for the same name runs the factory.
        /// </summary>
        public T Get<T>([NotNull] string parameterName, Func<T> defaultValue)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            object value;
            // A stored null fails the is-test, so it also falls back to the default.
            if (values.TryGetValue(parameterName, out value) && value is T)
            {
                return (T) value;
            }

            return defaultValue();
        }

        public T Get<T>([NotNull] string parameterName, T defaultValue)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            return Get(parameterName, () => defaultValue);
        }

        public bool TryGet<T>([NotNull] string parameterName, out T value)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            object obj;
            if (values.TryGetValue(parameterName, out obj) && obj is T)
            {
                value = (T) obj;
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// OrdinalIgnoreCase makes names that differ only in case share one entry.
        /// </summary>
        private readonly Dictionary<string, object> values =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }
}
