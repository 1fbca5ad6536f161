using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A <see cref="KrlElement" /> that represents a constant value.
    /// </summary>
    /// <seealso cref="KrlElement" />
    /// <seealso cref="IKrlConstant" />
    internal abstract class Constant : KrlElement, IKrlConstant
    {
        /// <summary>
        ///     Returns the value of the constant.
        /// </summary>
        /// <returns>The value.</returns>
        /// <inheritdoc />
        public abstract object GetValue();

        /// <summary>
        ///     Sets the value of the constant.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <inheritdoc />
        public abstract void SetValue(object value);

        /// <summary>
        ///     Returns the <see cref="IKrlDataType" /> of the expression.
        /// </summary>
        /// <returns>The <see cref="IKrlDataType" />.</returns>
        /// <inheritdoc />
        public abstract IKrlDataType GetDataType();
    }
}
