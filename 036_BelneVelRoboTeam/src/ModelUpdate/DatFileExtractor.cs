using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Krl.CodeGeneration;
using BelneVel.RoboTeam.CodeGeneration;

namespace BelneVel.RoboTeam.ModelUpdate
{
  /// <summary>
  /// Base of the extractors that read one .dat file of a device controller back into the cell
  /// model: holds the controller, the object store, the loaded file model and the message handler.
  /// </summary>
  abstract class DatFileExtractor
  {
    protected RoboTeamBuildMessageHandler messageHandler;

    protected DatFileExtractor(IDeviceController deviceController, IObjectStore objectStore)
    {
      DeviceController = deviceController;
      ObjectStore = objectStore;
    }

    protected IDeviceController DeviceController { get; private set; }

    protected IObjectStore ObjectStore { get; private set; }

    /// <summary>
    /// The model loaded by the last successful <see cref="GetModel"/>.
    /// </summary>
    protected KrlModuleModelWrapper ModuleModelWrapper { get; private set; }

    /// <summary>
    /// Loads the controller's file at <paramref name="filePath"/> through the object store's file
    /// model provider; false when there is no provider or the file gives no KRL model.
    /// </summary>
    protected bool GetModel(string filePath)
    {
      var provider = ObjectStore.GetService<IFileModelWrapperProvider>();
      if (provider == null)
        return false;

      ModuleModelWrapper = provider.GetFileModel<KrlModuleModelWrapper>(DeviceController, filePath, true) as KrlModuleModelWrapper;
      return ModuleModelWrapper != null;
    }
  }
}
