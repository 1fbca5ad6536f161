/*
 * Seven drive component kinds, each given an explicit value from 0 through 6.
 */
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    public enum DriveComponentType
    {
        Supply = 0,
        Servo = 1,
        PositionSensorStandard = 2,
        PositionSensorMicro = 3,
        PositionSensorExternal = 4,
        BallastResistor = 5,
        ForceSensor = 6
    }
}
