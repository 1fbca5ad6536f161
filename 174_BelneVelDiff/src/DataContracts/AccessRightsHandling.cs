namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Flags how the AccessRight shall be handled.
    /// </summary>
    public enum AccessRightsHandling
    {
        /// <summary>
        /// Identical AccessRights shall not be reflected.
        /// </summary>
        Ignore,

        /// <summary>
        /// Identical AccessRights shall be grouped together.
        /// </summary>
        GroupBy,

        /// <summary>
        /// Children the access rights manager denies are left out while the children are loaded.
        /// </summary>
        FilterAccessDeniedWhileLoadingChildren,

        // Name used by the machine-data merge (159).
        ignoreAccessRightsOnComparison = Ignore
    }
}
