/*
 * Supplies the measurement channel provider for a given device controller.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IMeasurementChannelProviderFactory
  {
    IMeasurementChannelProvider GetProvider(IDeviceController deviceController);
  }
}
