/*
 * Outcome of a copy; Success is an alias equal to Successful.
 */
namespace BelneVel.CoreUtil.IO
{
    public enum CopyResult
    {
        Failed = 0,

        Successful = 1,

        Canceled = 2,
        Success = Successful
    }
}
