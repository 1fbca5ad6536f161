/*
 * Reads the configuration values of a PROFINET DTM through extension methods on IDtmProxy. Each
 * method looks up one named value with GetValue and turns the returned string into a bool, number,
 * enum or string. Every method maps a null result to a fixed default, but the conversion rules
 * differ: most flags are true only for the exact text "True", a few are true unless the text is
 * exactly "False", and numbers go through Parse methods that throw on text that is not a number in
 * range. The document models call these methods in their constructors and Initialize methods to
 * get the values they write.
 */
using System;

using Syritia.Fdt.Container;

using BelneVel.Dtms.Common.Enums;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet
{
    internal static class Extension
    {
        /// <summary>
        /// Unlike the flags below, this one uses Boolean.Parse. It accepts "true" or "false" in any
        /// letter case, with surrounding white space, and throws FormatException for any other
        /// non-null text; null gives false.
        /// </summary>
        internal static bool DiagnosticAlarmActive (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("DiagnosticAlarmActive");
            return (value == null) ? false : Boolean.Parse (value);
        }
        internal static bool EnableBusErrorBit (this IDtmProxy proxy)
        {
            // The comparison is ordinal and case-sensitive, so "true", an empty string or a
            // missing value all give false; the same rule holds for every flag compared with
            // "True".
            return proxy.GetValue ("EnableBusErrorBit") == "True";
        }
        internal static bool InvertBusErrorBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("InvertBusErrorBit") == "True";
        }
        internal static bool EnableMaintenanceDemandBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("EnableMaintenanceDemandBit") == "True";
        }
        internal static bool InvertMaintenanceDemandBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("InvertMaintenanceDemandBit") == "True";
        }
        internal static bool EnableMaintenanceRequestBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("EnableMaintenanceRequestBit") == "True";
        }
        internal static bool EnableDiagnosticAlarmBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("EnableDiagnosticAlarmBit") == "True";
        }
        internal static bool NestedAlarmActive (this IDtmProxy proxy)
        {
            return proxy.GetValue ("NestedAlarmActive") == "True";
        }
        internal static bool InvertMaintenanceRequestBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("InvertMaintenanceRequestBit") == "True";
        }
        internal static bool InvertDiagnosticAlarmBit (this IDtmProxy proxy)
        {
            return proxy.GetValue ("InvertDiagnosticAlarmBit") == "True";
        }
        internal static bool EnableProfiEnergy (this IDtmProxy proxy)
        {
            return proxy.GetValue ("EnableProfiEnergy") == "True";
        }
        /// <summary>
        /// A missing value gives 0, while text that is not a whole number from 0 to 65535 makes
        /// UInt16.Parse throw FormatException or OverflowException; the other Index methods follow
        /// the same pattern.
        /// </summary>
        internal static ushort IndexBusError (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("IndexBusError");
            return (value == null) ? (ushort)0 : UInt16.Parse (value);
        }
        internal static ushort IndexDiagnosticAlram (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("IndexDiagnosticAlarm");
            return (value == null) ? (ushort)0 : UInt16.Parse (value);
        }
        internal static ushort IndexMaintenanceDemand (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("IndexMaintenanceDemand");
            return (value == null) ? (ushort)0 : UInt16.Parse (value);
        }
        internal static ushort IndexMaintenanceRequest (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("IndexMaintenanceRequest");
            return (value == null) ? (ushort)0 : UInt16.Parse (value);
        }
        /// <summary>
        /// The check is the reverse of the "True" flags: a missing value, or any text other than
        /// exactly "False", counts as active. MultipleWriteSupported uses the same rule.
        /// </summary>
        internal static bool IsActive (this IDtmProxy proxy)
        {
            return proxy.GetValue ("IsActive") != "False";
        }
        internal static bool IsVKRC (this IDtmProxy proxy)
        {
            return proxy.GetValue ("IsVKRC") == "True";
        }
        /// <summary>
        /// Unset gives 2. The master values feed ControllerInstance, and the slave values further
        /// down feed DeviceInstance.
        /// </summary>
        internal static uint MasterBusCycleTime (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("MasterBusCycleTime");
            return (value == null) ? 2U : UInt32.Parse (value);
        }
        internal static uint MasterBusTimeout (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("MasterBusTimeout");
            return (value == null) ? 20000U : UInt32.Parse (value);
        }
        internal static bool MultipleWriteSupported (this IDtmProxy proxy)
        {
            return proxy.GetValue ("MultipleWriteSupported") != "False";
        }
        internal static bool DeleteARPCache (this IDtmProxy proxy)
        {
            return proxy.GetValue ("DeleteARPCache") == "True";
        }
        internal static uint NumberOfIOs (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("NumberOfIOs");
            return (value == null) ? 0U : UInt32.Parse (value);
        }
        internal static uint NumberOfSafeIOs (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("NumberOfSafeIOs");
            return (value == null) ? 0U : UInt32.Parse (value);
        }
        /// <summary>
        /// A missing value and text that Enum.TryParse cannot match both give the enum's default
        /// value, so bad text never throws here. This is the only GetValue call in the class that
        /// passes a second argument, true.
        /// </summary>
        internal static ProfiSafeMode ProfiSaveModus (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiSafeMode", true);
            ProfiSafeMode mode;
            return (value == null)
                ? default (ProfiSafeMode)
                : ((Enum.TryParse<ProfiSafeMode> (value, out mode)) ? mode : default (ProfiSafeMode));
        }
        /// <summary>
        /// Each ProfiEnergy timing has its own default when unset, for example 5000 here and 1000
        /// for the second pause time; non-numeric text throws like the other numeric readers.
        /// </summary>
        internal static uint ProfiEnergyTimeToPause1 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeToPause1");
            return (value == null) ? 5000U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeToPause2 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeToPause2");
            return (value == null) ? 1000U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeMinLengthOfStay1 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeMinLengthOfStay1");
            return (value == null) ? 0U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeMinLengthOfStay2 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeMinLengthOfStay2");
            return (value == null) ? 0U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeToOperate1 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeToOperate1");
            return (value == null) ? 20000U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeToOperate2 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeToOperate2");
            return (value == null) ? 1000U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeToPause254 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeToPause254");
            return (value == null) ? 50000U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeMinLengthOfStay254 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeMinLengthOfStay254");
            return (value == null) ? 10000U : UInt32.Parse (value);
        }
        internal static uint ProfiEnergyTimeToOperate254 (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfiEnergyTimeToOperate254");
            return (value == null) ? 60000U : UInt32.Parse (value);
        }
        internal static string ProfinetVersion (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("ProfinetVersion");
            // Both null and an empty string give an empty string.
            if (string.IsNullOrEmpty (value))
            {
                return string.Empty;
            }

            // The text is cut before the first asterisk, so "V2.3*x" becomes "V2.3". When there is
            // no asterisk (position -1) or it is the first character (position 0), the whole value
            // is returned unchanged.
            int position = value.IndexOf ("*", StringComparison.Ordinal);
            return (position <= 0) ? value : value.Substring (0, position);
        }
        /// <summary>
        /// DeviceName, FirmwareVersion and ControllerType return the raw value, which can be null,
        /// whereas StationName and SnmpPassword below map null to an empty string.
        /// </summary>
        internal static string DeviceName (this IDtmProxy proxy)
        {
            return proxy.GetValue ("DeviceName");
        }
        internal static string FirmwareVersion (this IDtmProxy proxy)
        {
            return proxy.GetValue ("FirmwareVersion");
        }
        internal static string ControllerType (this IDtmProxy proxy)
        {
            return proxy.GetValue ("ControllerType");
        }
        internal static uint SlaveBusCycleTime (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("SlaveBusCycleTime");
            return (value == null) ? 8U : UInt32.Parse (value);
        }
        internal static uint SlaveBusTimeout (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("SlaveBusTimeout");
            return (value == null) ? 20000U : UInt32.Parse (value);
        }
        /// <summary>
        /// DeviceBase uses this as the device name for DTMs that use the device stack. An empty
        /// result on the DeviceInstance makes PnioDriverRoot.Validate log an error.
        /// </summary>
        internal static string StationName (this IDtmProxy proxy)
        {
            string value = proxy.GetValue ("StationName");
            return (value == null) ? string.Empty : value;
        }
        internal static string SnmpPassword(this IDtmProxy proxy)
        {
            string value = proxy.GetValue("SnmpPassword");
            return (value == null) ? string.Empty : value;
        }
        /// <summary>
        /// A missing value means false. PendevRoot, DeviceBase and PnioDriverRoot all branch on
        /// this flag.
        /// </summary>
        internal static bool UseDeviceStack (this IDtmProxy proxy)
        {
            return proxy.GetValue ("UseDeviceStack") == "True";
        }
    }
}
