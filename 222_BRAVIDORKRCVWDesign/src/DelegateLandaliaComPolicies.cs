namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Represents a method that processes a statement node.
    /// </summary>
    public delegate void ProcessStatementDelegate(TreeNode statementNode);

    /// <summary>
    ///     Represents a method that processes a binary operator.
    /// </summary>
    /// <param name="thisOperator">The this operator.</param>
    /// <returns></returns>
    public delegate int ProcessOperatorDelegate(BinaryOperator thisOperator);

    /// <summary>
    ///     Represents a method that writes a new value to an operand.
    /// </summary>
    /// <param name="thisOperand">The this operand.</param>
    /// <param name="theNewValue">The new value.</param>
    public delegate void WriteOperandDelegate(Operand thisOperand, int theNewValue);

    /// <summary>
    ///     Represents a method that processes a unary operator.
    /// </summary>
    /// <param name="thisOperator">The this operator.</param>
    /// <returns></returns>
    public delegate int ProcessUnaryOperatorDelegate(Operator thisOperator);

    /// <summary>
    ///     Represents a method that reads the value of an operand.
    /// </summary>
    /// <param name="thisOperand">The this operand.</param>
    /// <returns></returns>
    public delegate int ReadOperandDelegate(Operand thisOperand);
}
