namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Fluent builder for a char constant; the value and the format are set separately.
    /// </summary>
    public interface IConstantCharBuilder
    {
        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The intger value.
        /// </param>
        IConstantCharBuilder WithValue(char value);

        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="format">
        /// The krl number format.
        /// </param>
        IConstantCharBuilder WithFormat(KrlCharacterFormat format);

        /// <summary>
        /// Returns an instance of <see cref="IKrlConstantChar"/>.
        /// </summary>
        IKrlConstantChar Build();
    }
}
