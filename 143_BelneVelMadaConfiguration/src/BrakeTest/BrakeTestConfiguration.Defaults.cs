/*
 * Constant brake-test defaults, plus an internal older set that differs only in its activated-axes
 * mask: 0 instead of 0b111111.
 */
namespace BelneVel.MadaConfiguration.BrakeTest
{
    public struct BrakeTestConfigurationDefaults
    {
        public const double BrakeTestCycleTime = 46d;
        public const bool BrakeTestEnabled = false;
        /// <summary>
        /// The low six bits are set, which gives the decimal value 63.
        /// </summary>
        public const int ActivatedAxesBitMask = 0b111111;
        public const string Checksum = "43E27A72";
    }

    // old defaults: 0x0, 46.0, false
    internal struct BrakeTestConfigurationDefaultsPreCrdb69883Fix
    {
        public const double BrakeTestCycleTime = 46d;
        public const bool BrakeTestEnabled = false;
        public const int ActivatedAxesBitMask = 0b0;
    }
}
