namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// The values are implicit: Greater is 0, Lower is 1 and Identical is 2. A default instance
    /// therefore reads as Greater.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("JetBrains.Annotations", "UnusedMember.Global")]
    public enum VersionCompareResult
    {
        /// <summary>
        /// Greater than
        /// </summary>
        Greater,

        /// <summary>
        /// Lower than
        /// </summary>
        Lower,

        /// <summary>
        /// Identical
        /// </summary>
        Identical,
        Equal = Identical
    }
}
