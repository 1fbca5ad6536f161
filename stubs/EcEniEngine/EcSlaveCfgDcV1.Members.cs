// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    public partial class EcSlaveCfgDcV1
    {
        private EcSlaveCfgDcV1(EcSlave slave)
        {
            this.Slave = slave;
        }

        /// <summary>The slave.</summary>
        public EcSlave Slave { get; }

        /// <summary>The sync unit calculations for a slave.</summary>
        public static EcSlaveCfgDcV1 Create(EcSlave slave)
        {
            return new EcSlaveCfgDcV1(slave);
        }

        /// <summary>SYNC0 of a mode: disabled unless the mode drives sync out with SYNC0 (AssignActivate 0x0200).</summary>
        public SyncUnit CalculateSyncUnit0(EcSlaveCfgDc.OpModeEntry mode)
        {
            if (mode == null)
            {
                return null;
            }

            var reg = mode.RegHelper;
            return new SyncUnit
            {
                Mode = reg.SyncOutEnabled && (reg.AssignActivate & 0x0200) != 0 ? ECylceTime.CUSTOM : ECylceTime.DISABLED,
                CycleTime = reg.Sync0CycleTime,
                ShiftTime = reg.Sync0ShiftTime,
            };
        }

        /// <summary>SYNC1 of a mode: disabled unless the mode drives sync out with SYNC1 (AssignActivate 0x0400).</summary>
        public SyncUnit CalculateSyncUnit1(EcSlaveCfgDc.OpModeEntry mode)
        {
            if (mode == null)
            {
                return null;
            }

            var reg = mode.RegHelper;
            return new SyncUnit
            {
                Mode = reg.SyncOutEnabled && (reg.AssignActivate & 0x0400) != 0 ? ECylceTime.CUSTOM : ECylceTime.DISABLED,
                CycleTime = reg.Sync1CycleTime,
                ShiftTime = reg.Sync1ShiftTime,
            };
        }

        /// <summary>Sets SYNC0 of a mode.</summary>
        public void UpdateSyncUnit0(EcSlaveCfgDc.OpModeEntry mode, SyncUnit unit)
        {
            var reg = mode.RegHelper;
            var on = unit.Mode != ECylceTime.DISABLED;
            reg.AssignActivate = (ushort)(on ? reg.AssignActivate | 0x0200 : reg.AssignActivate & ~0x0200);
            reg.Sync0CycleTime = unit.CycleTime;
            reg.Sync0ShiftTime = unit.ShiftTime;
        }

        /// <summary>Sets SYNC1 of a mode.</summary>
        public void UpdateSyncUnit1(EcSlaveCfgDc.OpModeEntry mode, SyncUnit unit)
        {
            var reg = mode.RegHelper;
            var on = unit.Mode != ECylceTime.DISABLED;
            reg.AssignActivate = (ushort)(on ? reg.AssignActivate | 0x0400 : reg.AssignActivate & ~0x0400);
            reg.Sync1CycleTime = unit.CycleTime;
            reg.Sync1ShiftTime = unit.ShiftTime;
        }
    }
}
