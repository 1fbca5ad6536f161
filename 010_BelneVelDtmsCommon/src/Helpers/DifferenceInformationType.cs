namespace BelneVel.Dtms.Common.Helpers
{
    /// <summary>
    /// How a line of a configuration comparison differs between the old and the new configuration.
    /// </summary>
    public enum DifferenceInformationType
    {
        /// <summary>Both configurations hold the same value.</summary>
        Same,

        /// <summary>The entry stands in the new configuration only.</summary>
        Added,

        /// <summary>The entry stands in the old configuration only.</summary>
        Removed,

        /// <summary>Both configurations hold the entry with different values.</summary>
        Modified,

        /// <summary>A line shown for orientation, no change in it.</summary>
        NoChange = Same,

        /// <summary>Equal values.</summary>
        Equal = Same,

        /// <summary>A changed value.</summary>
        Changed = Modified,

        /// <summary>A value only the new configuration holds.</summary>
        NewValue = Added,

        /// <summary>A value only the old configuration holds.</summary>
        DeletedValue = Removed,

        // Used by the fieldbus merge (BelneVel.FieldbusMerge): which side holds an item, and differences of other kinds.

        ExistsInSource = 5,

        ExistsInTarget = 6,

        FileGreater = 7,

        FileMissing = 8,

        None = 9,

        OnlyInOld = 10,

        Other = 11,

        SourceMissing = 12,

        SourceOnly = 13,

        SubConfigurationChanged = 14,

        TargetMissing = 15,

        TargetOnly = 16,

        Unknown = 17,
    }
}
