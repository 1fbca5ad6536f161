/*
 * Creates an object of the requested reference type for the given DeviceInfo; the type parameter
 * chooses what is built.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;
using Device = BelneVel.Atoms.Device;


namespace BelneVel.CellConfiguration.Contracts
{
  public interface IFacadeBuilder
  {
    T Create<T>( DeviceInfo deviceInfo ) where T : class;
  }
}
