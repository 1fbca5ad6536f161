namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Interface for the file manipulation history differ factory.
    /// </summary>
    public interface IFileManipulationHistoryDifferFactory
    {
        /// <summary>
        /// Factory method to create a new diff instance.
        /// </summary>
        /// <param name="fileManipulationIdentifier">The identifier of the file manipulation.</param>
        /// <returns>A new instance of <see cref="IFileManipulationHistoryDiffer"/>.</returns>
        IFileManipulationHistoryDiffer Create(string fileManipulationIdentifier);
    }
}
