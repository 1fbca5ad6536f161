/*
 * Event data raised by FactoryOptions.SetOption, naming the changed option with its previous and
 * new value.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The option changed event args.
    /// </summary>
    public class OptionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// OldValue is null when the option had no earlier entry.
        /// </summary>
        public OptionChangedEventArgs(string optionName, object oldValue, object newValue)
        {
            this.OptionName = optionName;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public object NewValue { get; set; }
        public object OldValue { get; set; }
        public string OptionName { get; set; }
    }
}
