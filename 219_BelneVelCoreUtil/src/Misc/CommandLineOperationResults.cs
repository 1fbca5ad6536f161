/*
 * Outcome enums for operations, with and without cancellation. Both names of each alias pair share
 * value 0, so a default value reads as success.
 */
namespace BelneVel.CoreUtil.Misc
{
    public enum GeneralOperationResult
    {
        Successful,
        Failed,
        Succeeded = Successful
    }

    public enum GeneralCancelableOperationResult
    {
        Successful,
        Failed,
        Canceled,
        Success = Successful
    }
}
