/*
 * Fourteen connection error kinds, each given an explicit value from 0 through 13. Because every
 * value is written out, adding or reordering members leaves the numbers of the existing members
 * unchanged.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    public enum ConnectionErrorType
    {
        MissingSupplyLink = 0,
        MissingSensorResolver = 1,
        MissingServo = 2,
        MissingServoWithCorrectCurrent = 3,
        MissingServoWithCorrectBallastResistor = 4,
        ServoWithLesserCurrent = 5,
        ServoWithWrongBallastResistor = 6,
        ServoWithNoBallastResistor = 7,
        MissingBallastResistor = 8,
        UnsupportedSupplyVoltageForDrive = 9,
        NoCabineInterfaceBoard = 10,
        MissingPositionTracker = 11,
        MissingFastMeasuringChannel = 12,
        InvalidResolverChannelForCouplingGroup = 13
    }
}
