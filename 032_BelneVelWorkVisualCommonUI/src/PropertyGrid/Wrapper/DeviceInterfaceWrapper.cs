/*
 * Exposes an IDeviceInterface to the property grid through the named-domain-object wrapper and
 * adds no members of its own.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class DeviceInterfaceWrapper :
        NamedDomainObjectWrapper<IDeviceInterface>
    {
        public DeviceInterfaceWrapper(IDeviceInterface originalObject)
            : base(originalObject)
        {
        }
    }
}
