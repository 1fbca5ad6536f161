namespace BelneVel.MadaConfiguration.Interfaces
{
    using System;
    using System.Collections.Generic;

    using BelneVel.AtomsServices.AccessRights;

    /// <summary>
    /// Dummy to avoid having to persist parameters.
    /// </summary>
    /// <typeparam name="T">Type of the value</typeparam>
    internal partial class InMemoryProperty<T> : IProperty<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InMemoryProperty{T}"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public InMemoryProperty(string name, T value)
        {
            this.Name = name;
            // Exists is fixed at construction: value types always exist, reference types only when
            // a non-null value was given, and setting Value later does not change it.
            this.Exists = typeof(T).IsValueType || value != null;
            this.Value = value;

            // No persisted location, and every flag is true, so the property appears fully visible
            // and editable.
            this.Path = null;
            this.IsVisible = true;
            this.IsExpandable = true;
            this.IsWriteable = true;
            this.IsRestorable = true;
        }

        public bool Exists { get; }

        public string Name { get; }

        public string Path { get; }

        public T Value { get; set; }

        public bool IsVisible { get; }

        public bool IsExpandable { get; }

        public bool IsWriteable { get; }

        public bool IsRestorable { get; }

        public bool IsAllowedToWrite(IEnvironmentContext context) => this.IsWriteable;

        public bool SetValue(IEnvironmentContext context, T value)
        {
            this.Value = value;
            return true;
        }

        // Nothing is persisted, so access rights, metadata and removal have nowhere to go.
        public void SetAccessRight(IEnvironmentContext context, Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet)
        {
        }

        public bool SetValueAndAccessRights(IEnvironmentContext context, T value, IList<AccessRightEntry> accessRightEntries) => this.SetValue(context, value);

        public void SetAccessRights(IEnvironmentContext context, IList<AccessRightEntry> accessRightEntries)
        {
        }

        public void AddMetaData(string key, object value)
        {
        }

        public void Remove()
        {
        }
    }
}
