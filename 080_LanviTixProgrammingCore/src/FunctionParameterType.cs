namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// The direction mode of a function parameter.
    /// </summary>
    public enum FunctionParameterType
    {
        /// <summary>
        /// No specification.
        /// </summary>
        None,

        /// <summary>
        /// An input parameter.
        /// </summary>
        In,

        /// <summary>
        /// An output parameter.
        /// </summary>
        Out,
        // Names of the other version (011).
        ByValue = In,
        LOCAL = None,
    }
}
