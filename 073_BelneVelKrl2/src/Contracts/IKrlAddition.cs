namespace BelneVel.Krl2.Contracts
{
    using System.Collections.Generic;

    /// <summary>
    /// A sum of multiplications; IfScopeInitializer treats an addition with more than one operand
    /// as arithmetic.
    /// </summary>
    public interface IKrlAddition : IKrlNode, IConstantValueNode
    {
        /// <summary>
        /// Gets the operands that are used in the addition.
        /// </summary>
        IReadOnlyList<IKrlMultiplication> Operands { get; }

        /// <summary>
        /// Gets the arithmetic operator list that are declared in the addition.
        /// </summary>
        IReadOnlyList<IKrlArithmeticOperator> Operators { get; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <param name="expectedType">
        /// The expected type of the constant.
        /// </param>
        /// <returns>
        /// Returns the type of the data.
        /// </returns>
        IKrlDataType GetDataType(IKrlDataType expectedType);
    }
}
