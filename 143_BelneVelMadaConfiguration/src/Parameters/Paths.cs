/*
 * Holds string constants used as parameter paths or keys. Most are backslash-separated paths under
 * Mada\KRC, written as verbatim strings so the backslash needs no escaping. MaxEnergy, AxisType
 * and IsSimulated are single segments.
 */
namespace BelneVel.MadaConfiguration.Parameters
{
  public static class Paths
  {
    public const string DriveMaxEnergyPath = "MaxEnergy";
    public const string DynamicBrakeRampPath = @"Mada\KRC\DynamicBrakeRamp";
    public const string FollowingErrorThresholdPath = @"Mada\KRC\FollowingErrorThreshold";
    public const string TorqueModeFollowingErrorThresholdPath = @"Mada\KRC\TorqueModeFollowingErrorThreshold";
    public const string SpeedMonitoringThresholdPath = @"Mada\KRC\SpeedMonitoringThreshold";
    public const string SpeedDeviationThresholdPath = @"Mada\KRC\SpeedDeviationThreshold";
    public const string SpeedLimitPath = @"Mada\KRC\SpeedLimit";
    public const string DriveRaiseTimePath = @"Mada\KRC\RaiseTime";
    public const string AxisType = "AxisType";
    public const string IsSimulated = "IsSimulated";
  }
}
