namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The IFilePartComment interface is representing a part in a data file that is
    /// not part of a function.
    /// </summary>
    public interface IFilePartComment : IKrlFilePart
    {
        /// <summary>
        /// Gets the comment of the comment line.
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// Determines if the comment part is an empty line.
        /// </summary>
        /// <returns>
        /// Returns true if it is an empty line, otherwise false.
        /// </returns>
        bool IsEmptyLine();
    }
}
