using System;

namespace LanviTix.Properties
{
    /// <summary>
    /// A <see cref="PropertyDescriptor"/> of a value of type <typeparamref name="T"/>.
    /// </summary>
    public class PropertyDescriptor<T> : PropertyDescriptor
    {
        public PropertyDescriptor(string name)
            : base(name, typeof(T))
        {
        }

        /// <summary>Calls <paramref name="callback"/> each time the value changes.</summary>
        /// <returns>This descriptor.</returns>
        public new PropertyDescriptor<T> OnPropertyValueChanged(System.Action callback)
        {
            this.AddValueChangedCallback(callback);
            return this;
        }

        /// <summary>Calls <paramref name="callback"/> with the new value each time the value changes.</summary>
        /// <returns>This descriptor.</returns>
        public PropertyDescriptor<T> OnPropertyValueChanged(System.Action<object> callback)
        {
            if (callback != null)
            {
                this.AddValueChangedCallback(() => callback(this.Value));
            }

            return this;
        }

        public new Func<T> GetValue
        {
            get => base.GetValue == null ? null : new Func<T>(() => (T)base.GetValue());
            set => base.GetValue = value == null ? null : new Func<object>(() => value());
        }

        public new Action<T> SetValue
        {
            get => base.SetValue == null ? null : new Action<T>(v => base.SetValue(v));
            set => base.SetValue = value == null ? null : new Action<object>(v => value((T)v));
        }

        public new T Value
        {
            get => base.Value is T typed ? typed : default(T);
            set => base.Value = value;
        }
    }
}
