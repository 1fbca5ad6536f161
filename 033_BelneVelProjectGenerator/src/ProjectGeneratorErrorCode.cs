/*
 * Assigns fixed numeric codes to the error conditions the project generator reports, grouped in
 * ranges by area: 0 to 5 for configuration and services, 10 to 16 for input content, 20 to 24 for
 * mappings, the 50s for action generation, the 100s for catalogs, the 200s for DTMs, the 300s for
 * external files and controllers, and 1000 upward for general project checks. The last three
 * members are aliases that share a value with an earlier member rather than adding new codes.
 */
namespace BelneVel.ProjectGenerator
{
    public enum ProjectGeneratorErrorCode
    {
        /// <summary>
        /// Every member carries an explicit value, so a new code needs its own unused number; a
        /// member given no value would take the previous value plus one.
        /// </summary>
        Unknown = 0,
        ConfigFileNotFound = 1,
        ConfigFileInvalid = 2,
        ServiceNotFound = 3,
        ParserUnknown = 4,
        ComponentNotFound = 5,
        CheckSumEror = 10,
        SAPInvalidCabinetSerialNumber = 11,
        SAPInvalidCabinetMaterialNumber = 12,
        SAPMissingCabinetDefinition = 13,
        ATDInvalidContent = 14,
        NoATDParserAvailable = 15,
        BSIHeaderInvalidContent = 16,
        MappingNotFound = 20,
        MappingParameterNotFound = 21,
        MappingTypeUnexpected = 22,
        MappingNotFoundOneOrMore = 23,
        BsiPartNotSupported = 24,
        ActionGeneratorUnexpectedMappingType = 50,
        ActionGeneratorUnexpectedMappingParameter = 51,
        CatalogNotDefined = 100,
        CatalogNotFound = 101,
        CatalogElementNotFound = 102,
        DtmNotFoundInCatalog = 200,
        DtmParentNotFoundInCatalog = 201,
        DtmParameterInvalid = 202,
        DtmNotAddedToBus = 203,
        ExternalFilesNotFound = 300,
        ExternalFilePathNotFound = 301,
        WaggonDriverConfigInvalid = 302,
        WaggonDriverExternalAxesIdentifierUnknown = 303,
        WaggonDriverKppVersionUnknown = 304,
        WaggonDriverRobotTypeUnknown = 305,
        ExternalFilesFileNameIsNullOrEmpty = 306,
        ControllerNotAddedToProject = 307,
        ControllerParameterNotSet = 308,
        SolutionNotFound = 1000,
        NotAllExpectedDtmsAreDisconnectable = 1001,
        SafetyParametersNotUnique = 1002,
        ActionGeneratorVersionValidation = 1003,
        SafetyProjectCreatorSaveFailed = 1004,
        SafetyMappingIsMissing = 1005,
        SafetyCustomerInterfaceUnknown = 1006,
        ConsoleArgumentsNotFound = 1007,
        InvalidIniFileMissingParameter = 1008,
        DeploymentPackageNotFound = 1009,
        CabCtrlConfigInvalid = 1010,
        InvalidSettingsFile = 1011,
        GeneralMappingFileNotFound = 1012,
        InvalidMappingFile = 1013,
        NoProposalAvailable = 1014,
        ComDtmParametersCouldNotBeSet = 1015,
        TooManyReferences = 1016,
        KRobMappingFileNotFound = 1017,
        SapMissingControllerInformation = 1018,
        // The names the console program uses.
        InternalServiceMissing = ServiceNotFound,
        // The name the runtime tools' project generator uses (a service it needs is missing).
        RequestedCompomentNotAvailable = ServiceNotFound,
        /// <summary>
        /// Value 1007 now has two names and value 3 has three, so turning the number back into text
        /// with Enum.ToString or Enum.GetName may give any of those names; compare codes by value,
        /// not by name.
        /// </summary>
        MissingArgumentOption = ConsoleArgumentsNotFound
    }
}
