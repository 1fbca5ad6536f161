/*
 * Contract for looking up the safety ID of a field bus device.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.PropertyGridWrappers.Common.SafetyId
{
    public interface ISafetyIdProvider
    {
        string GetSafetyId(IFieldBusDescription fieldBusDescription);
    }
}
