/*
 * Wraps a caller-supplied check over values of type T. The function returns null for a valid value
 * and a message otherwise, and ValidateWithException turns a message into a
 * ParameterValidationException carrying the attached parameter.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class Validation<T> : ParameterAttribute, IValidation
    {
        private readonly Func<T, IParameterValidationContext, string> validate;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Validation{T}" /> class.
        /// </summary>
        /// <param name="validate">The validation function</param>
        /// <exception cref="ArgumentNullException"></exception>
        public Validation([NotNull] Func<T, IParameterValidationContext, string> validate)
        {
            this.validate = validate ?? throw new ArgumentNullException(nameof(validate));
        }

        /// <inheritdoc />
        public void ValidateWithException(object value, IParameterValidationContext context)
        {
            var validationResult = Validate(value, context);
            if (validationResult != null)
            {
                throw new ParameterValidationException(Parameter, validationResult);
            }
        }

        /// <inheritdoc />
        public string Validate(object value, IParameterValidationContext context)
        {
            switch (value)
            {
                // A null value never matches this type pattern, so it falls to the cast below. For
                // a reference type T that cast passes null on to the function.
                case T currentValue:
                    return validate(currentValue, context);
                default:
                    try
                    {
                        return validate((T)value, context);
                    }
                    catch (InvalidCastException)
                    {
                        // A failed cast becomes an ArgumentException naming the parameter, and the
                        // name is left blank when no parameter is attached.
                        throw new ArgumentException($"The value of the parameter '{Parameter?.Name}'  must be of type {typeof(T).FullName}.",nameof(value));
                    }
            }
        }
    }
}
