namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Defines the access of an operation to objects in variable lists.
    /// </summary>
    public enum AccessMode
    {
        /// <summary>
        /// Unknown access method.
        /// </summary>
        Unknown,

        /// <summary>
        /// Read access.
        /// </summary>
        /// <example>
        /// var intValue = Counter.IValue;
        /// </example>
        Read,

        /// <summary>
        /// Write access.
        /// </summary>
        /// <example>
        /// Counter.IValue = counter + 1;
        /// </example>
        Write,

        /// <summary>
        /// Initialisation of variables by using a list.
        /// </summary>
        /// <example>
        /// DEFDAT datafile PUBLIC
        ///    MyList: {
        ///       Id 4, 
        ///       pos {
        ///          X 555, 
        ///          A 900
        ///        },
        ///        Finished TRUE
        ///    }.
        /// </example>
        Initialization,

        /// <summary>
        /// No access at all.
        /// </summary>
        /// <example>
        /// Counter;
        /// </example>
        None,
        ReadIndex,
        Declaration
    }
}
