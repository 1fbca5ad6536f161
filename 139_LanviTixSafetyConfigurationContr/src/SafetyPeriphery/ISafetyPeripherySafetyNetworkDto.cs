/*
 * Read-only contract giving an IP address together with SnnDate and SnnTime, all as strings.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
  public interface ISafetyPeripherySafetyNetworkDto
  {
    string IpAddress { get; }
    string SnnDate { get; }
    string SnnTime { get; }
  }
}
