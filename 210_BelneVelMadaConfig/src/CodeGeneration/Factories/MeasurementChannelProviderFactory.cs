/*
 * Creates a measurement channel provider for a controller, backed by that controller's properties
 * accessor.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Providers;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfig.CodeGeneration.Factories
{
    /// <summary>
    /// Hands out the measurement channel provider of a controller.
    /// </summary>
    public class MeasurementChannelProviderFactory : IMeasurementChannelProviderFactory
    {
        private readonly IObjectStore objectStore;

        public MeasurementChannelProviderFactory(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        public IMeasurementChannelProvider GetProvider(IDeviceController deviceController)
        {
            // The accessor factory is fetched from the object store on every call and nothing is
            // kept, so each call yields a separate provider.
            var accessorFactory = this.objectStore.GetService<IPropertiesAccessorFactory>();
            return new MeasurementChannelProvider(accessorFactory.GetPropertiesAccessor(deviceController));
        }
    }
}
