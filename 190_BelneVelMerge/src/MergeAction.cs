namespace BelneVel.Merge
{
    /// <summary>
    /// What a merge does to one object. None means no action, and the display helpers draw no
    /// change mark for it.
    /// </summary>
    public enum MergeAction
    {
        /// <summary>
        /// No action
        /// </summary>
        None,

        /// <summary>
        /// Object will be changed
        /// </summary>
        Change,

        /// <summary>
        /// Object will be added
        /// </summary>
        Add,

        /// <summary>
        /// Object will be deleted
        /// </summary>
        Delete,

        // Used by the tool/base merge (BelneVel.ToolBaseManagement).
        Equal,

        FirstModified,

        SecondModified,

        BothModified,

        Highlighting,

        // Used by the file and safety merge (BelneVel.Diff).

        Added,

        Changed,

        Deleted,

        Modified,

        Unchanged,

        Undecided,

        Excluded,

        Forbidden,

        Source,

        DestinationAndSource,

        DestinationNoSource,

        SourceRestored,

        TargetRestored,

        // Used by the MADA merge (BelneVel.MadaConfiguration.WorkVisual).
        NoAction,

        CopyToTarget,

        DontCopy,

        Ignore,

        Merge,

        Update,

        Remove,

        Removed,
        // Used by the PLC merge (BelneVel.SignalConnection.KrcIoAdapter): the source replaces the target, is added to
        // it, the target element is removed or replaced.
        Replace = Change,
        Addition = Add,
        TargetRemoval = Remove,
        TargetReplacement = Update,

        // Used by the fieldbus merge (BelneVel.FieldbusMerge): the actions its merge nodes choose and its tasks carry out.

        Adjust = 53,

        CheckPreconditions = 54,

        CopyConnection,

        Copy_Child_Into_Parent,

        DeleteRight,

        DeleteTargetAddSource,

        ExistsOnlyInSource,

        IfDifferentTakeSource,

        IgnoreConnection,

        LeftToRight,

        MergeInformation,

        ReplaceByDisplayName,

        ReplaceById,

        Reverse_Copy_Child_Into_Parent,

        RightToLeft,

        SetMissing,

        SyncDfToFdt,

        Transfer,

        Transport,

        TransportSourceToTarget,

        Undefined,

        UseLeft,

        UseRight,

        UserDependedConflict,

        WriteToEcos,
    }
}
