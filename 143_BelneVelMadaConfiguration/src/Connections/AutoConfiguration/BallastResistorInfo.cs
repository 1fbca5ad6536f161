/*
 * Carries a drive-box flag and an integer power value for one ballast resistor.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    internal class BallastResistorInfo
    {
        public bool DriveBox { get; set; }

        public int Power { get; set; }
    }
}
