/*
 * Re-reads driver configuration files stored on a device and copies their settings onto matching
 * DTMs of an FDT project. ReRead walks the project's top-level nodes and, by DTM name, sends
 * PROFINET DTMs to one reader and two IBS PCI variants to another. Each reader finds its file
 * among the controller's external files by manifest action parameter and an MD5 check, opens the
 * archived copy, initializes the DTM and writes XPath-selected attribute values onto its
 * encapsulated object by reflection. It then saves the file's MD5 hash.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.XPath;
using System.IO;
using System.Globalization;

using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Commands;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;


namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    internal static class ReReadConfigurationsFiles
    {
        internal static void ReRead(ISyritiaFdtContainer fdtContainer, IDeviceController deviceController, IObjectStore objectStore, string pnioMd5HashByOpening)
        {
            // Without a project or a device controller there is nothing to update, so the method
            // returns silently.
            if (fdtContainer?.Project == null || deviceController == null)
                return;

            // Only direct children of the project are examined, not nested DTMs.
            foreach (var node in fdtContainer.Project.Children)
            {
                if (node is IDtmProxy dtm)
                {
                    // Names are matched exactly and case-sensitively; a DTM whose name is in
                    // neither group is left unchanged.
                    switch (dtm.Name)
                    {
                        case "PROFINET Communication DTM":
                        case "PROFINET Master Stack":
                        case "PROFINET Stack":
                        case "PROFINET":
                            ReReadPnioDriver(deviceController, objectStore, fdtContainer, dtm, pnioMd5HashByOpening);
                            break;
                        case "IBS PCI SC/RI-LK":
                        case "IBS PCI SC/RI-I-T":
                            ReReadIbsPci(deviceController, objectStore, fdtContainer, dtm);
                            break;
                    }
                }
            }
        }


        private static void ReReadPnioDriver(IDeviceController deviceController, IObjectStore objectStore, ISyritiaFdtContainer fdtContainer, IDtmProxy dtmProxy, string pnioMd5HashByOpening)
        {
            // A one-entry list searched in order; the loop ends at the first file that gets
            // processed.
            string[] filePaths = { "Config:\\User\\Common\\PNIODriver.xml" };

            IExternalFile file = null;

            foreach (string filePath in filePaths)
            {
                // The normal lookup only returns a file for which CheckMD5Hash reports false. If
                // none is found and a hash recorded at opening was passed, a second lookup accepts
                // a PNIODriver.xml whose hash differs from that one; otherwise the path is
                // skipped.
                if ((file = FindExternalFile(deviceController, filePath)) == null)
                {
                    if (filePath.Contains("PNIODriver.xml") && !string.IsNullOrEmpty(pnioMd5HashByOpening))
                    {
                        file = FindExternalFileWithDifferentMd5Hash(deviceController, filePath, pnioMd5HashByOpening);
                    }
                    if (file == null)
                        continue;
                }

                // The archived copy of the external file is read from the object store, and the
                // stream is disposed once the properties are set.
                using (Stream stream = ExternalFilesUtilities.GetArchiveFile(file, objectStore).OpenRead())
                {
                    // read the driver configuration from the file
                    XPathDocument xmlDocument = new XPathDocument(stream);
                    XPathNavigator navigator = xmlDocument.CreateNavigator();

                    // Initialization comes before the writes below, all of which target the DTM's
                    // encapsulated object.
                    fdtContainer.EnsureIsInitialized(dtmProxy);

                    // Two XPath locations are tried in order: the PROFINET element's
                    // PNIODeviceName wins, and the DeviceInstance one is used only when the first
                    // is absent.
                    SetProperty<string>(navigator, dtmProxy.EncapsulatedObject, "StationName", "//Driver/PROFINET/@PNIODeviceName", "//Driver/DeviceInstance/@PNIODeviceName");
                }

                // Saving the hash happens only after the properties were written; an exception
                // while reading skips it.
                ExternalFilesUtilities.SaveMD5Hash(file);

                // end the search
                break;
            }
        }

        private static void ReReadIbsPci(IDeviceController deviceController, IObjectStore objectStore, ISyritiaFdtContainer fdtContainer, IDtmProxy dtmProxy)
        {
            string[] filePaths = { "Config:\\User\\Common\\ibspci.xml" };

            IExternalFile file = null;

            foreach (string filePath in filePaths)
            {
                // Unlike the PROFINET reader there is no fallback by opening hash; a file is read
                // only when its MD5 check reports false.
                if ((file = FindExternalFile(deviceController, filePath)) != null)
                {
                    using (Stream stream = ExternalFilesUtilities.GetArchiveFile(file, objectStore).OpenRead())
                    {
                        // read the driver configuration from the file
                        XPathDocument xmlDocument = new XPathDocument(stream);
                        XPathNavigator navigator = xmlDocument.CreateNavigator();

                        fdtContainer.EnsureIsInitialized(dtmProxy);

                        // Each attribute is written to the property of the given name on the
                        // encapsulated object. An absent attribute leaves the property as it is,
                        // and a property missing on the object is skipped. A value that does not
                        // parse as the requested type throws out of this method.
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "InterbusBoardnumber", "//Driver/DriverInstance/INTERBUS/@BOARDNUMBER");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "SlaveContinueByErr", "//Driver/DriverInstance/SLAVE/@CONTINUE_BY_ERR");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "SlaveSlaveCr", "//Driver/DriverInstance/SLAVE/@SLAVE_CR");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "SlaveSwapSlaveBytes", "//Driver/DriverInstance/SLAVE/@SWAP_SLAVE_BYTES");
                        SetProperty<string>(navigator, dtmProxy.EncapsulatedObject, "SlaveSlaveId", "//Driver/DriverInstance/SLAVE/@SLAVE_ID");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "SlaveSlaveUsed", "//Driver/DriverInstance/SLAVE/@SLAVE_USED");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "SlaveMaster2SlaveOkBit", "//Driver/DriverInstance/SLAVE/@MASTER2SLAVE_OK_BIT");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationExternStart", "//Driver/DriverInstance/CMD_CONFIGURATION/@EXTERN_START");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationBaudrate", "//Driver/DriverInstance/CMD_CONFIGURATION/@BAUDRATE");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationBrkIbErr", "//Driver/DriverInstance/CMD_CONFIGURATION/@BRK_IB_ERR");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationUseBlockId", "//Driver/DriverInstance/CMD_CONFIGURATION/@USEBLOCKID");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationTimeout", "//Driver/DriverInstance/CMD_CONFIGURATION/@TIMEOUT");
                        SetProperty<string>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationCmdFile", "//Driver/DriverInstance/CMD_CONFIGURATION/@CMD_FILE");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationMsgDelay", "//Driver/DriverInstance/CMD_CONFIGURATION/@MSG_DELAY");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "CmdConfigurationComDllPort", "//Driver/DriverInstance/CMD_CONFIGURATION/@COM_DLL_PORT");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationSwapMasterBytes", "//Driver/DriverInstance/CONFIGURATION/@SWAP_MASTER_BYTES");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationContinueWithWarn", "//Driver/DriverInstance/CONFIGURATION/@CONTINUE_WITH_WARN");
                        SetProperty<string>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationDumpfile", "//Driver/DriverInstance/CONFIGURATION/@DUMPFILE");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationMasterUsed", "//Driver/DriverInstance/CONFIGURATION/@MASTER_USED");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationErrAutoQuitPf", "//Driver/DriverInstance/CONFIGURATION/@ERR_AUTO_QUIT_PF");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationErrClearMpmOut", "//Driver/DriverInstance/CONFIGURATION/@ERR_CLEAR_MPM_OUT");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationWatchdog", "//Driver/DriverInstance/CONFIGURATION/@WATCHDOG");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationErrRetryTime", "//Driver/DriverInstance/CONFIGURATION/@ERR_RETRY_TIME");
                        SetProperty<bool>(navigator, dtmProxy.EncapsulatedObject, "ConfigurationReset", "//Driver/DriverInstance/CONFIGURATION/@RESET");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "DiagnosticRegistersSlaveStatus", "//Driver/DriverInstance/DIAGNOSTIC_REGISTERS/@SLAVE_STATUS");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "DiagnosticRegistersStatus", "//Driver/DriverInstance/DIAGNOSTIC_REGISTERS/@STATUS");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "DiagnosticRegistersParameter1", "//Driver/DriverInstance/DIAGNOSTIC_REGISTERS/@PARAMETER1");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "DiagnosticRegistersParameter2", "//Driver/DriverInstance/DIAGNOSTIC_REGISTERS/@PARAMETER2");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "DiagnosticRegistersSlaveParameter", "//Driver/DriverInstance/DIAGNOSTIC_REGISTERS/@SLAVE_PARAMETER");
                        SetProperty<int>(navigator, dtmProxy.EncapsulatedObject, "TaskAutorestart", "//Driver/DriverInstance/TASK/@AUTORESTART");
                    }

                    // Reached only when every property above was processed without an exception
                    // escaping.
                    ExternalFilesUtilities.SaveMD5Hash(file);

                    // end the search
                    break;
                }
            }
        }


        /// <summary>
        /// Returns the first external file whose action parameter equals the path, ignoring case,
        /// and whose MD5 check reports false, or null if there is none.
        /// </summary>
        private static IExternalFile FindExternalFile(IDeviceController deviceController, string fileName)
        {
            foreach (IExternalFile file in deviceController.ExternalFiles)
            {
                if (file.Manifest.ActionParameter.Equals(fileName, StringComparison.InvariantCultureIgnoreCase) &&
                    ExternalFilesUtilities.CheckMD5Hash(file) == false)
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// values holds XPath expressions tried in order; only the first one that selects a node is
        /// converted and written, and if none selects a node nothing happens. For bool, "0" and "1"
        /// are accepted besides what bool.Parse takes. Numbers are parsed with the invariant
        /// culture, so a value such as 1.5 needs a dot. An unsupported T throws ArgumentException,
        /// but only once a node is found.
        /// </summary>
        private static void SetProperty<T>(XPathNavigator navigator, object obj, string propertyName, params string[] values)
        {
            foreach (string value in values)
            {
                XPathNavigator node = navigator.SelectSingleNode(value);
                if (node == null)
                    continue;

                if (typeof(T) == typeof(string))
                {
                    SetProperty(obj, propertyName, node.Value);
                }
                else if (typeof(T) == typeof(bool))
                {
                    if (node.Value == "0")
                        SetProperty(obj, propertyName, false);
                    else if (node.Value == "1")
                        SetProperty(obj, propertyName, true);
                    else
                        SetProperty(obj, propertyName, bool.Parse(node.Value));
                }
                else if (typeof(T) == typeof(byte))
                    SetProperty(obj, propertyName, byte.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(ushort))
                    SetProperty(obj, propertyName, ushort.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(short))
                    SetProperty(obj, propertyName, short.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(int))
                    SetProperty(obj, propertyName, int.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(uint))
                    SetProperty(obj, propertyName, uint.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(ulong))
                    SetProperty(obj, propertyName, ulong.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(long))
                    SetProperty(obj, propertyName, long.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(float))
                    SetProperty(obj, propertyName, float.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(double))
                    SetProperty(obj, propertyName, double.Parse(node.Value, CultureInfo.InvariantCulture));
                else if (typeof(T) == typeof(decimal))
                    SetProperty(obj, propertyName, decimal.Parse(node.Value, CultureInfo.InvariantCulture));
                else
                    throw new ArgumentException("Type not supported.");

                // Returning here keeps later XPath expressions from overriding the first match.
                return;
            }
        }

        /// <summary>
        /// A null object or empty name throws, while an unknown or read-only property is ignored
        /// without notice. Errors from SetValue, such as a value of the wrong type, are logged and
        /// swallowed, so the caller continues with the next property.
        /// </summary>
        private static void SetProperty(object obj, string propertyName, object value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");

            PropertyInfo propertyInfo = obj.GetType().GetProperty(propertyName);
            if (propertyInfo == null || !propertyInfo.CanWrite)
                return;

            try
            {
                propertyInfo.SetValue(obj, value, null);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Matches the same path case-insensitively but selects the first file whose MD5 hash
        /// differs from the one given, without calling CheckMD5Hash.
        /// </summary>
        private static IExternalFile FindExternalFileWithDifferentMd5Hash(IDeviceController deviceController, string filePath, string md5HashOld)
        {
            foreach (IExternalFile file in deviceController.ExternalFiles)
            {
                if (file.Manifest.ActionParameter.Equals(filePath, StringComparison.InvariantCultureIgnoreCase) &&
                    ExternalFilesUtilities.CompareMd5Hash(file, md5HashOld) == false)
                {
                    return file;
                }
            }
            return null;
        }
    }
}
