namespace BelneVel.Krl2.Compare
{
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Represents a single object that has been identified as a difference in a comparison.
    /// </summary>
    public interface ICompareDifference
    {
        /// <summary>
        /// Gets the ComparisonType of the Result.
        /// </summary>
        ChangeType ChangeType { get; }

        /// <summary>
        /// Gets the InnerDifferences.
        /// </summary>
        IList<ICompareDifference> InnerDifferences { get; }

        /// <summary>
        /// Gets the left node of the comparison.
        /// </summary>
        IKrlNode Left { get; }

        /// <summary>
        /// Gets the file of the left node.
        /// </summary>
        IKrlFile LeftFile { get; }

        /// <summary>
        /// Gets right node of the comparison.
        /// </summary>
        IKrlNode Right { get; }

        /// <summary>
        /// Gets the file of the right node.
        /// </summary>
        IKrlFile RightFile { get; }
    }
}
