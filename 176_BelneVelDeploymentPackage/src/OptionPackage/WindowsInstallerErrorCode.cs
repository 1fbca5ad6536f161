/*
 * Maps Windows Installer exit codes to names so a process exit code can be cast and compared.
 * Success values are 0, 1641 and 3010; every other member names a failure. Codes absent from the
 * list, such as 1617, can still be cast, but Enum.IsDefined returns false for them and ToString
 * prints the bare number. The last three members are aliases sharing values with earlier ones, so
 * ToString on those values may print either name.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the return codes of the Windows Installer.
    /// </summary>
    public enum WindowsInstallerErrorCode
    {
        /// <summary>
        /// Zero is the only plain success value; tests for completion should also accept the two
        /// reboot codes.
        /// </summary>
        ErrorSuccess = 0,
        ErrorInvalidData = 13,
        ErrorInvalidParameter = 87,
        ErrorCallNotImplemented = 120,
        ErrorApphelpBlock = 1259,
        ErrorInstallServiceFailure = 1601,
        ErrorInstallUserexit = 1602,
        ErrorInstallFailure = 1603,
        ErrorInstallSuspend = 1604,
        ErrorUnknownProduct = 1605,
        ErrorUnknownFeature = 1606,
        ErrorUnknownComponent = 1607,
        ErrorUnknownProperty = 1608,
        ErrorInvalidHandleState = 1609,
        ErrorBadConfiguration = 1610,
        ErrorIndexAbsent = 1611,
        ErrorInstallSourceAbsent = 1612,
        ErrorInstallPackageVersion = 1613,
        ErrorProductUninstalled = 1614,
        ErrorBadQuerySyntax = 1615,
        ErrorInvalidField = 1616,
        ErrorInstallAlreadyRunning = 1618,
        ErrorInstallPackageOpenFailed = 1619,
        ErrorInstallPackageInvalid = 1620,
        ErrorInstallUiFailure = 1621,
        ErrorInstallLogFailure = 1622,
        ErrorInstallLanguageUnsupported = 1623,
        ErrorInstallTransformFailure = 1624,
        ErrorInstallPackageRejected = 1625,
        ErrorFunctionNotCalled = 1626,
        ErrorFunctionFailed = 1627,
        ErrorInvalidTable = 1628,
        ErrorDatatypeMismatch = 1629,
        ErrorUnsupportedType = 1630,
        ErrorCreateFailed = 1631,
        ErrorInstallTempUnwritable = 1632,
        ErrorInstallPlatformUnsupported = 1633,
        ErrorInstallNotused = 1634,
        ErrorPatchPackageOpenFailed = 1635,
        ErrorPatchPackageInvalid = 1636,
        ErrorPatchPackageUnsupported = 1637,
        ErrorProductVersion = 1638,
        ErrorInvalidCommandLine = 1639,
        ErrorInstallRemoteDisallowed = 1640,
        ErrorSuccessRebootInitiated = 1641,
        ErrorPatchTargetNotFound = 1642,
        ErrorPatchPackageRejected = 1643,
        ErrorInstallTransformRejected = 1644,
        ErrorInstallRemoteProhibited = 1645,
        ErrorPatchRemovalUnsupported = 1646,
        ErrorUnknownPatch = 1647,
        ErrorPatchNoSequence = 1648,
        ErrorPatchRemovalDisallowed = 1649,
        ErrorInvalidPatchXml = 1650,
        ErrorPatchManagedAdvertisedProduct = 1651,
        ErrorInstallServiceSafeboot = 1652,
        ErrorRollbackDisabled = 1653,
        ErrorInstallRejected = 1654,
        /// <summary>
        /// This is a success code that leaves a restart pending, unlike 1641, where the restart has
        /// already been started.
        /// </summary>
        ErrorSuccessRebootRequired = 3010,
        /// <summary>
        /// Success equals 0, so a default-initialized value of this enum reads as success.
        /// </summary>
        Success = ErrorSuccess,
        /// <summary>
        /// These two reboot aliases differ: SuccessRebootNeeded is 3010, while RebootNeeded is 1641
        /// (ErrorSuccessRebootInitiated). Comparing against the wrong one misses the other code.
        /// </summary>
        SuccessRebootNeeded = ErrorSuccessRebootRequired,
        RebootNeeded = ErrorSuccessRebootInitiated
    }
}
