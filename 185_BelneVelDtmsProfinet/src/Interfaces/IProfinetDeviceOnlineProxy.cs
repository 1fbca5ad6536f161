/*
 * Online proxy contract that adds an asynchronous alarm update driven by received PNIO response
 * data.
 */
using System.Threading.Tasks;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    public interface IProfinetDeviceOnlineProxy : IDeviceOnlineProxy
    {
        Task UpdateAlarmsAsync(IPnioResponseData pnioResponseData);
    }
}
