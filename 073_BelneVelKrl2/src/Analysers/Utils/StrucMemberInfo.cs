namespace BelneVel.Krl2.Analysers.Utils
{
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Array size information for a struc member, read directly from the member's identifier.
    /// </summary>
    internal class StrucMemberInfo : IArrayInfo
    {
        private readonly IKrlIdentifier memberIdentifier;

        /// <summary>
        /// The identifier is not null-checked here; Dimensions and GetSize throw on use if it is
        /// null.
        /// </summary>
        public StrucMemberInfo(IKrlIdentifier memberIdentifier)
        {
            this.memberIdentifier = memberIdentifier;
        }

        /// <summary>
        /// Gets the the number of dimensions of the declarated member of the struc (i.e. RealVar[3,2] is 2).
        /// </summary>
        public int Dimensions => this.memberIdentifier.Indices.Count;

        /// <summary>
        /// Returns the size of a specific dimension.
        /// </summary>
        /// <param name="dimension">
        /// The dimension for which the size should be returned.
        /// </param>
        /// <returns>
        /// Returns the size of the dimension.
        /// </returns>
        public int GetSize(int dimension)
        {
            // Unlike IdentifierInfo, an out-of-range dimension throws instead of returning -1.
            return this.memberIdentifier.Indices[dimension];
        }
    }
}
