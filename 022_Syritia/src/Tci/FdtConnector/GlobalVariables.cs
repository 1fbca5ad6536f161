namespace Syritia.Tci.FdtConnector
{
    // these definitions are internal because the connectorDtm is the only
    // corresponding user they are further visible to the unit testing application.
    internal enum EventAttachStatus
    {
        /// <summary>
        /// No events have been attached to the channel.
        /// </summary><remarks/>
        NoEventsAttached = 0,

        /// <summary>
        /// For the channel event callback interfaces/objects were attached by the container.
        /// </summary><remarks/>
        EventsAttached = 1
    }

    /// <summary>
    /// Supplies the global variables such as registry key names, value names and string constants that are used
    /// for retrieving data from the Windows Registry and throughout all functions of this DTM connector and its
    /// nested DTMs.
    /// </summary>
    public static class GlobalVariables
    {
        /// <summary>
        /// The bus categories of the FDT frame (PROFIBUS DP/V0, DP/V1, PROFINET IO, INTERBUS PCP).
        /// </summary>
        public static readonly System.Guid ProfibusDPV0Id = Syritia.Fdt.Container.GlobalVariables.ProfibusDPV0Id;
        public static readonly System.Guid ProfibusDPV1Id = Syritia.Fdt.Container.GlobalVariables.ProfibusDPV1Id;
        public static readonly System.Guid ProfinetIOId = Syritia.Fdt.Container.GlobalVariables.ProfinetIOId;
        public static readonly System.Guid InterbusPCPId = Syritia.Fdt.Container.GlobalVariables.InterbusPCPId;

        /// <summary>
        /// Windows registry key access constants.
        /// </summary>
        public const string HKeYLocalMachine = "HKEY_LOCAL_MACHINE";
        /// <summary />
        public const string RegistryKeyNameSoftware = "SOFTWARE";
        /// <summary />
        public const string RegistryKeyNameProfibus = "PROFIBUS INTERNATIONAL";
        /// <summary />
        public const string RegistryKeyNameTci = "TCI";
        /// <summary />
        public const string RegistryKeyNameDpDevices = "DP-Devices";
        /// <summary />
        public const string RegistryKeyNamePnDevices = "PN-Devices";
        /// <summary />
        public const string RegistryKeyNameTool = "Tools";
        /// <summary />
        public const string ValueNameAppPath = "AppPath";
        /// <summary />
        public const string ValueNamePidFile = "PID-File";
        /// <summary />
        public const string UsesMultipleDeviceInformation = "UsesMultipleDeviceInformation";
        /// <summary />
        public const string SupportsObjectDeletion = "SupportsObjectDeletion";
        /// <summary />
        public const string CsSupportsStandAloneMode = "CsSupportsStandAloneMode";
        /// <summary />
        public const string CsSupportsRouting = "CsSupportsRouting";
        /// <summary />
        public const string ValueNameApplicationName = "tool name";
        /// <summary />
        public const string ValueNameApplicationVersion = "tool version";
        /// <summary />
        public const string ValueNameDtmName = "DTM name";
        /// <summary />
        public const string ValueNameDtmVersion = "DTM version";
        /// <summary />
        public const string ValueNameDtmVendor = "DTM vendor";
        /// <summary />
        public const string ValueNameDtmDate = "DTM date";
        /// <summary />
        public const string ValueNameIsGeneratedModuleEntry = "Generated";

        /// <summary />
        public const string ProfibusPidSchemaInformation = "http://www.profibus.com/TCI/2006/03/PID";
        /// <summary />
        public const string ProfibusTpfSchemaInformation = "http://www.profibus.com/TCI/2006/03/TPF";
        /// <summary />
        public const string ProfibusTFMSchemaInformation = "http://www.kw-software.com/TCI/2006/12/13/TFM";
        /// <summary />
        public const string ProfibusTFCESchemaInformation = "http://www.kw-software.com/TCI/2006/12/13/TFCE";
        /// <summary />
        public const string ProfibusInstanceSchemaInformation = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary />
        public const string ProfibusPrimitivesSchemaInformation = "http://www.profibus.com/TCI/2006/03/Primitives";
        /// <summary />
        public const string W3CSchemaInformation = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary />
        public const string ProfibusPidSchemaLocation = "http://www.profibus.com/TCI/2006/03/PID ..\\XSD\\TCI-PID-V1.0.xsd";
        /// <summary />
        public const string ProfibusTpfSchemaLocation = "http://www.profibus.com/TCI/2006/03/TPF TCI-TPF-V1.0.xsd";

        /// <summary />
        public const string ProfibusTpfSchemaFileName = "TCI-TPF-V1.0.xsd";

        /// <summary />
        public const string ProfibusPidSchemaFileName = "TCI-PID-V1.0.xsd";

        /// <summary />
        public const string ProfibusPrimitivesSchemaFileName = "TCI-Primitives-V1.0.xsd";

        /// <summary />
        public const string TciSpecificationVersion = "1.0";

        /// <summary />
        public const string InvocationPrefix = "-i";

        /// <summary />
        public const string SupportedConformanceClass = "C3";

        /// <summary />
        public const string PidFileExtension = ".pid.xml";

        /// <summary />
        public const string TciSchemaDirectoryName = "Schemas";

        /// <summary />
        public const string ProfiBusBusAddressParameterName = "BusAddress";

        /// <summary />
        public const string ProfiBusApiParameterName = "API";

        /// <summary />
        public const string ProfiBusIdentNumberParameterName = "IdentNumber";

        /// <summary />
        public const string ProfiBusPrmTelegramParameterName = "Prm-Telegram";

        /// <summary />
        public const string ProfiBusFCheckIParParameterName = "F_Check_iPar";

        /// <summary />
        public const string ProfiBusFSilParameterName = "F_SIL";

        /// <summary />
        public const string ProfiBusFCrcLengthParameterName = "F_CRC_Length";

        /// <summary />
        public const string ProfiBusFSourceAddParameterName = "F_Source_Add";

        /// <summary />
        public const string ProfiBusFDestAddParameterName = "F_Dest_Add";

        /// <summary />
        public const string ProfiBusFWdTimeParameterName = "F_WD_Time";

        /// <summary />
        public const string ProfiBusFParCrcParameterName = "F_Par_CRC";

        /// <summary />
        public const string ProfinetNameOfStationParameterName = "NameOfStation";

        /// <summary />
        public const string ProfinetIpAddressParameterName = "IPAddress";

        /// <summary />
        public const string ProfinetSubnetMaskParameterName = "SubnetMask";

        /// <summary />
        public const string ProfinetDefaultGatewayParameterName = "DefaultGateway";

        /// <summary />
        public const string ProfinetLocalIndexName = "LocalIndex";

        /// <summary />
        public const string ProfinetIdentNumberParameterName = "IdentNumber";

        /// <summary />
        public const string ProfinetApiParameterName = "API";

        /// <summary />
        public const string ProfinetSlotParameterName = "Slot";

        /// <summary />
        public const string ProfinetSubslotParameterName = "Subslot";

        /// <summary />
        public const string ProfinetVendorIdParameterName = "VendorID";

        /// <summary />
        public const string ProfinetRecordDataObjectParameterName = "RecordDataObject";

        /// <summary />
        public const string UserComment = "UserComment";

        /// <summary />
        public const string UsedConfigFile = "UsedConfigFile";

        /// <summary />
        public const string Slot = "Slot";

        /// <summary />
        public const string Subslot = "Subslot";

        /// <summary />
        public const string TciCommonFiles = "TCI Common Files";

        /// <summary />
        public const string TciFdtMapperFileExtension = ".xml";

        /// <summary />
        public const string TciFdtMapperSchemaFileName = "TciFdtMapper.xsd";

        /// <summary />
        public const string TciFdtCatalogExtensionFileExtension = ".xml";

        /// <summary />
        public const string TciFdtCatalogExtensionSchemaFileName = "TciFdtCatalogExtension.xsd";

        /// <summary />
        public const string IllegalCharacterFilterExpression = @"[\\:/*?<>|]";

        /// <summary />
        public const string TciCommDtmProgId = "TCICommDtm.CommunicationDtm";

        /// <summary>
        /// Name of the string constant used for the GetParameters command.
        /// </summary>
        public const string TciCommDtmGetParameterName = "GetParameters";

        /// <summary>
        /// Name of the string constant used for the SetParameters command.
        /// </summary>
        public const string TciCommDtmSetParameterName = "SetParameters";

        /// <summary>
        /// Name of the external file where to gain information about the DTMs used by the application.
        /// </summary>
        public const string DtmCatalogExtensionName = "DTMCatalogExtension.xml";
    }
}
