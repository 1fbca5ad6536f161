// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The host's base of statements an add-on defines: the host places it in a scope of a routine,
    /// keeps its properties and calls the overridable steps (initialize, add, remove, execute).
    /// </summary>
    public abstract partial class CustomStatementBase : IStatement, IWrapper, IDisposable, IApiType, ICloneable<IStatement>, ICloneable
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

        private static long lastPointer;

        private readonly IntPtr pointer = new IntPtr(Interlocked.Increment(ref lastPointer));

        public event EventHandler ObjectInvalidated;

        /// <summary>A handle unique to this statement (the host's object pointer).</summary>
        public IntPtr Pointer => this.pointer;

        public virtual Type ApiType => this.GetType();

        /// <summary>The host computes the motion of its own statements; an add-on statement has none unless it says so.</summary>
        public virtual double StartInterpolation(IMotionTarget from) => 0.0;

        public virtual void Interpolate(double length, ref IMotionTarget target)
        {
        }

        public virtual void EndInterpolation()
        {
        }

        /// <summary>Releases the statement: listeners learn that it is no longer valid.</summary>
        public virtual void Dispose()
        {
            this.ObjectInvalidated?.Invoke(this, EventArgs.Empty);
        }

        private IStatement statement;

        /// <summary>The host statement this custom statement is attached to; here the custom statement itself until one is set.</summary>
        public IStatement Statement => this.statement ?? this;

        /// <summary>Called by the host when it attaches the custom statement to its statement.</summary>
        public virtual void SetStatement(IStatement statement)
        {
            this.statement = statement;
        }

        /// <summary>Opens a batch of changes; the stand-in host has no change notifications to hold back.</summary>
        public void BeginChangeBatch()
        {
        }

        /// <summary>Closes a batch of changes.</summary>
        public void EndChangeBatch()
        {
        }

        /// <summary>A new statement of the same type holding a copy of this one's properties.</summary>
        public IStatement Clone()
        {
            var copy = (CustomStatementBase)Activator.CreateInstance(this.GetType(), true);
            copy.Initialize(this);
            return copy;
        }

        object ICloneable.Clone() => this.Clone();
    }
}
