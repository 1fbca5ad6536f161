using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical base implementation of the <see cref="IConstantGeneric{T}" /> interface.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="Constant" />
    /// <seealso cref="IConstantGeneric{T}" />
    /// <inheritdoc />
    internal abstract class ConstantGeneric<T> : Constant, IConstantGeneric<T>
    {
        protected ConstantGeneric()
        {
        }

        protected ConstantGeneric(T value)
        {
            Value = value;
        }

        /// <summary>
        ///     Returns the value of the constant.
        /// </summary>
        /// <returns>The value.</returns>
        /// <inheritdoc />
        public override object GetValue()
        {
            return Value;
        }

        /// <summary>
        ///     Sets the value of the constant.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValue(object value)
        {
            // The cast throws if the object is not a T, and unboxing null throws when T is a value
            // type.
            Value = (T)value;
        }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        /// <value>
        ///     The value.
        /// </value>
        public T Value { get; set; }


        public override int EndColumn
        {
            get
            {
                // An end column that was set explicitly takes precedence, otherwise the width is
                // measured from the text.
                if (EndColumnSet)
                {
                    return base.EndColumn;
                }
                // For example, a literal whose text is "123" at column 10 ends at column 13.
                return Column + ToKrl().Length;
            }
        }
    }
}
