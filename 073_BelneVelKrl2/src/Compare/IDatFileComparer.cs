namespace BelneVel.Krl2.Compare
{
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Defines the members of a comparer intended to organize and compare dat-files.
    /// </summary>
    public interface IDatFileComparer
    {
        /// <summary>
        /// Determines whether the specified dat file codes are equal using the current rules.
        /// </summary>
        /// <param name="leftDatFileCode">
        /// The left dat file code.
        /// </param>
        /// <param name="rightDatFileCode">
        /// The right dat file code.
        /// </param>
        /// <returns></returns>
        bool AreEqual(string leftDatFileCode, string rightDatFileCode);

        /// <summary>
        /// Determines whether the specified dat files are equal using the current rules.
        /// </summary>
        /// <param name="left">
        /// The left dat file.
        /// </param>
        /// <param name="right">
        /// The right dat file.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified dat files are; otherwise, <c>false</c>.
        /// </returns>
        bool AreEqual(IDatFile left, IDatFile right);

        /// <summary>
        /// Gets a list of comparison differences between the two dat files.
        /// </summary>
        /// <param name="leftDatFileCode">
        /// The left dat file code.
        /// </param>
        /// <param name="rightDatFileCode">
        /// The right dat file code.
        /// </param>
        /// <returns></returns>
        IList<ICompareDifference> Compare(string leftDatFileCode, string rightDatFileCode);

        /// <summary>
        /// Gets a list of comparison differences between the two dat files.
        /// </summary>
        /// <param name="left">
        /// The left dat file.
        /// </param>
        /// <param name="right">
        /// The right dat file.
        /// </param>
        /// <returns>
        /// A collection of the comparison differences between the two dat files;
        /// an empty collection if no differences were returned
        /// </returns>
        IList<ICompareDifference> Compare(IDatFile left, IDatFile right);
    }
}
