namespace BelneVel.Krl2.Compare
{
    /// <summary>
    /// Defines the types of occured changes during a compare.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// No matching item found.
        /// </summary>
        Unknown,

        /// <summary>
        /// An object has been changed.
        /// </summary>
        Changed,

        /// <summary>
        /// An object has been deleted.
        /// </summary>
        Deleted,

        /// <summary>
        /// An object has been added.
        /// </summary>
        Added
    }
}
