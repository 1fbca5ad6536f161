using BelneVel.AtomsServices.FileInfoProvider;

namespace BelneVel.PriviVik.DataContracts
{
    /// <summary>
    /// Represents data contract for background worker result.
    /// </summary>
    public class BackgroundWorkerResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether background worker completed successfully.
        /// </summary>
        public bool Succeeded { get; set; }

        /// <summary>
        /// Gets or sets the error message if the operation was not completed successfully.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the returned information from the background worker operation.
        /// </summary>
        public IInformation Information { get; set; }
    }
}
