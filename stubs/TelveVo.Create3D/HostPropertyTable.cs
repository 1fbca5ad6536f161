// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The named properties of one host object (program object, statement, behaviour): the property-container
    /// work the host does for each of them; tells its owner of each property added or removed.
    /// </summary>
    internal sealed class HostPropertyTable
    {
        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>(StringComparer.Ordinal);

        private readonly Action<PropertyContainerChangedEventArgs> changed;

        public HostPropertyTable(Action<PropertyContainerChangedEventArgs> changed)
        {
            this.changed = changed;
        }

        public IEnumerable<IProperty> Properties => this.properties.Values.ToList();

        public IEnumerable<string> Names => this.properties.Keys.ToList();

        public IEnumerable<Tuple<string, object>> NamesAndValues => this.properties.Values.Select(p => Tuple.Create(p.Name, p.Value)).ToList();

        public IProperty Get(string name) => name != null && this.properties.TryGetValue(name, out IProperty property) ? property : null;

        /// <summary>The property of the name; made with the type's default value when missing.</summary>
        public IProperty Create(Type type, PropertyConstraintType constraintType, string name)
        {
            IProperty existing = this.Get(name);
            if (existing != null)
            {
                return existing;
            }

            object value = type.IsValueType ? Activator.CreateInstance(type) : null;
            return this.Add(new HostProperty(name, type, value) { ConstraintType = constraintType });
        }

        /// <summary>Sets the value, creating the property (of the value's type) when missing.</summary>
        public IProperty Set(string name, object value)
        {
            IProperty property = this.Get(name);
            if (property == null)
            {
                property = this.Add(new HostProperty(name, value?.GetType() ?? typeof(object), value));
            }

            property.Value = value;
            return property;
        }

        public void Delete(IProperty property)
        {
            if (property != null && this.properties.Remove(property.Name))
            {
                this.changed(new PropertyContainerChangedEventArgs(PropertyContainerChangeType.Removed, property));
            }
        }

        private IProperty Add(HostProperty property)
        {
            this.properties[property.Name] = property;
            this.changed(new PropertyContainerChangedEventArgs(PropertyContainerChangeType.Added, property));
            return property;
        }
    }
}
