// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public abstract partial class CustomStatementBase
    {
        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        public IEnumerable<string> PropertyNames => this.properties.Names;

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.NamesAndValues;

        /// <summary>Gets or sets the statement's name shown in the program tree.</summary>
        public virtual string Name { get; set; }

        IRobotFrame IStatement.Tool => (this as IPositionStatement)?.Tool;

        /// <summary>The text of a property, or the default's text when the property is missing or holds no text.</summary>
        public string GetPropertyValue(string name, Func<string> defaultValue)
        {
            return this.GetProperty(name)?.Value is string value ? value : defaultValue();
        }

        public IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name) => this.properties.Create(type, constraintType, name);

        public void DeleteProperty(IProperty property) => this.properties.Delete(property);
    }
}
