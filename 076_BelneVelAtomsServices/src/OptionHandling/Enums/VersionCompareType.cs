namespace BelneVel.AtomsServices.OptionHandling.Enums
{
    /// <summary>
    /// Type to check unequality
    /// </summary>
    public enum VersionCompareType
    {
        /// <summary>
        /// A version is lower.
        /// </summary>
        Lower,

        /// <summary>
        /// A version is lower or equal
        /// </summary>
        LowerEqual,
    }
}
