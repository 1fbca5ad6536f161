using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Encapsulates the data logic for acquiring the data container, 
    /// which is passed to the object stores and functions.
    /// </summary>
    public interface IObjectStoreResolver
    {
        /// <summary>
        /// Acquires a data container with references to the object stores.
        /// </summary>
        IContainer GetContainerWithReadOnlyData();
    }
}
