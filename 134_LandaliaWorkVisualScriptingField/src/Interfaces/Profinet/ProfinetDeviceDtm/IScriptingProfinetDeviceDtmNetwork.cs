/*
 * Network settings of a Profinet device for scripts, plus methods that list the allowed cycle
 * choices. The choices chain: ReductionRatioValues depends on a send clock factor, and
 * WatchDogValues depends on both the ratio and the factor, so choose them in that order.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm
{
    public interface IScriptingProfinetDeviceDtmNetwork
    {
        bool DeleteArpCache { get; set; }

        string DeviceName { get; set; }

        bool DisplayDiagnosticAlarmAsMessage { get; set; }

        string Gateway { get; set; }

        string IpAddress { get; set; }

        bool IsActive { get; set; }

        ushort ReductionRatio { get; set; }

        ushort SendClockFactor { get; set; }

        string SubnetMask { get; set; }

        bool UseLLDPV22ForTopologyCheck { get; set; }

        ushort UserId { get; set; }

        ushort WatchdogFactor { get; set; }

        IDictionary<object, string> SendClockFactors();

        IDictionary<object, string> ReductionRatioValues(ushort sendClockFactor);

        IEnumerable<object> WatchDogValues(ushort reductionRatio, ushort sendClockFactor);
    }
}
