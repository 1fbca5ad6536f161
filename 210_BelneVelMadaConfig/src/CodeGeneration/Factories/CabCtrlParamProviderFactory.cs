/*
 * Builds a cabinet control parameters provider over a controller's properties accessor. When
 * asked, it also gives the provider an importer that reads files held by that controller through
 * the object store.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Providers;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfig.CodeGeneration.Factories
{
    /// <summary>
    /// Hands out the cabinet control parameters of a controller, optionally filled from the controller's cabinet file.
    /// </summary>
    public class CabCtrlParamProviderFactory : ICabCtrlParamProviderFactory
    {
        private readonly IObjectStore objectStore;

        private readonly IServiceProvider serviceProvider;

        public CabCtrlParamProviderFactory(IObjectStore objectStore, IServiceProvider serviceProvider)
        {
            this.objectStore = objectStore;
            this.serviceProvider = serviceProvider;
        }

        public ICabCtrlParametersProvider GetProvider(IDeviceController controller)
        {
            // Without an importer, the provider works from the properties accessor alone.
            return this.GetProvider(controller, false);
        }

        public ICabCtrlParametersProvider GetProvider(IDeviceController controller, bool attachImporter)
        {
            // The accessor factory is looked up from the service provider on every call and used
            // without a null check, so it must be registered there.
            var accessorFactory = (IPropertiesAccessorFactory)this.serviceProvider.GetService(typeof(IPropertiesAccessorFactory));
            var propertiesAccessor = accessorFactory.GetPropertiesAccessor(controller);
            if (!attachImporter)
            {
                return new CabCtrlParametersProvider(propertiesAccessor);
            }

            // The importer reads through a file provider bound to this controller and object
            // store, together with the default file path provider.
            var fileProvider = new LandaliaNgExternalFileProvider { DeviceController = controller, ObjectStore = this.objectStore };
            var importer = new CabCtrlFileProvider(fileProvider, FilePathProviderFactory.GetFilePathProvider(FilePathProviderTypes.Default));
            return new CabCtrlParametersProvider(propertiesAccessor, importer);
        }
    }
}
