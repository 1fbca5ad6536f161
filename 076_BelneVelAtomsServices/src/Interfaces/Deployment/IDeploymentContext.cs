/*
 * Gives the domain objects selected as deployment targets, as a read-only collection.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.Collections.Generic;

    using Syritia.ObjectStore.DomainObjects;

    public interface IDeploymentContext
    {
        IReadOnlyCollection<IDomainObject> SelectedTargetObjects { get; }
    }
}
