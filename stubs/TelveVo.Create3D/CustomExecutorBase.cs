// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>
    /// Base of executor behaviours that add-ons put on a robot node: its properties, its node, and the
    /// host's finalize and invalidate calls.
    /// </summary>
    public abstract class CustomExecutorBase : IBehavior, IPropertyContainer
    {
        private readonly HostPropertyTable properties;

        private bool invalidated;

        protected CustomExecutorBase()
        {
            this.properties = new HostPropertyTable(e => this.PropertyContainerChanged?.Invoke(this, e));
        }

        public event EventHandler ObjectInvalidated;

        public event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;

        /// <summary>Gets or sets the name the behaviour was created with.</summary>
        public string Name { get; set; }

        /// <summary>Gets the kind of behaviour: an executor.</summary>
        public virtual BehaviorType Type => BehaviorType.RobotExecutor;

        /// <summary>Gets or sets the node the host put this behaviour on.</summary>
        public ISimNode Node { get; set; }

        public bool IsValid => !this.invalidated;

        public IEnumerable<IProperty> Properties => this.properties.Properties;

        public IEnumerable<string> PropertyNames => this.properties.Names;

        public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => this.properties.NamesAndValues;

        public IProperty GetProperty(string name) => this.properties.Get(name);

        public IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name) => this.properties.Create(type, constraintType, name);

        public void DeleteProperty(IProperty property) => this.properties.Delete(property);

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
