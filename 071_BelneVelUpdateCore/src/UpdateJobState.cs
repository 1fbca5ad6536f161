namespace BelneVel.Update.Core
{
    public enum UpdateJobState
    {
        /// <summary>
        /// Numbering is consecutive; Cancelled, Succeeded and Failed are the end states.
        /// </summary>
        Initializing = 0,
        SelfUpdate = 1,
        Downloading = 2,
       DependencyCheck = 3,
        WaitForConfirmation = 4,
        Scheduled = 5,
        WaitForInstallationPermission = 6,
        Executing = 7,
        Cancelled = 8,
        Succeeded = 9,
        Failed = 10,

        /// <summary>
        /// States a rollout target shows without a job of the service: the package is already installed,
        /// the user postponed the update, the rollout prepares the job or transmits its packages.
        /// </summary>
        Installed = 11,
        PostponedByUser = 12,
        Preparing = 13,
        PackageTransmission = 14
    }
}
