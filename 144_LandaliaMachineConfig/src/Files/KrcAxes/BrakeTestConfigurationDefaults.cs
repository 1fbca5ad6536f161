/*
 * Compile-time defaults for a brake test setup: axis bit mask, cycle time in hours, enabled flag
 * and checksum.
 */
namespace Landalia.MachineConfig.Files.KrcAxes
{
    public struct BrakeTestConfigurationDefaults
    {
        public const int ActivatedAxesBitMask = 63;
        public const double BrakeTestCycleTime = 46.0; // in hours
        public const bool BrakeTestEnabled = false;
        public const string Checksum = "43E27A72";
    }
}
