/*
 * Internal result states of a drive-to-servo connection check, with explicit values.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    internal enum DriveServoConnectionState
    {
        Ok = 0,
        MinimumCurrentNotReached = 1,
        WrongSupplyVoltage = 2,
        WrongBallastResistor = 3,
        NoBallastResistor = 4,
        ServoOversized = 5
    }
}
