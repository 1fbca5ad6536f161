/*
 * Three states, with explicit values, for drive package combinations.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    public enum DrivePackageCombinationState
    {
        NotDrivable = 0,
        Drivable = 1,
        DrivableWithDriveBox = 2
    }
}
