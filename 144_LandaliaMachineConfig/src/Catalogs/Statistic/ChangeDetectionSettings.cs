using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Statistic
{
    /// <summary>
    /// Settings for deep comparison of two messages.
    /// </summary>
    public class ChangeDetectionSettings
    {
        /// <summary>
        /// Keyed by the list field's descriptor. Change looks matchers up with its own Field, so a
        /// matcher applies only under that same descriptor.
        /// </summary>
        private readonly Dictionary<FieldDescriptor, Func<IMessage, IMessage, bool>> listMatcher;

        /// <summary>
        /// Creates a new instance of the <see cref="ChangeDetectionSettings"/> class.
        /// </summary>
        public ChangeDetectionSettings()
        {
            this.listMatcher = new Dictionary<FieldDescriptor, Func<IMessage, IMessage, bool>>();
        }

        /// <summary>
        /// Gets readonly info about were list-matcher are registered.
        /// </summary>
        public IReadOnlyDictionary<FieldDescriptor, Func<IMessage, IMessage, bool>> ListMatcher => this.listMatcher;

        /// <summary>
        /// Registers a equals method that is custom used to detect matching elements in lists.
        /// </summary>
        /// <typeparam name="T">The type of the items of the list.</typeparam>
        /// <param name="field">The field of the list.</param>
        /// <param name="equals">The criteria (the equals method) for matching two items.</param>
        /// <exception cref="ArgumentException">Field {fieldname} is not a repeated field.</exception>
        public void RegisterListMatcher<T>(FieldDescriptor field, Func<T, T, bool> equals) where T : IMessage
        {
            // Only repeated fields can carry a matcher.
            if(!field.IsList()) throw new ArgumentException($"Field {field.FullName} is not a repeated field.");

            // Dictionary.Add throws ArgumentException if the field already has a matcher. The
            // wrapper casts entries to T, so entries of another type throw InvalidCastException
            // during comparison.
            this.listMatcher.Add(field, (m1, m2) => equals((T)m1, (T)m2));
        }
    }
}
