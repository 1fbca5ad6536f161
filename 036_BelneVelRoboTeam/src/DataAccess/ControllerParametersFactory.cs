/*
 * Creates network parameter objects for a controller by wrapping the properties accessor that the
 * injected factory returns for it. Each call builds a fresh ControllerParameters; nothing is
 * cached or shared between calls.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.DataAccess
{
    public class ControllerParametersFactory : IControllerParametersFactory
    {
        private readonly IPropertiesAccessorFactory propertiesAccessorFactory;

        public ControllerParametersFactory(IPropertiesAccessorFactory propertiesAccessorFactory)
        {
            this.propertiesAccessorFactory = propertiesAccessorFactory;
        }

        public INetworkControllerParameters GetNetworkControllerParams(IDeviceController controller)
        {
            return new ControllerParameters(propertiesAccessorFactory.GetPropertiesAccessor(controller));
        }
    }
}
