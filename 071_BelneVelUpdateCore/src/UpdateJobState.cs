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
        Failed = 10
    }
}
