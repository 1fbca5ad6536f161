/*
 * Operations Program can run; each needs a SqlCe source format.
 */
namespace BelneVel.ProjectTransformer.Contracts
{
    internal enum TransformAction
    {
        Repair,
        Transform
    }
}
