/*
 * Exit codes from Main: zero success, one partial, negatives failure.
 */
namespace BelneVel.ProjectTransformer
{
    internal enum ReturnCodes
    {
        Success = 0,
        PartiallySuccess = 1,
        NoTransformer = -1,
        UnknownError = -9999
    }
}
