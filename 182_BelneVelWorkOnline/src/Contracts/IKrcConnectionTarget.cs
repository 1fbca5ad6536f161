/*
 * A connection target that also exposes full device information.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkOnline.Connections;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IKrcConnectionTarget : IConnectionTarget
    {
        FullDeviceInfo DeviceInfo { get; }
    }
}
