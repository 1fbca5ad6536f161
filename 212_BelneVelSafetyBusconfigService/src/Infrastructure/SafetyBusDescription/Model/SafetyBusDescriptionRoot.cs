/*
 * Top of the parsed safety bus description: the bus instances plus the controller's own device
 * entry. Both must be non-null, though the bus list may be empty.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.Model
{
    public class SafetyBusDescriptionRoot
    {
        #region Constructors

        public SafetyBusDescriptionRoot(
            IEnumerable<ISafetyBusDescriptionBus> busInstances,
            ISafetyBusDescriptionDevice ownController)
        {
            if (busInstances == null)
            {
                throw new ArgumentNullException("busInstances");
            }
            if (ownController == null)
            {
                throw new ArgumentNullException("ownController");
            }

            // The provider passes an array here, so enumerating BusInstances does not reparse the
            // bus elements.
            this.BusInstances = busInstances;
            this.OwnController = ownController;
        }

        #endregion Constructors
        #region Properties

        public IEnumerable<ISafetyBusDescriptionBus> BusInstances { get; }

        public ISafetyBusDescriptionDevice OwnController { get; }

        #endregion Properties
    }
}
