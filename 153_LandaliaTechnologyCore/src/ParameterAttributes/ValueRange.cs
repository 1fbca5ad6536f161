using System;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     Represents an parameter attribute that defines a valid value range.
    /// </summary>
    public class ValueRange : ParameterAttribute, IValueRange, IParameterValidator
    {
        private IComparable maximum;
        private IComparable minimum;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValueRange" /> class.
        /// </summary>
        /// <param name="minimum">The lower value limit.</param>
        /// <param name="maximum">The upper value limit.</param>
        public ValueRange(IComparable minimum, IComparable maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <inheritdoc />
        public string Validate(object value, IParameterValidationContext context)
        {
            // CompareTo between different types, such as an int against a double limit, usually
            // throws ArgumentException.
            if (value is IComparable comp)
            {
                // The maximum is checked first, so with inverted limits an out-of-range value
                // reports "too big".
                if (comp.CompareTo(Maximum) > 0)
                {
                    return string.Format(Resources.ValueToBig, value, Maximum);
                }

                if (comp.CompareTo(Minimum) < 0)
                {
                    return string.Format(Resources.ValueToSmall, value, Minimum);
                }
                return null;
            }

            // Non-comparable values, null included, throw instead of returning a message.
            throw new ArgumentException("The given value must implement IComparable", nameof(value));
        }

        /// <inheritdoc />
        public void ValidateWithException(object value, IParameterValidationContext context)
        {
            var validationResult = Validate(value, context);
            if (validationResult != null)
                throw new ParameterValidationException(Parameter, validationResult);
        }

        /// <summary>
        ///     Gets or sets the lower limit.
        /// </summary>
        public IComparable Minimum
        {
            get { return minimum; }
            set
            {
                if (Equals(value, minimum))
                {
                    return;
                }

                minimum = value;
                RaisePropertyChanged(nameof(Minimum));
            }
        }

        /// <summary>
        ///     Gets or sets the upper limit.
        /// </summary>
        public IComparable Maximum
        {
            get { return maximum; }
            set
            {
                if (Equals(value, maximum))
                {
                    return;
                }

                maximum = value;
                RaisePropertyChanged(nameof(Maximum));
            }
        }
    }
}
