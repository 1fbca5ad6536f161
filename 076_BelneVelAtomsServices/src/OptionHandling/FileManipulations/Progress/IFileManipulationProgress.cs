namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress
{
    /// <summary>
    /// Counts progress in single steps up to a maximum built from one or more element counts.
    /// </summary>
    public interface IFileManipulationProgress
    {
        /// <summary>
        /// Increments the progress by one.
        /// </summary>
        void IncrementProgress();

        /// <summary>
        /// Sets the progress maximum value by the
        /// counts of elements.
        /// </summary>
        void SetProgressMaximumValue(params int[] elementCounts);
    }
}
