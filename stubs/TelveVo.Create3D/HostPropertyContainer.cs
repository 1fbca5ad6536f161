// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace TelveVo.Create3D
{
    /// <summary>The host's property holder of its program objects (program, routine): named properties by name.</summary>
    public abstract class HostPropertyContainer : IPropertyContainer
    {
        private static long lastPointer;

        private readonly HostPropertyTable properties;

        private readonly IntPtr pointer = new IntPtr(Interlocked.Increment(ref lastPointer));

        protected HostPropertyContainer()
        {
            this.properties = new HostPropertyTable(e => this.PropertyContainerChanged?.Invoke(this, e));
        }

        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        public event EventHandler ObjectInvalidated;

        public IEnumerable<IProperty> Properties => this.properties.Properties;

        public IEnumerable<string> PropertyNames => this.properties.Names;

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.NamesAndValues;

        /// <summary>A handle unique to this object (the host's object pointer).</summary>
        public IntPtr Pointer => this.pointer;

        public bool IsValid { get; private set; } = true;

        public IProperty GetProperty(string name) => this.properties.Get(name);

        public T GetPropertyValue<T>(string name, T defaultValue) => this.GetProperty(name)?.Value is T value ? value : defaultValue;

        public T GetPropertyValue<T>(string name, Func<T> defaultValue) => this.GetProperty(name)?.Value is T value ? value : defaultValue();

        /// <summary>Sets the value, creating the property (of the value's type) when missing.</summary>
        public IProperty SetPropertyValue(string name, object value) => this.properties.Set(name, value);

        public IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name) => this.properties.Create(type, constraintType, name);

        public IProperty EnsureProperty<T>(string name) => this.GetProperty(name) ?? this.CreateProperty(typeof(T), PropertyConstraintType.Default, name);

        public void DeleteProperty(IProperty property) => this.properties.Delete(property);

        public void RemoveProperty(string name) => this.DeleteProperty(this.GetProperty(name));

        /// <summary>Releases the object: listeners learn that it is no longer valid.</summary>
        public virtual void Dispose()
        {
            this.IsValid = false;
            this.ObjectInvalidated?.Invoke(this, EventArgs.Empty);
        }
    }
}
