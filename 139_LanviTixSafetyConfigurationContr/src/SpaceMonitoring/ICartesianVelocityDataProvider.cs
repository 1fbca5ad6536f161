/*
 * Supplies the common safety velocity data for a controller, identified by a string id.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  using BelneVel.Interfaces.Safety;

  public interface ICartesianVelocityDataProvider
  {
    ICommonSafetyData GetVelocityData(string controllerId);
  }
}
