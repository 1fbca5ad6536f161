/*
 * Extends ISolution with read-only accessors for the object store and the solution metadata.
 */
namespace BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents
{
    using Syritia.ObjectStore.Model;

    public interface IReadOnlySolution : ISolution
    {
        IReadOnlyObjectStore ObjectStore { get; }

        IReadOnlySolutionInfo ReadOnlySolutionInfo { get; }
    }
}
