using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.Import
{
  /// <summary>
  /// Takes the system bus and shared memory addresses of the controllers' KNet.xml and KNet.config (as
  /// merged or imported into the project) into the controllers' configured network parameters.
  /// </summary>
  public class NetworkImporter : INetworkImporter
  {
    private readonly IAtomsServices atomsServices;
    private readonly IExternalFileProvider externalFileProvider;
    private readonly IControllerParametersFactory controllerParametersFactory;

    public NetworkImporter(IAtomsServices atomsServices, IExternalFileProvider externalFileProvider, IControllerParametersFactory controllerParametersFactory)
    {
      this.atomsServices = atomsServices;
      this.externalFileProvider = externalFileProvider;
      this.controllerParametersFactory = controllerParametersFactory;
    }

    public void ImportNetworkAddresses()
    {
      foreach (var controller in atomsServices.TheCell.DeviceControllers)
        ImportNetworkAddresses(controller);
    }

    /// <summary>
    /// Addresses the files do not hold leave the configured ones as they are.
    /// </summary>
    public void ImportNetworkAddresses(IDeviceController controller)
    {
      if (string.IsNullOrEmpty(controller.FirmwareVersion))
        return;
      var factory = new ImportFileModelFactory(controller, externalFileProvider);
      var parameters = controllerParametersFactory.GetNetworkControllerParams(controller);
      var knet = factory.GetKNet();
      if (knet != null)
      {
        SetIfGiven(knet.GetLocalRealTimeAddress(), value => parameters.SysBusRealTimeAddress = value);
        SetIfGiven(knet.GetLocalNonRealTimeAddress(), value => parameters.SysBusNonRealTimeAddress = value);
      }
      var knetConfig = factory.GetKNetConfig();
      if (knetConfig != null)
      {
        SetIfGiven(knetConfig.GetSharedMemoryWindowsAddress(), value => parameters.SharedMemoryAddressWindows = value);
        SetIfGiven(knetConfig.GetSharedMemoryVxWinAddress(), value => parameters.SharedMemoryAddressVxWin = value);
      }
    }

    private static void SetIfGiven(string value, System.Action<string> set)
    {
      if (!string.IsNullOrEmpty(value))
        set(value);
    }
  }
}
