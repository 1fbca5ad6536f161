namespace BelneVel.Krl2.Contracts
{
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Instruction to describe an analog output.
    /// </summary>
    public interface IKrlAnalog : IKrlStatement
    {
        /// <summary>
        /// Gets the Identifier when the output is an array field.
        /// </summary>
        IKrlIdentifierReference Identifier { get; }

        /// <summary>
        /// Gets or sets the Switching Signal Output.
        /// </summary>
        IoMode Switch { get; set; }

        /// <summary>
        /// Gets the arithmetic expression describing the analog value.
        /// </summary>
        IKrlAddition Expression { get; }
    }
}
