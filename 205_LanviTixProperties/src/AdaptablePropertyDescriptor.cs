using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LanviTix.Properties
{
    /// <summary>
    /// A property descriptor whose texts, flags and metadata can be adapted after creation; raises
    /// <see cref="PropertyChanged"/> for each change and calls the registered value-changed callbacks.
    /// </summary>
    public abstract partial class AdaptablePropertyDescriptor : IPropertyDescriptor, INotifyPropertyChanged
    {
        private List<Action> valueChangedCallbacks = new List<Action>();

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract string Group { get; set; }

        public abstract string Category { get; set; }

        public abstract string Name { get; }

        public abstract string DisplayName { get; set; }

        public abstract Type PropertyType { get; }

        public abstract bool IsReadOnly { get; set; }

        public abstract bool IsVisible { get; set; }

        public abstract object Value { get; set; }

        public abstract string Description { get; set; }

        public abstract IDictionary<string, object> Metadata { get; set; }

        /// <summary>Calls <paramref name="callback"/> each time the value changes.</summary>
        /// <returns>This descriptor.</returns>
        internal void AddValueChangedCallback(Action callback)
        {
            if (callback != null)
            {
                this.valueChangedCallbacks.Add(callback);
            }
        }

        /// <summary>Tells listeners that the value changed (also when it changed outside this descriptor).</summary>
        public void RaiseValueChanged()
        {
            this.OnPropertyChanged(nameof(this.Value));
        }

        /// <summary>Drops all listeners (used for copies, which must not call the original's listeners).</summary>
        internal void ClearHandlers()
        {
            this.PropertyChanged = null;
            this.valueChangedCallbacks = new List<Action>();
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (propertyName == nameof(this.Value))
            {
                foreach (Action callback in this.valueChangedCallbacks.ToArray())
                {
                    callback();
                }
            }
        }
    }
}
