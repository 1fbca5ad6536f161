// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TelveVo.Create3D
{
    /// <summary>The host's property holder of its program objects (program, routine): named properties by name.</summary>
    public abstract class HostPropertyContainer : IPropertyContainer
    {
        private static long lastPointer;

        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>(StringComparer.Ordinal);

        private readonly IntPtr pointer = new IntPtr(Interlocked.Increment(ref lastPointer));

        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        public event EventHandler ObjectInvalidated;

        public IEnumerable<IProperty> Properties => this.properties.Values.ToList();

        public IEnumerable<string> PropertyNames => this.properties.Keys.ToList();

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.Values.Select(p => Tuple.Create(p.Name, p.Value)).ToList();

        /// <summary>A handle unique to this object (the host's object pointer).</summary>
        public IntPtr Pointer => this.pointer;

        public bool IsValid { get; private set; } = true;

        public IProperty GetProperty(string name) => name != null && this.properties.TryGetValue(name, out IProperty property) ? property : null;

        public T GetPropertyValue<T>(string name, T defaultValue) => this.GetProperty(name)?.Value is T value ? value : defaultValue;

        public T GetPropertyValue<T>(string name, Func<T> defaultValue) => this.GetProperty(name)?.Value is T value ? value : defaultValue();

        /// <summary>Sets the value, creating the property (of the value's type) when missing.</summary>
        public IProperty SetPropertyValue(string name, object value)
        {
            IProperty property = this.GetProperty(name);
            if (property == null)
            {
                property = this.Add(new HostProperty(name, value?.GetType() ?? typeof(object), value));
            }

            property.Value = value;
            return property;
        }

        public IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name)
        {
            IProperty existing = this.GetProperty(name);
            if (existing != null)
            {
                return existing;
            }

            object value = type.IsValueType ? Activator.CreateInstance(type) : null;
            return this.Add(new HostProperty(name, type, value) { ConstraintType = constraintType });
        }

        public IProperty EnsureProperty<T>(string name) => this.GetProperty(name) ?? this.CreateProperty(typeof(T), PropertyConstraintType.Default, name);

        public void DeleteProperty(IProperty property)
        {
            if (property != null && this.properties.Remove(property.Name))
            {
                this.PropertyContainerChanged?.Invoke(this, new PropertyContainerChangedEventArgs(PropertyContainerChangeType.Removed, property));
            }
        }

        public void RemoveProperty(string name) => this.DeleteProperty(this.GetProperty(name));

        /// <summary>Releases the object: listeners learn that it is no longer valid.</summary>
        public virtual void Dispose()
        {
            this.IsValid = false;
            this.ObjectInvalidated?.Invoke(this, EventArgs.Empty);
        }

        private IProperty Add(HostProperty property)
        {
            this.properties[property.Name] = property;
            this.PropertyContainerChanged?.Invoke(this, new PropertyContainerChangedEventArgs(PropertyContainerChangeType.Added, property));
            return property;
        }
    }
}
