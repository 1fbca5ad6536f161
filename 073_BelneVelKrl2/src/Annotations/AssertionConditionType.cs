namespace BelneVel.Krl2.Annotations
{
    /// <summary>
    /// Specifies the condition type.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// The condition has the form "parameter value == true"
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        /// The condition has the form "parameter value == false"
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// The condition has the form "parameter value == null"
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// The condition has the form "parameter value != null"
        /// </summary>
        IS_NOT_NULL = 3
    }
}
