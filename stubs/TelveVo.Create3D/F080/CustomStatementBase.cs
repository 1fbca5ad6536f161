// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    public abstract partial class CustomStatementBase
    {
        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        public IEnumerable<string> PropertyNames => this.properties.Keys.ToList();

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.Values.Select(p => Tuple.Create(p.Name, p.Value)).ToList();

        /// <summary>Gets or sets the statement's name shown in the program tree.</summary>
        public virtual string Name { get; set; }

        IRobotFrame IStatement.Tool => (this as IPositionStatement)?.Tool;

        /// <summary>The text of a property, or the default's text when the property is missing or holds no text.</summary>
        public string GetPropertyValue(string name, Func<string> defaultValue)
        {
            return this.GetProperty(name)?.Value is string value ? value : defaultValue();
        }

        public IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name)
        {
            if (this.properties.TryGetValue(name, out IProperty existing))
            {
                return existing;
            }

            object value = type.IsValueType ? Activator.CreateInstance(type) : null;
            var property = new HostProperty(name, type, value) { ConstraintType = constraintType };
            this.properties[name] = property;
            this.PropertyContainerChanged?.Invoke(this, new PropertyContainerChangedEventArgs(PropertyContainerChangeType.Added, property));
            return property;
        }

        public void DeleteProperty(IProperty property)
        {
            if (property != null && this.properties.Remove(property.Name))
            {
                this.PropertyContainerChanged?.Invoke(this, new PropertyContainerChangedEventArgs(PropertyContainerChangeType.Removed, property));
            }
        }
    }
}
