/*
 * Reads named parameters of a DTM proxy as strings through Extension.GetValue and converts them to
 * the types the PBDrvConfig objects store. The boolean readers compare the text with "True"; the
 * numeric readers map null to 0 and otherwise parse the text, so non-numeric text throws
 * FormatException and out-of-range text throws OverflowException. The string reader maps null to
 * an empty string.
 */
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2
{
    /// <summary>
    /// Helper class for getting the value of complex parameters.
    /// </summary>
    internal static class Extensions
    {
        internal static bool GetCheckConfigurationData(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "CheckConfigurationData", false);
            // The comparison is ordinal and case-sensitive, so null, "true", "1" or any text other
            // than exactly "True" reads as false.
            return parameter == "True" ? true : false;
        }

        internal static bool GetIsActive(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "IsActive", false);
            return parameter == "True" ? true : false;
        }

        internal static bool GetMasterUsed(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "MasterUsed", false);
            return parameter == "True" ? true : false;
        }

        internal static bool GetOnErrorClearOut(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "OnErrorClearOut", false);
            return parameter == "True" ? true : false;
        }

        internal static bool GetSlaveDataConsistence(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveDataConsistence", false);
            return parameter == "True" ? true : false;
        }

        internal static bool GetSlaveErrorAction(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveErrorAction", false);
            return parameter == "True" ? true : false;
        }

        internal static bool GetSlaveIoDataWidth(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveIoDataWidth", false);
            return parameter == "True" ? true : false;
        }

        internal static uint GetSlaveModulAddress(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveModulAddress", false);
            // uint.Parse rejects negative text such as "-1" with OverflowException, while a null
            // parameter returns 0.
            return parameter == null ? 0 : uint.Parse(parameter);
        }

        internal static byte GetDeviceId(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "DeviceId", false);
            // byte.Parse accepts only 0 to 255, so text such as "300" throws OverflowException.
            return parameter == null ? (byte)0 : byte.Parse(parameter);
        }

        internal static ushort GetBaudrate(this IDtmProxy proxy)
        {
            // The parameter name is read exactly as "Baudrate".
            string parameter = Extension.GetValue(proxy, "Baudrate", false);
            return parameter == null ? (ushort)0 : ushort.Parse(parameter);
        }

        internal static string GetSlaveName(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveName", false);
            // A missing parameter gives string.Empty, so callers never receive null from this
            // reader.
            return parameter == null ? string.Empty : parameter;
        }

        internal static uint GetSlaveNumber(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveNumber", false);
            return parameter == null ? 0 : uint.Parse(parameter);
        }

        internal static int GetSlaveStateTimeout(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveStateTimeout", false);
            // int.Parse uses the current culture's number format; a null parameter gives 0.
            return parameter == null ? 0 : int.Parse(parameter);
        }

        internal static bool GetSlaveUsed(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "SlaveUsed", false);
            return parameter == "True" ? true : false;
        }

        internal static bool GetWaitForSlaves(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "WaitForSlaves", false);
            return parameter == "True" ? true : false;
        }

        internal static int GetWatchdogTime(this IDtmProxy proxy)
        {
            string parameter = Extension.GetValue(proxy, "WatchdogTime", false);
            // A missing WatchdogTime reads as 0, which MasterSettings writes unchanged into its
            // WatchdogTime attribute.
            return parameter == null ? 0 : int.Parse(parameter);
        }
    }
}
