/*
 * Gives the time of a controller's last machine data change, plus a change event.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.MachineData 
{
    public interface IMachineDataAppService
    {
        DateTime GetLastModifiedTimeStamp(string controllerId);

        event EventHandler<MachineDataEventArgs> MachineDataChanged;
    }
}
