/*
 * Loads a configuration file that sits beside the assembly and uses it to seed an
 * InterbusCommunicationDtm with default settings. It also offers lookups into device descriptions
 * from the Fdcml types. ApplyDefaultConfiguration calls GetDefaultConfiguration, which picks the
 * entry for the DTM's controller kind from the lazily loaded Configuration, then copies six
 * sections onto the DTM through the private Apply methods. Most getters scan a list of dedicated
 * configuration items for one type tag, take the first match's first constant and return it as a
 * string, uint or DateTime, or a fallback when nothing matches. Load state lives in two static
 * fields shared by every caller.
 */
using System;
using System.IO;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Fdcml;
using BelneVel.Dtms.Interbus.Configuration;

namespace BelneVel.Dtms.Interbus
{
    /// <summary>
    /// Extension methods on the DTM and on the description types; internal, so only this assembly
    /// can call them.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Holds the result of the first successful load. It stays null while loading keeps
        /// failing, which is what makes Configuration retry on each access.
        /// </summary>
        private static ConfigurationRoot configuration;

        /// <summary>
        /// Exception from a failed load, read only as the inner exception that
        /// GetDefaultConfiguration throws. A later successful load leaves it set, but it is then
        /// never read because configuration is no longer null.
        /// </summary>
        private static Exception configurationError;

        /// <summary>
        /// Runs before any static member is used, so WorkingDirectory is already set when
        /// Configuration builds the file path.
        /// </summary>
        static Extensions()
        {
            WorkingDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        internal static ConfigurationRoot Configuration
        {
            get
            {
                // A failed load is not cached: configuration stays null, so every later access
                // tries the file again. Any error (missing file, bad content) is kept for
                // GetDefaultConfiguration to report and null is returned.
                if (configuration == null)
                {
                    try
                    {
                        // The file name is fixed and resolved against the assembly's folder rather
                        // than the process's current directory, so the file must sit beside the
                        // DLL.
                        var fileStream = new FileStream(Path.Combine(WorkingDirectory, "BelneVel.Dtms.Interbus.config"), FileMode.Open, FileAccess.Read);
                        configuration = SerializerHelper.Read<ConfigurationRoot>(fileStream);
                        fileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        configurationError = ex;
                    }
                }

                return configuration;
            }
        }

        /// <summary>
        /// Folder containing the executing assembly's file. It is set once by the static
        /// constructor and has a private setter.
        /// </summary>
        internal static string WorkingDirectory { get; private set; }

        /// <summary>
        /// GetDefaultConfiguration runs first, so if it throws, the DTM is left untouched. Each
        /// Apply method ignores a null section and copies only the settings the file provides, so
        /// values already on the DTM survive wherever the file is silent.
        /// </summary>
        internal static void ApplyDefaultConfiguration(this InterbusCommunicationDtm dtm)
        {
            var defaultConfiguration = dtm.GetDefaultConfiguration();

            ApplyInterbusDefaultConfiguration(dtm, defaultConfiguration.Interbus);
            ApplySlaveDefaultConfiguration(dtm, defaultConfiguration.Slave);
            ApplyCmdConfigurationDefaultConfiguration(dtm, defaultConfiguration.CmdConfiguration);
            ApplyConfigurationDefaultConfiguration(dtm, defaultConfiguration.Configuration);
            ApplyDiagnosticRegistersDefaultConfiguration(dtm, defaultConfiguration.DiagnosticRegisters);
            ApplyTaskDefaultConfiguration(dtm, defaultConfiguration.Task);
        }

        /// <summary>
        /// The first constant of the DTM:date child must be a VisibleString with a four-digit year,
        /// two-digit month and two-digit day separated by hyphens. It is parsed with the invariant
        /// culture, and ParseExact throws FormatException on any other shape. A missing tag yields
        /// DateTime.MinValue.
        /// </summary>
        internal static DateTime GetDate(this DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (var item in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"DTM:date")
                {
                    return DateTime.ParseExact(((VisibleString)item.Consts[0].Value).Value, @"yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return DateTime.MinValue;
        }

        internal static DefaultConfiguration GetDefaultConfiguration(this InterbusCommunicationDtm dtm)
        {
            // The chosen text must equal an entry's Controller exactly, using ordinal string
            // equality: IsVKRC true selects "VKRC" and false selects "KRC".
            var controller = dtm.IsVKRC ? @"VKRC" : @"KRC";
            // Configuration is null when the config file could not be read; the load error is
            // then passed on as the inner exception.
            var loadedConfiguration = Configuration;
            if (loadedConfiguration == null)
            {
                throw new InvalidOperationException("The configuration file could not be read.", configurationError);
            }

            // If the file lists the same controller twice, the first matching entry wins.
            foreach (var defaultConfiguration in loadedConfiguration.DefaultConfigurations)
            {
                if (defaultConfiguration.Controller == controller)
                {
                    return defaultConfiguration;
                }
            }

            // Reached when the file loaded but holds no entry for this controller kind.
            throw new ArgumentException("dtm");
        }

        /// <summary>
        /// Returns the name of the first picture whose type is ICO. It returns null when there is
        /// no manager object, no picture list or no ICO picture. InterbusBasedDevice itself must be
        /// set.
        /// </summary>
        internal static string GetDeviceIconName(this InterbusBasedDeviceInformation interbusBasedDeviceInformation)
        {
            var deviceManagerObject = interbusBasedDeviceInformation.InterbusBasedDevice.DeviceManagerObject;
            if (deviceManagerObject == null)
            {
                return null;
            }

            var pictureList = deviceManagerObject.PictureList;
            if (pictureList == null)
            {
                return null;
            }

            foreach (var picture in pictureList.Pictures)
            {
                if (picture.PicType == @"ICO")
                {
                    return picture.PicName;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns an empty string, not null, when the DTM:name item is absent. The cast fails if
        /// the first constant is not a VisibleString.
        /// </summary>
        internal static string GetDeviceName(this DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (var item in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"DTM:name")
                {
                    return ((VisibleString)item.Consts[0].Value).Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Searches the entity's own item list for the DTM:info group and returns null when it is
        /// absent. The name, vendor, version, date and type getters read that group's children.
        /// </summary>
        internal static DedicatedCfgItem GetDtmInfo(this CommunicationEntity communicationEntity)
        {
            foreach (var item in communicationEntity.CfgItemList.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"DTM:info")
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Chains GetInterbus with the overload above, so the device must have a manager object
        /// with an INTERBUS communication entity.
        /// </summary>
        internal static DedicatedCfgItem GetDtmInfo(this InterbusBasedDeviceInformation interbusBasedDeviceInformation)
        {
            return interbusBasedDeviceInformation.GetInterbus().GetDtmInfo();
        }

        /// <summary>
        /// The DTM:dtmType constant is an Unsigned32 whose Value is text parsed to uint, so "2"
        /// gives 2. An absent tag also gives 0, which cannot be told apart from a stored 0.
        /// </summary>
        internal static uint GetDtmType(this DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (var item in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"DTM:dtmType")
                {
                    return uint.Parse(((Unsigned32)item.Consts[0].Value).Value);
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads IB:IDCode from an Unsigned8 constant, so the text "255" gives 255. Non-numeric
        /// text makes uint.Parse throw FormatException, and a missing tag returns 0.
        /// </summary>
        internal static uint GetIdCode(this CfgItemList cfgItemList)
        {
            foreach (var item in cfgItemList.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"IB:IDCode")
                {
                    return uint.Parse(((Unsigned8)item.Consts[0].Value).Value);
                }
            }

            return 0;
        }

        /// <summary>
        /// The protocol match is exact; the first INTERBUS entity is returned, or null if there is
        /// none. DeviceManagerObject must not be null here, unlike in GetDeviceIconName.
        /// </summary>
        internal static CommunicationEntity GetInterbus(this InterbusBasedDeviceInformation interbusBasedDeviceInformation)
        {
            foreach (var item in interbusBasedDeviceInformation.InterbusBasedDevice.DeviceManagerObject.CommunicationEntities)
            {
                if (item.Protocol == @"INTERBUS")
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads IB:PCPLen, stored as an Unsigned16, and parses its text to uint. A result of 0 can
        /// also mean the tag is missing.
        /// </summary>
        internal static uint GetParameterChannelLength(this CfgItemList cfgItemList)
        {
            foreach (var item in cfgItemList.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"IB:PCPLen")
                {
                    return uint.Parse(((Unsigned16)item.Consts[0].Value).Value);
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads IB:PDLen the same way as GetParameterChannelLength, including 0 for a missing tag.
        /// </summary>
        internal static uint GetProcessDataLength(this CfgItemList cfgItemList)
        {
            foreach (var item in cfgItemList.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"IB:PDLen")
                {
                    return uint.Parse(((Unsigned16)item.Consts[0].Value).Value);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the DTM:vendor text as stored, or an empty string when the tag is absent.
        /// </summary>
        internal static string GetVendorName(this DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (var item in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"DTM:vendor")
                {
                    return ((VisibleString)item.Consts[0].Value).Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the version as the raw VisibleString text without parsing it; an empty string
        /// means the tag is absent.
        /// </summary>
        internal static string GetVersion(this DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (var item in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (item.DedicatedCfgItemType == @"DTM:version")
                {
                    return ((VisibleString)item.Consts[0].Value).Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Value-type settings are copied only when their Specified flag is true, so an omitted
        /// element does not overwrite the DTM with a default 0 or false. CmdFile is checked against
        /// null instead.
        /// </summary>
        private static void ApplyCmdConfigurationDefaultConfiguration(this InterbusCommunicationDtm dtm, CmdConfiguration cmdConfiguration)
        {
            if (cmdConfiguration == null)
            {
                return;
            }

            if (cmdConfiguration.ExternStartSpecified)
            {
                dtm.CmdConfigurationExternStart = cmdConfiguration.ExternStart;
            }

            if (cmdConfiguration.BaudrateSpecified)
            {
                dtm.CmdConfigurationBaudrate = cmdConfiguration.Baudrate;
            }

            if (cmdConfiguration.BrkIbErrSpecified)
            {
                dtm.CmdConfigurationBrkIbErr = cmdConfiguration.BrkIbErr;
            }

            if (cmdConfiguration.UseBlockIdSpecified)
            {
                dtm.CmdConfigurationUseBlockId = cmdConfiguration.UseBlockId;
            }

            if (cmdConfiguration.TimeoutSpecified)
            {
                dtm.CmdConfigurationTimeout = cmdConfiguration.Timeout;
            }

            if (cmdConfiguration.CmdFile != null)
            {
                dtm.CmdConfigurationCmdFile = cmdConfiguration.CmdFile;
            }

            if (cmdConfiguration.MsgDelaySpecified)
            {
                dtm.CmdConfigurationMsgDelay = cmdConfiguration.MsgDelay;
            }

            if (cmdConfiguration.ComDllPortSpecified)
            {
                dtm.CmdConfigurationComDllPort = cmdConfiguration.ComDllPort;
            }
        }

        /// <summary>
        /// Follows the same Specified-or-null rule as the command section; Dumpfile is the
        /// null-checked setting here.
        /// </summary>
        private static void ApplyConfigurationDefaultConfiguration(this InterbusCommunicationDtm dtm, BelneVel.Dtms.Interbus.Configuration.Configuration configuration)
        {
            if (configuration == null)
            {
                return;
            }

            if (configuration.SwapMasterBytesSpecified)
            {
                dtm.ConfigurationSwapMasterBytes = configuration.SwapMasterBytes;
            }

            if (configuration.ContinueWithWarnSpecified)
            {
                dtm.ConfigurationContinueWithWarn = configuration.ContinueWithWarn;
            }

            if (configuration.Dumpfile != null)
            {
                dtm.ConfigurationDumpfile = configuration.Dumpfile;
            }

            if (configuration.MasterUesdSpecified)
            {
                dtm.ConfigurationMasterUsed = configuration.MasterUsed;
            }

            if (configuration.ErrAutoQuitPfSpecified)
            {
                dtm.ConfigurationErrAutoQuitPf = configuration.ErrAutoQuitPf;
            }

            if (configuration.ErrClearMpmOutSpecified)
            {
                dtm.ConfigurationErrClearMpmOut = configuration.ErrClearMpmOut;
            }

            if (configuration.WatchdogSpecified)
            {
                dtm.ConfigurationWatchdog = configuration.Watchdog;
            }

            if (configuration.ErrRetryTimeSpecified)
            {
                dtm.ConfigurationErrRetryTime = configuration.ErrRetryTime;
            }

            if (configuration.ResetSpecified)
            {
                // Reset is stored as a number, but the DTM property is a bool: 1 gives true, and
                // any other value, such as 0 or 2, gives false.
                dtm.ConfigurationReset = configuration.Reset == 1;
            }
        }

        /// <summary>
        /// All five register settings are guarded by their Specified flags; a null section changes
        /// nothing.
        /// </summary>
        private static void ApplyDiagnosticRegistersDefaultConfiguration(this InterbusCommunicationDtm dtm, DiagnosticRegisters diagnosticRegisters)
        {
            if (diagnosticRegisters == null)
            {
                return;
            }

            if (diagnosticRegisters.SlaveStatusSpecified)
            {
                dtm.DiagnosticRegistersSlaveStatus = diagnosticRegisters.SlaveStatus;
            }

            if (diagnosticRegisters.StatusSpecified)
            {
                dtm.DiagnosticRegistersStatus = diagnosticRegisters.Status;
            }

            if (diagnosticRegisters.Parameter1Specified)
            {
                dtm.DiagnosticRegistersParameter1 = diagnosticRegisters.Parameter1;
            }

            if (diagnosticRegisters.Parameter2Specified)
            {
                dtm.DiagnosticRegistersParameter2 = diagnosticRegisters.Parameter2;
            }

            if (diagnosticRegisters.SlaveParameterSpecified)
            {
                dtm.DiagnosticRegistersSlaveParameter = diagnosticRegisters.SlaveParameter;
            }
        }

        /// <summary>
        /// Only the board number is taken from this section.
        /// </summary>
        private static void ApplyInterbusDefaultConfiguration(this InterbusCommunicationDtm dtm, BelneVel.Dtms.Interbus.Configuration.Interbus interbus)
        {
            if (interbus == null)
            {
                return;
            }

            if (interbus.BordnumberSpecified)
            {
                dtm.InterbusBoardnumber = interbus.Bordnumber;
            }
        }

        /// <summary>
        /// SlaveId is copied when it is non-null; the other five settings follow their Specified
        /// flags.
        /// </summary>
        private static void ApplySlaveDefaultConfiguration(this InterbusCommunicationDtm dtm, Slave slave)
        {
            if (slave == null)
            {
                return;
            }

            if (slave.ContinueByErrSpecified)
            {
                dtm.SlaveContinueByErr = slave.ContinueByErr;
            }

            if (slave.SlaveCrSpecified)
            {
                dtm.SlaveSlaveCr = slave.SlaveCr;
            }

            if (slave.SwapSlaveBytesSpecified)
            {
                dtm.SlaveSwapSlaveBytes = slave.SwapSlaveBytes;
            }

            if (slave.SlaveId != null)
            {
                dtm.SlaveSlaveId = slave.SlaveId;
            }

            if (slave.SlaveUsedSpecified)
            {
                dtm.SlaveSlaveUsed = slave.SlaveUsed;
            }

            if (slave.Master2SlaveOkBitSpecified)
            {
                dtm.SlaveMaster2SlaveOkBit = slave.Master2SlaveOkBit;
            }
        }

        /// <summary>
        /// Only Autorestart is copied; this section is applied last by ApplyDefaultConfiguration.
        /// </summary>
        private static void ApplyTaskDefaultConfiguration(this InterbusCommunicationDtm dtm, BelneVel.Dtms.Interbus.Configuration.Task task)
        {
            if (task == null)
            {
                return;
            }

            if (task.AutorestartSpecified)
            {
                dtm.TaskAutorestart = task.Autorestart;
            }
        }
    }
}
