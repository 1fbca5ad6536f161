namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Defines a constant real builder.
    /// </summary>
    public interface IConstantRealBuilderBase
    {
        /// <summary>
        /// Returns an instance of <see cref="IKrlConstantReal" />.
        /// </summary>
        IKrlConstantReal Build();

        /// <summary>
        /// Sets the scientific format in the constant.
        /// </summary>
        IConstantRealBuilderScientific ToScientificFormat();

        /// <summary>
        /// Sets the normal format in the constant.
        /// </summary>
        IConstantRealBuilderNormal ToNormalFormat();
    }

    /// <summary>
    /// Normal-format real builder; the value is given directly.
    /// </summary>
    public interface IConstantRealBuilderNormal : IConstantRealBuilderBase
    {
        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The intger value.
        /// </param>
        IConstantRealBuilder WithValue(double value);
    }

    /// <summary>
    /// Scientific-format real builder; the value is given as a mantissa and an exponent.
    /// </summary>
    public interface IConstantRealBuilderScientific : IConstantRealBuilderBase
    {
        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The exponent.
        /// </param>
        IConstantRealBuilder WithExponent(int value);

        /// <summary>
        /// Sets the value of the constant.
        /// </summary>
        /// <param name="value">
        /// The mantissa.
        /// </param>
        IConstantRealBuilder WithMantissa(double value);
    }
}
