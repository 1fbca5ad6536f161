/*
 * Wraps the selected target objects as a deployment context, copying them into a list when
 * constructed.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.Interfaces.Deployment;

namespace BelneVel.KrcOnline.Deployment
{
    internal class DeploymentContext : IDeploymentContext
    {
        public DeploymentContext(IEnumerable<IDomainObject> selectedTargetObjects)
        {
            // ToList takes a snapshot, so later changes to the source sequence are not seen
            // through SelectedTargetObjects.
            SelectedTargetObjects = selectedTargetObjects.ToList();
        }

        public IReadOnlyCollection<IDomainObject> SelectedTargetObjects { get; }
    }
}
