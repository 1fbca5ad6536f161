/*
 * Internal three-member enum; its members take the default values 0, 1 and 2.
 */
namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    internal enum MotionDataRequestMode
    {
        ClassicMotion,
        SplineBlock,
        SplineSegment
    }
}
