using System.Globalization;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Represents a <see cref="Constant" /> in KRL that contains a generic <see cref="Constant.Value" />.
    /// </summary>
    /// <typeparam name="T">The type of the generic.</typeparam>
    /// <remarks>This class is for code sharing only. Not meant to be used outside this namespace.</remarks>
    public abstract class ConstantGeneric<T> : Constant, IConstantGeneric<T>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantGeneric{T}" /> class.
        /// </summary>
        protected ConstantGeneric()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantGeneric{T}" /> class with the specified
        ///     <paramref name="value" />.
        /// </summary>
        /// <param name="value">The value.</param>
        protected ConstantGeneric(T value)
        {
            // The constructors only store the value; whether a null is valid is left to each
            // subclass.
            Value = value;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantGeneric{T}" /> class with the specified
        ///     <paramref name="value" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="module">The module the constant belongs to.</param>
        protected ConstantGeneric(T value, Module module)
            : base(module)
        {
            Value = value;
        }

        #region Implementation of IConstantGeneric<T>

        /// <summary>
        ///     Gets or sets the value of the <see cref="Constant" />.
        /// </summary>
        /// <value>The value of the constant.</value>
        public T Value { get; set; }

        #endregion

        #region Overrides of Constant

        /// <summary>
        ///     Gets the <see cref="Constant.GetValue">Value</see> of the constant.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            // Value types such as int are boxed here.
            return Value;
        }

        /// <summary>
        ///     Sets the <see cref="Constant.GetValue">Value</see> of the constant.
        /// </summary>
        /// <param name="value">The value that is to be assigned to the Value.</param>
        public override void SetValue(object value)
        {
            if (value == null)
            {
                // A null input leaves the current value untouched instead of resetting it.
                return;
            }
            // The conversion uses the invariant culture, so the string "1.5" parses the same
            // everywhere. Incompatible input throws from ChangeType.
            Value = (T) System.Convert.ChangeType(value, typeof (T), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
