/*
 * Reasons attached to a trace config update instruction; NotSpecified is zero, so it is the
 * default value.
 */
namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    public enum UpdateInstructionReason
    {
        NotSpecified = 0,
        StartIdDifferent,
        EndIdOutOfRange,
        NumberChannelsToSmall,
        ModuleNotFound,
        ParameterMismatch,
        TriggerNotFound,
        RateNotFound,
        ChannelNotFound
    }
}
