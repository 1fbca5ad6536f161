namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Represents a conflict that occurred during the validation. 
    /// </summary>
    public class SyncConflict
    {
        /// <summary>
        /// Shared instance that callers compare by reference; it must not be mutated, because it is
        /// returned from many places.
        /// </summary>
        private static readonly SyncConflict EmptyConflict = new SyncConflict(ConflictElementType.None, ConflictType.None, string.Empty) { Silent = true };

        /// <summary>
        /// Conflicts are solvable by default; creators set IsSolvable to false where the user
        /// cannot resolve them.
        /// </summary>
        public SyncConflict(ConflictElementType elementType, ConflictType type, string localizedDescription = "")
        {
            Type = type;
            ElementType = elementType;
            LocalizedDescription = localizedDescription;
            IsSolvable = true;
        }
        /// <summary>
        /// Type defaults to None here, so IsEmpty is true until a type is set.
        /// </summary>
        public SyncConflict()
        {
            LocalizedDescription = string.Empty;
            IsSolvable = true;
        }

        public static SyncConflict Empty
        {
            get { return EmptyConflict; }
        }

        /// <summary>
        /// Type of the affected synchronization item.
        /// </summary>
        public ConflictElementType ElementType { get; set; }

        /// <summary>
        /// The default solve solution for the conflict. True for the solution "Overwrite", false for "Don't overwrite", null if there is a conflict and no default solution. 
        /// If there is already a default solution (not null), the conflict will not be presented to the user.
        /// </summary>
        public bool? Solve { get; set; }

        /// <summary>
        /// Indicates whether the user is able to solve the conflict.
        /// </summary>
        public bool IsSolvable { get; set; }

        /// <summary>
        /// A bit-encoded enumeration which describes the error that occurred.
        /// </summary>
        public ConflictType Type { get; set; }

        /// <summary>
        /// A description of the occurred conflict.
        /// </summary>
        public string LocalizedDescription { get; set; }

        /// <summary>
        /// Marks a conflict as not worth to present to the user.
        /// </summary>
        public bool Silent { get; set; }

        /// <summary>
        /// Checks by type rather than by reference, so a conflict whose flags were all cleared also
        /// counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return Type == ConflictType.None;
        }
    }
}
