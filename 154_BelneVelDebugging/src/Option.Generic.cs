/*
 * Wraps a value of type T and reports each real change in a fixed order: PropertyChanged for
 * "Value", then the optional constructor callback, then the owner under this option's Name, then
 * OptionChanged subscribers with the old and new values.
 */
using System;

namespace BelneVel.Debugging
{
    public class Option<T> : Option
    {
        private readonly Action<OptionChangedEventArgs<T>> callback;

        private T value;

        /// <summary>
        /// This goes through the Value setter, but no one can have subscribed yet and the callback,
        /// Name and Owner are still unset, so this first assignment notifies nobody.
        /// </summary>
        public Option(T value)
        {
            this.Value = value;
        }

        public Option(T value, string description)
            : this(value)
        {
            this.Description = description;
        }

        public Option(T value, string description, Action<OptionChangedEventArgs<T>> callback)
            : this(value, description)
        {
            // This is assigned only after the chained constructors have run, so the initial value
            // never reaches the callback.
            this.callback = callback;
        }

        public Option(T value, string description, string name, INotifyable owner, Action<OptionChangedEventArgs<T>> callback)
            : this(value, description, callback)
        {
            this.Name = name;
            this.Owner = owner;
        }

        public event Action<object, OptionChangedEventArgs<T>> OptionChanged;

        #region Public Properties

        public T Value
        {
            get
            {
                return this.value;
            }

            set
            {
                T oldValue = this.value;
                // This returns early only when the current value is non-null and equal to the new
                // one; if the current value is null, even assigning null again raises every
                // notification.
                if (this.value != null && this.value.Equals(value))
                {
                    return; // nothing to change here
                }

                this.value = value;
                this.RaisePropertyChanged("Value");
                this.RaiseOptionChanged(new OptionChangedEventArgs<T> { OldValue = oldValue, NewValue = value });
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Callers may invoke this directly to announce a change again without altering Value.
        /// </summary>
        public void RaiseOptionChanged(OptionChangedEventArgs<T> eventArgs)
        {
            if (this.callback != null)
            {
                this.callback(eventArgs);
            }

            if (this.Owner != null && this.Name != null)
            {
                this.Owner.RaisePropertyChanged(this.Name);
            }

            // The handler is copied to a local, so a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            Action<object, OptionChangedEventArgs<T>> handler = this.OptionChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        #endregion Public Methods and Operators
    }
}
