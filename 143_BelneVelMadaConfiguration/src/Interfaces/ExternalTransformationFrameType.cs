/*
 * Five transformation frame kinds with explicit values from 0 through 4.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public enum ExternalTransformationFrameType
    {
        RootAxis1 = 0,
        Axis1Axis2 = 1,
        Axis2Axis3 = 2,
        Flange = 3,
        MeasurementPin = 4
    }
}
