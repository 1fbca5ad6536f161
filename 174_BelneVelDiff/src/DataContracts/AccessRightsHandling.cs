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

        // Name used by the machine-data merge (159).
        ignoreAccessRightsOnComparison = Ignore
    }
}
