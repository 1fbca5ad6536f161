// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>
    /// Base of the behaviours add-ons put on a component node: its properties, its node, and the host's
    /// construct, finalize, invalidate and dispose calls.
    /// </summary>
    public abstract class CustomBehaviorBase : ICustomBehavior, IPropertyContainer
    {
        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>(StringComparer.Ordinal);

        private bool invalidated;

        public event EventHandler ObjectInvalidated;

        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        /// <summary>Gets or sets the name the behaviour was created with.</summary>
        public string Name { get; set; }

        /// <summary>Gets the kind of behaviour: an add-on's own.</summary>
        public virtual BehaviorType Type => BehaviorType.Custom;

        /// <summary>Gets the node the host put this behaviour on.</summary>
        public ISimNode Node { get; private set; }

        public bool IsValid => !this.invalidated;

        public IEnumerable<IProperty> Properties => this.properties.Values.ToList();

        public IEnumerable<string> PropertyNames => this.properties.Keys.ToList();

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.Values.Select(p => Tuple.Create(p.Name, p.Value)).ToList();

        public IProperty GetProperty(string name) => name != null && this.properties.TryGetValue(name, out IProperty property) ? property : null;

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

        /// <summary>Called by the host when it puts the behaviour on a node: sets the node, then constructs.</summary>
        public void AttachTo(ISimNode node)
        {
            this.Node = node;
            this.Construct();
        }

        /// <summary>Called by the host when the behaviour is created and all nodes are loaded.</summary>
        public virtual void OnFinalize()
        {
        }

        /// <summary>Removes the behaviour from its node and disposes it.</summary>
        public void Destroy()
        {
            this.Node?.RemoveBehavior(this);
            this.Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Creates what the behaviour keeps (its properties) once it is on its node.</summary>
        protected virtual void Construct()
        {
        }

        protected virtual void OnInvalidate()
        {
        }

        /// <summary>Invalidates the behaviour once: <see cref="OnInvalidate"/>, then <see cref="ObjectInvalidated"/>.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.invalidated)
            {
                return;
            }

            this.OnInvalidate();
            this.invalidated = true;
            this.ObjectInvalidated?.Invoke(this, EventArgs.Empty);
        }
    }
}
