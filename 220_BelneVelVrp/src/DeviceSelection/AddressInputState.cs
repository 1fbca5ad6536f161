/*
 * The states an entered device address can be in, from Empty to Valid.
 */
namespace BelneVel.Vrp.DeviceSelection
{
    public enum AddressInputState
    {
        Empty,
        Invalid,
        Resolving,
        AlreadySelected,
        Valid,
    }
}
