/*
 * Three options for a bus's user configuration flag, numbered 0 to 2.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.Model
{
    public enum BusInstanceUserConfigFlag
    {
        FILE_MUST_EXIST = 0,
        ALWAYS_CREATE = 1,
        NONE = 2
    }
}
