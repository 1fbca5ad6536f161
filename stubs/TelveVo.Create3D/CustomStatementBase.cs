// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The host's base of statements an add-on defines: the host places it in a scope of a routine,
    /// keeps its properties and calls the overridable steps (initialize, add, remove, execute).
    /// </summary>
    public abstract partial class CustomStatementBase : IStatement
    {
        private readonly HostPropertyTable properties;

        protected CustomStatementBase()
        {
            this.properties = new HostPropertyTable(e => this.PropertyContainerChanged?.Invoke(this, e));
        }

        public IStatementScope ParentScope { get; set; }

        public IRoutine Routine { get; set; }

        public bool IsLoop { get; set; }

        public virtual bool IsValid => true;

        // Explicit: inside statements the simple name Properties means their Properties namespace (resources).
        IEnumerable<IProperty> IPropertyContainer.Properties => this.properties.Properties;

        public IProperty GetProperty(string name) => this.properties.Get(name);

        public T GetPropertyValue<T>(string name, T defaultValue)
        {
            return this.GetProperty(name)?.Value is T value ? value : defaultValue;
        }

        public IProperty SetPropertyValue(string name, object value) => this.SetPropertyValue(name, value, true);

        /// <summary>Sets the value, creating the property (of the value's type) when missing.</summary>
        public IProperty SetPropertyValue(string name, object value, bool createIfMissing)
        {
            if (!createIfMissing && this.GetProperty(name) == null)
            {
                return null;
            }

            return this.properties.Set(name, value);
        }

        public void RemoveProperty(string name) => this.properties.Delete(this.GetProperty(name));

        public virtual void Initialize(bool isRestored)
        {
        }

        /// <summary>Copies the properties of the statement this one is a copy of.</summary>
        public virtual void Initialize(CustomStatementBase original)
        {
            if (original == null)
            {
                return;
            }

            foreach (IProperty property in ((IPropertyContainer)original).Properties)
            {
                this.SetPropertyValue(property.Name, property.Value, true);
            }
        }

        public virtual void OnAdd()
        {
        }

        public virtual void OnRemove()
        {
        }

        public virtual void Execute(IExecutor executor)
        {
        }

        public virtual void ExecuteImmediate(IExecutor executor)
        {
        }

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
