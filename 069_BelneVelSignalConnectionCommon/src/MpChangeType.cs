namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the kind of a change in a MultiProg project.
    /// </summary>
    public enum MpChangeType
    {
        /// <summary>
        /// Before an item is deleted.
        /// </summary>
        BeforeDeleted = 0,

        /// <summary>
        /// After an item has been deleted.
        /// </summary>
        AfterDeleted = 1,

        /// <summary>
        /// An item has been changed.
        /// </summary>
        Changed = 2,

        /// <summary>
        /// An item has been added.
        /// </summary>
        Added = 3,

        /// <summary>
        /// The error state has been changed.
        /// </summary>
        ErrorChanged = 4,
        // Names of the PLC project data: nothing, a deletion, a modification, an insertion.
        None = 5,
        Delete = BeforeDeleted,
        Modify = Changed,
        Insert = Added,
    }
}
