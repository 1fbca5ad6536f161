namespace BelneVel.Krl2.Compare
{
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// The IMergeRun provides all functionalities that are necessary to be able to merge two dat files.
    /// </summary>
    public interface IMergeRun
    {
        /// <summary>
        /// Gets the destination dat file.
        /// </summary>
        IDatFile DestinationFile { get; }

        /// <summary>
        /// Gets the collection of not handled syntax errors.
        /// </summary>
        ICollection<SyntaxError> Errors { get; }

        /// <summary>
        /// Gets a value indicating whether the run has errors.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Gets the list of merge element descriptions.
        /// </summary>
        IList<IMergeElementDescription> MergeElements { get; }

        /// <summary>
        /// Gets the source dat file.
        /// </summary>
        IDatFile SourceFile { get; }

        /// <summary>
        /// Executes the merge task.
        /// </summary>
        string Execute();
    }
}
