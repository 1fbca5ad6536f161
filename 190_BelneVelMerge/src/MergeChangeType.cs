namespace BelneVel.Merge
{
    /// <summary>
    /// How source and target differ for one object. The explicit values keep the numbering stable.
    /// </summary>
    public enum MergeChangeType
    {
        /// <summary>
        /// No change detected
        /// </summary>
        None = 0,

        /// <summary>
        /// Source and target are different
        /// </summary>
        Different = 1,

        /// <summary>
        /// There is no source
        /// </summary>
        NoSource = 2,

        /// <summary>
        /// There is no target
        /// </summary>
        NoTarget = 3,

        Changed = Different,
        Unchanged = None,

        // Used by the file, safety and user area merge (BelneVel.Diff).

        NoChange = None,

        Change = Different,

        Changes = Different,

        Equal = 4,

        EqualNotDraggable = 5,

        UserAreaState = 6,

        SpecialMMData = 7,

        Offline = 8,

        // Used by the symbol table merge (BelneVel.SymbolTable).

        NoChanges = None,

        Modified = Different,

        Added = NoSource,

        Deleted = NoTarget,

        // Used by the merge dialog's context preview (BelneVel.MergeComponent): what merging does to the
        // target; an element only in the source is added, one only in the target is deleted.

        Add = NoTarget,

        Delete = NoSource,

        // Used by the machine-data merge preview (159): the controller is gone from the source.

        Removed = NoSource,

        HasChanges = Different,
        // Used by the PLC merge (BelneVel.SignalConnection.KrcIoAdapter): the controller exists only in the target
        // (removal) or only in the source (addition).
        Removal = NoSource,
        Addition = NoTarget,

        // Used by the fieldbus merge (BelneVel.FieldbusMerge), where A is the target and B the source: a missing
        // target project is NoTarget, a missing source project NoSource.

        A_and_B = 9,

        A_only = NoSource,

        B_only = NoTarget,

        Full = 12,

        NewSpec = NoTarget,

        NewTarget = NoSource,

        Unknown = 15,
    }
}
