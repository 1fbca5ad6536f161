// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    public partial class EcSlaveCfgDc
    {
        /// <summary>The slave's DC settings (the operating mode in use).</summary>
        public DcSettings Settings { get; private set; } = new DcSettings();

        /// <summary>Takes the settings; a user defined mode joins the modes.</summary>
        public void Write(DcSettings settings, bool notify)
        {
            this.Settings = settings;
            var mode = settings.OpMode;
            if (mode != null && mode.IsUserDefined)
            {
                this.OpModes.RemoveAll(m => m.IsUserDefined && m.Name == mode.Name);
                this.OpModes.Add(mode);
            }
        }

        /// <summary>DC settings of a slave.</summary>
        public class DcSettings
        {
            /// <summary>The operating mode in use.</summary>
            public OpModeEntry OpMode { get; set; } = new OpModeEntry { Name = "FreeRun", Description = "FreeRun/SM-Synchron" };
        }

        public partial class OpModeEntry
        {
            /// <summary>The register values of the mode (AssignActivate 0x0980, SYNC0/1 cycle and shift times).</summary>
            public DcRegHelper RegHelper { get; } = new DcRegHelper();
        }

        /// <summary>
        /// The DC registers of an operating mode. AssignActivate bits: 0x0100 cyclic unit on (sync out),
        /// 0x0200 SYNC0, 0x0400 SYNC1, 0x0001/0x0002 latch 0/1 (as the engine keeps them).
        /// </summary>
        public class DcRegHelper
        {
            /// <summary>The AssignActivate word.</summary>
            public ushort AssignActivate { get; set; }

            /// <summary>True when the cyclic unit drives the SYNC signals.</summary>
            public bool SyncOutEnabled
            {
                get => (this.AssignActivate & 0x0100) != 0;
                set => this.AssignActivate = (ushort)(value ? this.AssignActivate | 0x0100 : this.AssignActivate & ~0x0700);
            }

            /// <summary>Latch unit 0 on.</summary>
            public bool Latch0Enabled
            {
                get => (this.AssignActivate & 0x0001) != 0;
                set => this.AssignActivate = (ushort)(value ? this.AssignActivate | 0x0001 : this.AssignActivate & ~0x0001);
            }

            /// <summary>Latch unit 1 on.</summary>
            public bool Latch1Enabled
            {
                get => (this.AssignActivate & 0x0002) != 0;
                set => this.AssignActivate = (ushort)(value ? this.AssignActivate | 0x0002 : this.AssignActivate & ~0x0002);
            }

            /// <summary>SYNC0 cycle time in ns (0: the master's cycle).</summary>
            public double Sync0CycleTime { get; set; }

            /// <summary>SYNC0 shift time in ns.</summary>
            public double Sync0ShiftTime { get; set; }

            /// <summary>SYNC1 cycle time in ns.</summary>
            public double Sync1CycleTime { get; set; }

            /// <summary>SYNC1 shift time in ns.</summary>
            public double Sync1ShiftTime { get; set; }
        }
    }
}
