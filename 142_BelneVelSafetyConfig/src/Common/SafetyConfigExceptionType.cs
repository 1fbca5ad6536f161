namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Kinds of safety configuration errors.
    /// </summary>
    public enum SafetyConfigExceptionType
    {
        /// <summary>
        /// The values are implicit: Unknown is 0 and each later member is one higher. Inserting or
        /// reordering members changes the number of every member after it, so add new kinds at the
        /// end wherever the number is stored or compared.
        /// </summary>
        Unknown,
        InitFailed,
        InvalidChecksum,
        InvalidChecksumFormat,
        InvalidConfigForTarget,
        InvalidKrcState,
        KrcNotAvailable,
        LoadingDevDescriptionFailed,
        ProjectNotDowngradable,
        ProjectOpenFailed,
        ReadParameterFailed,
        SafetyViolation,
        ParameterUpdateFailed,
        ParameterUpdateNotSupported,
        ParameterUpdateNeeded,
        ProjectSafetyViolation,
        WriteParameterFailed,
        SavingFailed,
        SavingDenied,
        NoRobotPosition,
        TouchUpFailed,
        TouchUpCartesianPositionFailed,
        CreateParameterFileFailed,
        UnitTestNoResourceError,
        PlausibilityCheckFailed,
        ActivationFailed,
        NoOrBadSafetyConfiguration,
        MadaCompareFailed,
        MadaImportFailed,
        MadaDataNotAvailable,
        ReadMadaFailedNoDynModel,
        ReadMadaFailedWithDenavitHartenbergParameters,
        ReadMadaFailedWithEmptyRobot,
        ReinitFailed,
        PermissionDenied,
        PermissionDeniedUsingRemoteService,
        UnknownProjectFormat,
        InvalidFirmwareVersion,
        BusConfigGenerationFailed,
        MaximumNumberOfAxesPerMonitoringSpace,
        MaximumNumberOfAxesPerSafetyStopGroup,
        MadaParametersWrong,
        SpherePoolInitFailed,
        ToolSphereLimitReached,
        SpherePoolLimitReached,
        SphereIndexReferencesWrong,
        FirstSphereCantBeReleasedFromFirstTool,
        InvalidKRC4PrimaryConfiguration,
        InvalidKRC4PrimarySafetyInterface,
        BrakingBeforeRestrictedAreasImportFailed,
        ImportSafetyProjectFailed,
        CreateNewProjectFailed,
    }
}
