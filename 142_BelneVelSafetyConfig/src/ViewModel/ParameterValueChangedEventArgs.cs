using System;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// provides data for the value changed event of a parameter
    /// </summary>
    public class ParameterValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="id">the parameter id</param>
        /// <param name="value">the new value</param>
        [ExcludeFromAutomaticTest]
        public ParameterValueChangedEventArgs(string id, object value)
        {
            // Id and Value are fixed at construction, and the private setters keep handlers from
            // replacing them. Neither argument is checked, so either may be null.
            this.Id = id;
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the id of the parameter
        /// </summary>
        public string Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public object Value
        {
            get;
            private set;
        }
    }
}
