/*
 * Builds data models over controller configuration files on request, and supports only the machine
 * data model. It loads the machine data file through a file model wrapper provider that is
 * resolved lazily from the service provider, then attaches a string post-processor with two steps.
 * It wraps the result together with madaServices, the device controller and a machine data creator
 * given the controller's firmware version.
 */
using System;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.FileGenerators.MachineDat;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.PostProcessing;
using BelneVel.Krl.CodeGeneration;
namespace BelneVel.MadaConfiguration.Parameters
{
    public class DatModelProvider : IDatModelProvider
    {
        private readonly IDeviceController deviceController;
        private readonly IMadaServices madaServices;
        private readonly IServiceProvider serviceProvider;
        private IFileModelWrapperProvider fileModelWrapperProvider;

        private IFileModelWrapperProvider FileModelWrapperProvider
        {
            // Resolved from the service provider on first use rather than in the constructor, then
            // cached so later calls reuse the same provider.
            get { return fileModelWrapperProvider ?? (fileModelWrapperProvider = serviceProvider.GetService<IFileModelWrapperProvider>()); }
        }

        public DatModelProvider(IServiceProvider serviceProvider, IDeviceController deviceController, IMadaServices madaServices)
        {
            this.serviceProvider = serviceProvider;
            this.deviceController = deviceController;
            this.madaServices = madaServices;
        }

        public T GetModel<T>() where T : IDatModel
        {
            // Compares the exact type argument, so asking for any other IDatModel type, including
            // a derived interface, falls through to NotSupportedException.
            if (typeof(T) == typeof(IMachineDatModel))
            {
                var krlModel = (FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(deviceController, new FilePathProvider().GetPath(ConfigFiles.MachineDat), false)) as IKrlDatModel;
                var stringPostProcessor = new StringPostProcessor();
                stringPostProcessor.AddPostProcessorStep(new CoupCompPostProcessorStep());
                stringPostProcessor.AddPostProcessorStep(new ExCoupCompPostProcessorStep());
                krlModel.AddPostProcessor(stringPostProcessor);
                var machineDatCreator = new DefaultMachineDatCreator
                {
                    KssVersion = deviceController.GetFirmwareVersion()
                };
                // The cast goes through object because C# does not allow a direct conversion from
                // MachineDatModel to the type parameter T.
                return (T)(object)new MachineDatModel(krlModel, this.madaServices, deviceController, machineDatCreator);
            }

            throw new NotSupportedException();
        }
    }
}
