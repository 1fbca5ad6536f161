using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface for a typed comparer.
    /// </summary>
    /// <seealso cref="BelneVel.Diff.Contracts.IComparer" />
    /// <seealso cref="BelneVel.Diff.Contracts.IMerger" />
    public interface ITypedComparer : IComparer, IMerger
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        System.Type Type { get; }
    }
}
