// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>
    /// Base of executor behaviours that add-ons put on a robot node: its properties, its node, and the
    /// host's finalize and invalidate calls.
    /// </summary>
    public abstract class CustomExecutorBase : IBehavior, IPropertyContainer
    {
        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>(StringComparer.Ordinal);

        private bool invalidated;

        public event EventHandler ObjectInvalidated;

        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        /// <summary>Gets or sets the name the behaviour was created with.</summary>
        public string Name { get; set; }

        /// <summary>Gets the kind of behaviour: an executor.</summary>
        public virtual BehaviorType Type => BehaviorType.RobotExecutor;

        /// <summary>Gets or sets the node the host put this behaviour on.</summary>
        public ISimNode Node { get; set; }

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

        /// <summary>Called by the host when the behaviour is created and all nodes are loaded.</summary>
        public virtual void OnFinalize()
        {
        }

        /// <summary>Called by the host when the behaviour or its node is removed.</summary>
        public void Invalidate()
        {
            if (this.invalidated)
            {
                return;
            }

            this.OnInvalidate();
            this.invalidated = true;
            this.ObjectInvalidated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Removes the behaviour from its node and invalidates it.</summary>
        public void Destroy()
        {
            this.Node?.RemoveBehavior(this);
            this.Invalidate();
        }

        /// <summary>Stops the program the executor runs.</summary>
        public virtual void StopExecution()
        {
        }

        protected virtual void OnInvalidate()
        {
        }
    }
}
