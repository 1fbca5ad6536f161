namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Specifies the different arithmetic operators (binary).
    /// </summary>
    public enum ArithmeticOperators
    {
        /// <summary>
        /// The plus operator.
        /// </summary>
        Plus,

        /// <summary>
        /// The minus operator.
        /// </summary>
        Minus,

        /// <summary>
        /// The multiplication operator.
        /// </summary>
        Multiply,

        /// <summary>
        /// The division operator.
        /// </summary>
        Division,

        /// <summary>
        /// The matrix multiplication (also known as cross product) operator.
        /// </summary>
        MatrixMultiply,
        Times = Multiply
    }
}
