using System;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress
{
    /// <summary>
    /// Forwards progress as a percentage and carries a cancel flag that the caller can set and the
    /// work can read. It is disposable, so owners should dispose it when the manipulation ends.
    /// </summary>
    public interface IFileManipulationProgressReporterAdapter : IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="IFileManipulationProgressReporterAdapter"/> is canceled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if canceled; otherwise, <c>false</c>.
        /// </value>
        bool Canceled { get; set; }

        /// <summary>
        /// Does the progress action with given percentage.
        /// </summary>
        void Progress(double progressPercentage, object userState);
    }
}
