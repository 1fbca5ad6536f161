using System;

namespace BelneVel.Common.Attributes
{
    /// <summary>
    /// Marks a property whose value is computed from other properties: a change notification of any
    /// of them is also raised for the marked property (in classes marked with <see cref="UsesAutoNotifyAttribute"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public sealed class PropertyDependsOnAttribute : Attribute
    {
        public PropertyDependsOnAttribute(params string[] propertyNames)
        {
            this.PropertyNames = propertyNames ?? new string[0];
        }

        public string[] PropertyNames { get; }
    }
}
