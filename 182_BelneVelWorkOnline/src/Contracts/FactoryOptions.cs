using System;
using System.Collections.Generic;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// Named option values with a change event. Names use the dictionary's default ordinal
    /// comparison, so they are case-sensitive.
    /// </summary>
    public class FactoryOptions : IFactoryOptions
    {
        private readonly Dictionary<string, object> options = new Dictionary<string, object>();

        public event EventHandler<OptionChangedEventArgs> OptionsChanged;

        public bool ContainsOption(string name)
        {
            return this.options.ContainsKey(name);
        }

        /// <summary>The get option value from the dictionary.</summary>
        /// <param name="name">The name of the option.</param>
        /// <returns>
        /// Returns option value. If the key is not present than default value is returned.
        /// </returns>
        public T GetOption<T>(string name)
        {
            if (this.options.ContainsKey(name))
            {
                // Throws InvalidCastException when the stored value is not a T. A missing name
                // returns default(T); ContainsOption tells that apart from a stored default.
                return (T)this.options[name];
            }

            return default(T);
        }

        /// <summary>The set option value into the dictionary.</summary>
        /// <param name="name">The name of the option.</param>
        /// <param name="option">The option.</param>
        public void SetOption<T>(string name, T option)
        {
            object oldValue;
            // On the first set oldValue stays null, so the event reports null as the old value.
            if (this.options.TryGetValue(name, out oldValue) && object.Equals(oldValue, option))
            {
                // Don't fire an unnecessary event because nothing changed anyway.
                return;
            }

            this.options[name] = option;
            this.RaiseOptionsChanged(name, oldValue, option);
        }

        protected virtual void RaiseOptionsChanged(string name, object oldValue, object newValue)
        {
            this.OptionsChanged?.Invoke(this, new OptionChangedEventArgs(name, oldValue, newValue));
        }
    }
}
