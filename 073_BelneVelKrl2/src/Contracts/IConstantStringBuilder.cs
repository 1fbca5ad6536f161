namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Fluent builder for a string constant.
    /// </summary>
    public interface IConstantStringBuilder
    {
        /// <summary>
        /// Returns an instance of <see cref="IKrlConstantString"/>.
        /// </summary>
        IKrlConstantString Build();

        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The intger value.
        /// </param>
        IConstantStringBuilder WithValue(string value);
    }
}
