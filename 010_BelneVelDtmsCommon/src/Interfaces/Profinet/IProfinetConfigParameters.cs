using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.Common.Interfaces.Profinet
{
    /// <summary>
    /// Interface for the wrapper DTM which contains all Configparameters of a profinet stack device.
    /// </summary>
    public interface IProfinetConfigParameters : IProfinetDeviceStack
    {
        #region Backup and Restore
        /// <summary>
        /// <para>Enable bus error bit for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfinetDiagnosticsBusError", "ProfinetDiagnosticsEnableBit" })]
        bool EnableBusErrorBit { get; }

        /// <summary>
        /// <para>Enable diagnostic alarm bit for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfinetDiagnosticsDiagnosticAlarmBit", "ProfinetDiagnosticsEnableBit" })]
        bool EnableDiagnosticAlarmBit { get; }

        /// <summary>
        /// <para>Enable device maintenance demand bit for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "Profinet_AlarmSeverity_MaintenanceDemanded", "ProfinetDiagnosticsEnableBit" })]
        bool EnableMaintenanceDemandBit { get; }

        /// <summary>
        /// <para>Enable device maintenance request bit for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "Profinet_AlarmSeverity_MaintenanceRequired", "ProfinetDiagnosticsEnableBit" })]
        bool EnableMaintenanceRequestBit { get; }

        /// <summary>
        /// <para>Support ProfiEnergy for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfiEnergy_EnableProfiEnergy")]
        bool EnableProfiEnergy { get; }

        /// <summary>
        /// <para>Index ProfinetWrapperDtmResources.BusErrorIndex for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfinetDiagnosticsBusError", "ProfinetDiagnosticsBitIndex" })]
        ushort IndexBusError { get; }

        /// <summary>
        /// <para>Index ProfinetWrapperDtmResources.DiagnosticAlarmIndex for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfinetDiagnosticsDiagnosticAlarmBit", "ProfinetDiagnosticsBitIndex" })]
        ushort IndexDiagnosticAlarm { get; }

        /// <summary>
        /// <para>Index ProfinetWrapperDtmResources.MaintenanceDemandedIndex for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "Profinet_AlarmSeverity_MaintenanceDemanded", "ProfinetDiagnosticsBitIndex" })]
        ushort IndexMaintenanceDemand { get; }

        /// <summary>
        /// <para>Index ProfinetWrapperDtmResources.MaintenanceRequiredIndex for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "Profinet_AlarmSeverity_MaintenanceRequired", "ProfinetDiagnosticsBitIndex" })]
        ushort IndexMaintenanceRequest { get; }
        /// <summary>
        /// <para>Invert ProfinetDiagnosticsBusError value for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfinetDiagnosticsBusError", "ProfinetDiagnosticsInvertBit" })]
        bool InvertBusErrorBit { get; }

        /// <summary>
        /// <para>Invert ProfinetDiagnosticsDiagnosticAlarmBit value for backup and restore?</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfinetDiagnosticsDiagnosticAlarmBit", "ProfinetDiagnosticsInvertBit" })]
        bool InvertDiagnosticAlarmBit { get; }
        /// <summary>
        /// <para>Invert Maintenance Demanded bit and devices supports Info IODs</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "Profinet_AlarmSeverity_MaintenanceDemanded", "ProfinetDiagnosticsInvertBit" })]
        bool InvertMaintenanceDemandBit { get; }

        /// <summary>
        /// <para>Invert Maintenance Required bit and devices supports Info IODs</para>
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "Profinet_AlarmSeverity_MaintenanceRequired", "ProfinetDiagnosticsInvertBit" })]
        bool InvertMaintenanceRequestBit { get; }
        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841 Byte 76-79 value for status Bus Power Off
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_BusPowerOff", "ProfiEnergy_TimeMinLengthOfStay" })]
        uint ProfiEnergyTimeMinLengthOfStay1 { get; }

        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841 Byte 436-439 value for status Brake Stop
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_BrakeStop", "ProfiEnergy_TimeMinLengthOfStay" })]
        uint ProfiEnergyTimeMinLengthOfStay2 { get; }

        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841 Byte 3880-3883 value for status Hibernate
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_Hibernate", "ProfiEnergy_TimeMinLengthOfStay" })]
        uint ProfiEnergyTimeMinLengthOfStay254 { get; }

        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841 Byte 80-83 value for status Bus Power Off
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_BusPowerOff", "ProfiEnergy_TimeToOperate" })]
        uint ProfiEnergyTimeToOperate1 { get; }

        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841 Byte 440-443 value for status Brake Stop
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_BrakeStop", "ProfiEnergy_TimeToOperate" })]
        uint ProfiEnergyTimeToOperate2 { get; }

        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841 Byte 3884-3887 value for status Hibernate
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_Hibernate", "ProfiEnergy_TimeToOperate" })]
        uint ProfiEnergyTimeToOperate254 { get; }

        /// <summary>
        /// Value of ProfiEnergy IOD Record 0xF841  Byte 84-87 value for status Bus Power Off
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_BusPowerOff", "ProfiEnergy_TimeToPause" })]
        uint ProfiEnergyTimeToPause1 { get; }

        /// <summary>
        /// Value ProfiEnergy IOD Record 0xF841 Byte 444-447 value for status Brake Stop
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_BrakeStop", "ProfiEnergy_TimeToPause" })]
        uint ProfiEnergyTimeToPause2 { get; }

        /// <summary>
        /// Value ProfiEnergy IOD Record 0xF841 Byte 3888-3891 value for status Hibernate
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "{0} / {1}", new string[] { "ProfiEnergy_Hibernate", "ProfiEnergy_TimeToPause" })]
        uint ProfiEnergyTimeToPause254 { get; }
        #endregion
    }
}
