/*
 * Lifecycle states of a job action, numbered in steps of ten in their declared order, ending with
 * Cancelled, Succeeded and Failed.
 */
namespace BelneVel.Update.Core
{
    public enum UpdateJobActionState
    {
        Initializing = 0,
        WaitForDownload = 10,
        WaitForMissingPackage = 20,
        Downloading = 30,
        Uploading = 40,
        WaitForExecution = 50,
        Executing = 60,
        Cancelled = 70,
        Succeeded = 80,
        Failed = 90
    }
}
