/*
 * Creates the top-level safety configuration objects: mediator, view model, machine data service
 * and safety product service.
 */
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IDataModelFactory
    {
        /// <summary>
        /// For Online.
        /// </summary> 
        ISafetyConfigMediator CreateMediator(IDeviceController deviceController);
        /// <summary>
        /// For Offline import.
        /// </summary>
        ISafetyConfigMediator CreateMediator(IDeviceController deviceController, IDirectoryResource safetyFilesDestinationDir);
        /// <summary>
        /// The only factory method that takes no device controller.
        /// </summary>
        ISafetyMachineDataService CreateSafetyMachineDataService();
        ISafetyProductService CreateSafetyProductService(IDeviceController deviceController);
        ISafetyConfigBaseVM CreateViewModel(IDeviceController deviceController);
    }
}
