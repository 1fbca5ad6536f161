namespace BelneVel.BasisTech.InlineForms.Logics
{
    /// <summary>
    /// The possible states of operand
    /// </summary>
    public enum OperandType
    {
        /// <summary>
        /// Only one variable is to be checked by and
        /// </summary>
        None,

        /// <summary>
        /// operator and
        /// </summary>
        And,

        /// <summary>
        /// operator or
        /// </summary>
        Or,

        /// <summary>
        /// operator exor
        /// </summary>
        Exor,
    }
}
