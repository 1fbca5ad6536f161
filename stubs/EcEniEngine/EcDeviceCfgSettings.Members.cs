// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    public partial class EcDeviceCfgSettings
    {
        /// <summary>The master settings.</summary>
        public DeviceSettings Settings { get; private set; } = new DeviceSettings();

        /// <summary>Takes the settings.</summary>
        public void Write(DeviceSettings settings, bool notify)
        {
            this.Settings = settings;
        }

        /// <summary>Settings of the master.</summary>
        public class DeviceSettings
        {
            /// <summary>Local master or a remote one (server mode).</summary>
            public MasterMode Mode { get; set; } = MasterMode.Local;

            /// <summary>The cyclic tasks (one per separate cycle, named by its comment).</summary>
            public List<CyclicTask> CyclicTasks { get; } = new List<CyclicTask>();
        }

        /// <summary>A cyclic task of the master.</summary>
        public class CyclicTask
        {
            /// <summary>The comment (the name of the slave the task is for).</summary>
            public string Comment { get; set; }

            /// <summary>The cycle time in microseconds.</summary>
            public uint CycleTime { get; set; } = 1000;
        }
    }
}
