// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>
    /// Base of the behaviours add-ons put on a component node: its properties, its node, and the host's
    /// construct, finalize, invalidate and dispose calls.
    /// </summary>
    public abstract class CustomBehaviorBase : ICustomBehavior, IPropertyContainer
    {
        private readonly HostPropertyTable properties;

        private bool invalidated;

        protected CustomBehaviorBase()
        {
            this.properties = new HostPropertyTable(e => this.PropertyContainerChanged?.Invoke(this, e));
        }

        public event EventHandler ObjectInvalidated;

        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        /// <summary>Gets or sets the name the behaviour was created with.</summary>
        public string Name { get; set; }

        /// <summary>Gets the kind of behaviour: an add-on's own.</summary>
        public virtual BehaviorType Type => BehaviorType.Custom;

        /// <summary>Gets the node the host put this behaviour on.</summary>
        public ISimNode Node { get; private set; }

        public bool IsValid => !this.invalidated;

        public IEnumerable<IProperty> Properties => this.properties.Properties;

        public IEnumerable<string> PropertyNames => this.properties.Names;

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.NamesAndValues;

        public IProperty GetProperty(string name) => this.properties.Get(name);

        public IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name) => this.properties.Create(type, constraintType, name);

        public void DeleteProperty(IProperty property) => this.properties.Delete(property);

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
