namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Fluent builder for an integer constant; the number format is set separately from the value.
    /// </summary>
    public interface IConstantIntegerBuilder
    {
        /// <summary>
        /// Returns an instance of <see cref="IKrlConstantInteger"/>.
        /// </summary>
        IKrlConstantInteger Build();

        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The intger value.
        /// </param>
        IConstantIntegerBuilder WithValue(int value);

        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The krl number format.
        /// </param>
        IConstantIntegerBuilder WithNumberFormat(KrlNumberFormat value);
    }
}
