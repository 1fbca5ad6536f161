// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Reflection;

namespace TelveVo.Create3D
{
    /// <summary>A change of an object's property from the old to the new value, for the undo stack.</summary>
    public class PropertyChange : IUndoChange
    {
        public PropertyChange(object target, string propertyName, object newValue, object oldValue)
        {
            this.Target = target;
            this.PropertyName = propertyName;
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }

        public object Target { get; }

        public string PropertyName { get; }

        public object NewValue { get; }

        public object OldValue { get; }

        public void Undo() => this.Set(this.OldValue);

        public void Redo() => this.Set(this.NewValue);

        private void Set(object value)
        {
            this.Target?.GetType().GetProperty(this.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(this.Target, value);
        }
    }
}
