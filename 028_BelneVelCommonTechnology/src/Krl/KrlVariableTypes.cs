/*
 * Variable types of the robot language. Unknown is placed before Signal, so Char is 0, Unknown is
 * 18 and Signal is 19.
 */
namespace BelneVel.Common.Technology.Krl
{
    public enum KrlVariableTypes
    {
        Char,
        Int,
        Real,
        Bool,
        Enum,
        Struc,
        Frame,
        Axis,
        E3Axis,
        E6Axis,
        Pos,
        E3pos,
        E6pos,
        Callstack,
        TriggerExecCondition,
        SignalBool,
        SignalInt,
        SignalReal,
        Unknown,
        Signal
    }
}
