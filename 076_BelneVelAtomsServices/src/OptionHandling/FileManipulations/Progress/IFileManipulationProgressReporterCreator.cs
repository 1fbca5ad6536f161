namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress
{
    /// <summary>
    /// Creates a named progress reporter. The caller owns the returned adapter and must dispose it.
    /// </summary>
    public interface IFileManipulationProgressReporterCreator
    {
        /// <summary>
        /// Creates the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        IFileManipulationProgressReporterAdapter Create(string name);
    }
}
