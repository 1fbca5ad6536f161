/*
 * Error kinds for jumps: default, invalid or missing device, online state, invalid URI, missing
 * diagnostic item or command, and topology.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    public enum JumpErrors
    {
        Default,
        DeviceNotValid,
        FDTGoOnlineStateError,
        JumpUriInvalid,
        DiagnosticItemNotAvailable,
        DeviceNotInProject,
        TopologyError,
        DiagnosisCommandNotAvailable
    }
}
