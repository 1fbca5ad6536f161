namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// This class stores the information about the value range of a Parameter.
    /// Either the range is defined by an enumeration or through the MinValue, MaxValue and StepRange
    /// </summary>
    public class ParameterInfoRange : IParameterInfoRange
    {
        /// <summary>
        /// The step range value
        /// </summary>
        private readonly IConvertible stepRange;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterInfoRange"/> class with an enumeration range.
        /// </summary>
        /// <param name="enumValues">The enumeration values.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="enumTags">The enumeration tags.</param>
        /// <exception cref="System.ArgumentNullException">enumValues
        /// or
        /// defaultValue
        /// or
        /// enumTags</exception>
        public ParameterInfoRange(IList<IConvertible> enumValues, IConvertible defaultValue, IList<string> enumTags)
        {
            if (enumValues == null)
            {
                throw new ArgumentNullException(nameof(enumValues));
            }

            if (defaultValue == null)
            {
                throw new ArgumentNullException(nameof(defaultValue));
            }
            if (enumTags == null)
            {
                throw new ArgumentNullException(nameof(enumTags));
            }

            // The given lists are stored as they are, so later changes to them by the caller show
            // through EnumValues and EnumTags.
            this.EnumValues = enumValues;
            this.EnumTags = enumTags;
            // Min and Max compare the values through IComparable, so the values must be mutually
            // comparable; an empty list makes Min throw InvalidOperationException, so an
            // enumeration range needs at least one value.
            this.MinValue = enumValues.Min();
            this.MaxValue = enumValues.Max();
            // Enumeration ranges have no step, so the bounds just outside are taken one unit away:
            // values 0, 2 and 5 give UnderMinValue -1 and OverMaxValue 6.
            this.UnderMinValue = Sub(this.MinValue, 1);
            this.OverMaxValue = Add(this.MaxValue, 1);
            this.DefaultValue = defaultValue;
            this.IsEnumRange = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterInfoRange"/> class with a minimum, maximum and step range.
        /// </summary>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        /// <param name="stepRange">The step range value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// minValue
        /// or
        /// maxValue
        /// or
        /// stepRange
        /// or
        /// defaultValue
        /// </exception>
        public ParameterInfoRange(IConvertible minValue, IConvertible maxValue, IConvertible stepRange, IConvertible defaultValue)
        {
            if (minValue == null)
            {
                throw new ArgumentNullException(nameof(minValue));
            }

            if (maxValue == null)
            {
                throw new ArgumentNullException(nameof(maxValue));
            }

            if (stepRange == null)
            {
                throw new ArgumentNullException(nameof(stepRange));
            }

            if (defaultValue == null)
            {
                throw new ArgumentNullException(nameof(defaultValue));
            }


            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.stepRange = stepRange;
            // StepRange is read through the property rather than the field; this works only
            // because IsEnumRange is still false at this point. Min 0, max 100, step 0.5 give
            // UnderMinValue -0.5 and OverMaxValue 100.5.
            this.UnderMinValue = Sub(this.MinValue, Convert.ToDouble(this.StepRange));
            this.OverMaxValue = Add(this.MaxValue, Convert.ToDouble(this.StepRange));
            this.DefaultValue = defaultValue;
            // A stepped range always exposes an empty, non-null EnumValues list, so callers can
            // enumerate it without checking IsEnumRange; EnumTags stays null here.
            this.EnumValues = new List<IConvertible>();
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public IConvertible DefaultValue { get; }

        /// <summary>
        /// Gets the enumeration values.
        /// </summary>
        /// <value>
        /// The enumeration values.
        /// </value>
        public IList<IConvertible> EnumValues { get; }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public IConvertible MaxValue { get; }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public IConvertible MinValue { get; }

        /// <summary>
        /// Gets the value, which is one Step Range (e.g. 1) above the maximum value (e.g. used for «tools out of work range monitoring» where the minimum range is Max+1).
        /// </summary>
        /// <value>
        /// The over maximum value.
        /// </value>
        public double OverMaxValue { get; }

        /// <summary>
        /// Gets the value, which is one Step Range (e.g. 1) under the minimum value (e.g. used for «tools out of work range monitoring» where the minimum range is Min-1).
        /// </summary>
        /// <value>
        /// The under MinimumValue.
        /// </value>
        public double UnderMinValue { get; }

        /// <summary>
        /// Adds the specified numbers.
        /// </summary>
        /// <param name="number1">The number1.</param>
        /// <param name="number2">The number2.</param>
        /// <returns>sum of numbers</returns>
        private static double Add(IConvertible number1, double number2)
        {
            // The sum is computed in double, so large 64-bit integer values can lose precision
            // before the result is stored.
            double sum = Convert.ToDouble(number1) + number2;
            // ChangeType from double to double returns the same value boxed, so the null check
            // that follows never triggers for a computed sum.
            var result = Convert.ChangeType(sum, typeof(double), CultureInfo.InvariantCulture);
            if (result == null)
            {
                throw new ArgumentException(string.Format("The '{0}' couldn't be converted to '{1}' in methode '{2}'!", "changeType", typeof(IConvertible), nameof(Add)));
            }

            return (double)result;
        }

        /// <summary>
        /// Subs the specified numbers.
        /// </summary>
        /// <param name="number1">The number1.</param>
        /// <param name="number2">The number2.</param>
        /// <returns>difference of numbers</returns>
        private static double Sub(IConvertible number1, double number2)
        {
            // Mirrors Add: the difference is computed in double and returned as double regardless
            // of the parameter's own data type.
            double sub = Convert.ToDouble(number1) - number2;
            var result = Convert.ChangeType(sub, typeof(double), CultureInfo.InvariantCulture);
            if (result == null)
            {
                throw new ArgumentException(string.Format("The '{0}' couldn't be converted to '{1}' in methode '{2}'!", "changeType", typeof(IConvertible), nameof(Add)));
            }

            return (double)result;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has enumeration values.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enumeration range; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnumRange { get; set; }

        /// <summary>
        /// Gets the step range value.
        /// </summary>
        /// <value>
        /// The step range value.
        /// </value>
        /// <exception cref="ParameterInfoFailedException">The value of StepRange is not defined for enumeration range.</exception>
        public IConvertible StepRange
        {
            get
            {
                // Guarding the getter means Clone and any caller must check IsEnumRange before
                // reading StepRange on an enumeration range.
                if (this.IsEnumRange)
                {
                    throw new ParameterInfoFailedException("The value of StepRange is not defined for enumeration range.");
                }

                return this.stepRange;
            }
        }

        /// <summary>
        /// Gets the enumeration tags.
        /// </summary>
        /// <value>
        /// The enumeration tags.
        /// </value>
        public IList<string> EnumTags { get; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// The clone of this object
        /// </returns>
        public object Clone()
        {
            // The kind of range decides which constructor rebuilds it; the enumeration branch
            // passes the same list instances, so clones of an enumeration range share EnumValues
            // and EnumTags with the original.
            if (!this.IsEnumRange)
            {
                return new ParameterInfoRange(this.MinValue, this.MaxValue, this.StepRange, this.DefaultValue);
            }

            return new ParameterInfoRange(this.EnumValues, this.DefaultValue, this.EnumTags);
        }
    }
}
