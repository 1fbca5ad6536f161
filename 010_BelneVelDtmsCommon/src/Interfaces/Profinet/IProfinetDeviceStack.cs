using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.Common.Interfaces.Profinet
{
    /// <summary>
    /// Interface for the wrapper DTM and device stack DTM containing all functions and variables to calculate disabled bits
    /// </summary>
    public interface IProfinetDeviceStack
    {
        /// <summary>
        /// Gets the device name.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetCompatibilityMode")]
        string DeviceName { get; }

        /// <summary>
        /// Gets the diagnostic alarm active.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "DiagnosticAlarmActive")]
        bool DiagnosticAlarmActive { get; }

        /// <summary>
        /// Gets the nested alarm active.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "NestedAlarmActive")]
        bool NestedAlarmActive { get; }

        /// <summary>
        /// Gets the number of i os.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "Communication_Ui_NumberOfIos")]
        ushort NumberOfIOs { get; }

        /// <summary>
        /// Gets the ProfiSafe mode.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "Communication_Ui_NumberOfSafeIos")]
        ProfiSafeMode ProfiSafeMode { get; }

        /// <summary>
        /// Gets the version as string.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetVersion")]
        string ProfinetVersion { get; }

        /// <summary>
        /// Gets the supervised busy cycle time.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "BusCycleTime2")]
        uint SlaveBusCycleTime { get; }

        /// <summary>
        /// Gets the supervised bus timeout.
        /// </summary>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "BusTimeout")]
        uint SlaveBusTimeout { get; }

        /// <summary>
        /// Gets a value indicating whether use device stack. This property serves for the persistence of setting of the corresponding check-box in the wrapper DTM.
        /// </summary>
        /// <value>
        ///   <c>true</c> if use device stack; otherwise, <c>false</c>.
        /// </value>
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "Communication_Ui_UseDeviceStack")]
        bool UseDeviceStack { get; }
    }
}
