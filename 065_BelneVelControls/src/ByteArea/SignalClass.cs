namespace BelneVel.Controls.ByteArea
{
    /// <summary>
    /// A set of possible signal classes.
    /// </summary>
    public enum SignalClass
    {
        /// <summary>
        /// The signal class is undefined.
        /// </summary>
        Unknown,

        /// <summary>
        /// Signal class: digital.
        /// </summary>
        Digital,

        /// <summary>
        /// Signal class: signed integer.
        /// </summary>
        Signed,

        /// <summary>
        /// Signal class: unsigned integer.
        /// </summary>
        Unsigned,

        /// <summary>
        /// Signal class: floating point.
        /// </summary>
        Float,
        // Names of the PLC segment view: a bit, a number.
        Bool = Digital,
        Number = Unsigned,
    }
}
