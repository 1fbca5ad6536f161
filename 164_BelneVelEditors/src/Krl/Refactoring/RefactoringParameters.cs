/*
 * Stores refactoring parameters in a name-keyed bag that callers build by chaining AddParameter.
 * The overloads without a name use the type's short name as the key, so one value per type can be
 * stored and fetched without naming it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.Refactoring
{
    public class RefactoringParameters : IRefactoringParameters
    {
        /// <summary>
        /// OrdinalIgnoreCase makes "NewName" and "newname" the same key, both when adding and when
        /// looking up.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public T GetValue<T>(string name)
        {
            // A missing key or a value of another type throws an ArgumentException through
            // ThrowOnMissing.
            return GetValue(name, () => ThrowOnMissing<T>(name));
        }

        public T GetValue<T>()
        {
            // typeof(T).Name is the unqualified name, so GetValue<string>() looks up "String".
            string name = typeof(T).Name;
            return GetValue<T>(name);
        }

        public T GetValue<T>(Func<T> defaultValue)
        {
            string name = typeof(T).Name;
            return GetValue(name, defaultValue);
        }

        public T GetValue<T>([NotNull] string name, [NotNull] Func<T> defaultValue)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (defaultValue == null)
            {
                throw new ArgumentNullException("defaultValue");
            }

            object value;
            // A stored value of the wrong type, or a stored null, fails the `is T` test and falls
            // through to the default.
            if (values.TryGetValue(name, out value) && value is T)
            {
                var convertedValue = (T) value;
                return convertedValue;
            }

            return defaultValue();
        }

        public T GetValue<T>(string name, T defaultValue)
        {
            object value;
            if (values.TryGetValue(name, out value))
            {
                // Unlike the Func overload, this one casts directly, so a value of the wrong type
                // throws InvalidCastException instead of falling back to the default.
                return (T) value;
            }

            return defaultValue;
        }

        public bool Contain<T>(string name)
        {
            object value;
            // As with GetValue, a stored null or a value of another type counts as absent.
            return values.TryGetValue(name, out value) && value is T;
        }

        public bool Contain<T>()
        {
            return Contain<T>(typeof(T).Name);
        }

        public bool Contain(string name)
        {
            return values.ContainsKey(name);
        }

        public RefactoringParameters AddParameter<T>(string name, T value)
        {
            // Dictionary.Add throws on a duplicate name, including one that differs only in case.
            // Returning this allows chained calls.
            this.values.Add(name, value);
            return this;
        }

        public RefactoringParameters AddParameter<T>(T value)
        {
            return this.AddParameter(typeof (T).Name, value);
        }

        /// <summary>
        /// Declared as returning T so it can serve as the Func&lt;T&gt; default in GetValue; it
        /// never actually returns.
        /// </summary>
        private T ThrowOnMissing<T>(string parameterName)
        {
            throw new ArgumentException("The parameter with name " + parameterName + " could not be found.");
        }
    }
}
