/*
 * Reads named Interbus configuration, diagnostic, task and byte-offset values from an FDT DTM
 * proxy as strings and converts each one to a typed value. Every accessor follows the same three
 * steps: call GetValue with a fixed key and false, throw InvalidOperationException when the result
 * is null, then parse. The accessors share no state and can be called in any order. Parse failures
 * are not caught, so a malformed or out-of-range string surfaces as the FormatException or
 * OverflowException of the matching Parse method.
 */
using System;

using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1;

using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus
{
    /// <summary>
    /// Extension methods over IDtmProxy. Each key string is fixed inside its method, so renaming a
    /// method does not change which proxy value it reads.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// byte.Parse limits the board number to 0..255; "256" throws OverflowException rather than
        /// wrapping.
        /// </summary>
        internal static byte GetInterbusBoardnumber(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("InterbusBoardnumber", false);
            // A missing value is an error for every accessor in this class; none of them falls
            // back to a default.
            if (value == null)
                throw new InvalidOperationException("result");

            return byte.Parse(value);
        }

        /// <summary>
        /// bool.Parse accepts only "True" or "False" in any letter case, with surrounding
        /// whitespace allowed; "1" or "yes" throws FormatException.
        /// </summary>
        internal static bool GetSlaveContinueByErr(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("SlaveContinueByErr", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }

        /// <summary>
        /// Returns the parsed int unchanged, with no range check beyond what int.Parse enforces.
        /// </summary>
        internal static int GetSlaveSlaveCr(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("SlaveSlaveCr", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static bool GetSlaveSwapSlaveBytes(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("SlaveSwapSlaveBytes", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }

        /// <summary>
        /// The string accessors return the raw value as it is, so an empty string passes the null
        /// check and is returned.
        /// </summary>
        internal static string GetSlaveSlaveId(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("SlaveSlaveId", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return value;
        }

        /// <summary>
        /// Like the other flags, this needs literal boolean text; a numeric 0 or 1 from the proxy
        /// is rejected.
        /// </summary>
        internal static bool GetSlaveSlaveUsed(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("SlaveSlaveUsed", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return bool.Parse(value);
        }

        internal static int GetSlaveMaster2SlaveOkBit(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("SlaveMaster2SlaveOkBit", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static bool GetCmdConfigurationExternStart(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationExternStart", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return bool.Parse(value);
        }

        /// <summary>
        /// The baud rate is returned as the raw integer from the proxy; no mapping or lookup
        /// happens here.
        /// </summary>
        internal static int GetCmdConfigurationBaudrate(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationBaudrate", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return int.Parse(value);
        }

        internal static bool GetCmdConfigurationBrkIbErr(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationBrkIbErr", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return bool.Parse(value);
        }

        internal static bool GetCmdConfigurationUseBlockId(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationUseBlockId", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return bool.Parse(value);
        }

        /// <summary>
        /// The timeout is returned as a bare integer, and no unit conversion happens here.
        /// </summary>
        internal static int GetCmdConfigurationTimeout(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationTimeout", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return int.Parse(value);
        }

        /// <summary>
        /// Returned untouched, like the other string accessors; the file name is not checked in any
        /// way.
        /// </summary>
        internal static string GetCmdConfigurationCmdFile(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationCmdFile", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return value;
        }

        internal static int GetCmdConfigurationMsgDelay(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationMsgDelay", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static int GetCmdConfigurationComDllPort(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("CmdConfigurationComDllPort", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static bool GetConfigurationSwapMasterBytes(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationSwapMasterBytes", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }

        internal static bool GetConfigurationContinueWithWarn(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationContinueWithWarn", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }
        
        internal static string GetConfigurationDumpfile(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationDumpfile", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return value;
        }

        /// <summary>
        /// Parsed the same way as the other boolean flags, so the proxy must hold "True" or
        /// "False".
        /// </summary>
        internal static bool GetConfigurationMasterUsed(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationMasterUsed", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }

        internal static bool GetConfigurationErrAutoQuitPf(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationErrAutoQuitPf", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }

        internal static bool GetConfigurationErrClearMpmOut(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationErrClearMpmOut", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value);
        }

        /// <summary>
        /// Parsed with byte.Parse but returned as int, so the accepted range is 0..255; "300"
        /// throws OverflowException even though the return type could hold it.
        /// </summary>
        internal static int GetConfigurationWatchdog(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationWatchdog", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return byte.Parse(value);
        }

        internal static int GetConfigurationErrRetryTime(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationErrRetryTime", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        /// <summary>
        /// The proxy holds boolean text, but callers receive 1 for "True" and 0 for "False"; any
        /// other text throws FormatException.
        /// </summary>
        internal static int GetConfigurationReset(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("ConfigurationReset", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return bool.Parse(value) ? 1 : 0;
        }

        /// <summary>
        /// This and the next four diagnostic-register accessors parse plain int values and do no
        /// bit decoding.
        /// </summary>
        internal static int GetDiagnosticRegistersSlaveStatus(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("DiagnosticRegistersSlaveStatus", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static int GetDiagnosticRegistersStatus(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("DiagnosticRegistersStatus", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static int GetDiagnosticRegistersParameter1(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("DiagnosticRegistersParameter1", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static int GetDiagnosticRegistersParameter2(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("DiagnosticRegistersParameter2", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        internal static int GetDiagnosticRegistersSlaveParameter(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("DiagnosticRegistersSlaveParameter", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        /// <summary>
        /// Returned as int, so TaskAutorestart is read as a number, not as boolean text like the
        /// Configuration flags; "True" here throws FormatException.
        /// </summary>
        internal static int GetTaskAutorestart(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("TaskAutorestart", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return int.Parse(value);
        }

        /// <summary>
        /// ushort.Parse bounds the offset to 0..65535, and negative text throws OverflowException.
        /// </summary>
        internal static ushort GetInputByteOffset(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("InputByteOffset", false);
            if (value == null)
                throw new InvalidOperationException("result");
            
            return ushort.Parse(value);
        }

        /// <summary>
        /// Same 0..65535 range as the input offset, read from its own key.
        /// </summary>
        internal static ushort GetOutputByteOffset(this Syritia.Fdt.Container.IDtmProxy proxy)
        {
            string value = proxy.GetValue("OutputByteOffset", false);
            if (value == null)
                throw new InvalidOperationException("result");

            return ushort.Parse(value);
        }
    }
}
