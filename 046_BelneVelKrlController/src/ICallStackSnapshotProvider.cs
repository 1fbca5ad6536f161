/*
 * Declares a single method that returns an ICallStackSnapshot.
 */
namespace BelneVel.KrlController
{
    internal interface ICallStackSnapshotProvider
    {
        ICallStackSnapshot CreateSnapshot();
    }
}
