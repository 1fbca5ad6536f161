/*
 * Kinds of update instruction; NotSpecified is zero and is the default value.
 */
namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    public enum UpdateInstructionType
    {
        NotSpecified = 0,
        Remove,
        Move,
        RangeToSmall
    }
}
