namespace BelneVel.Krl
{
    /// <summary>
    /// Writes the KRL boolean literals in upper case.
    /// </summary>
    public class ConstantBool : ConstantGeneric<bool>
    {
        public ConstantBool(bool value) : base(value)
        {
        }

        #region Overrides of Constant

        /// <summary>
        ///     Returns the KRL representation of this <see cref="KrlElement" />.
        ///     Furthermore the <paramref name="indentationCounter" /> is incremented.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            // KRL writes booleans as the upper-case keywords TRUE and FALSE.
            return Value ? "TRUE" : "FALSE";
        }

        #endregion
    }
}
