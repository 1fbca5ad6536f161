namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Option for option dependency instruction handling:
    /// 1. Default:
    ///    AutoResolveDependencyErrors = false
    ///    VerifyExplicitIncompatibleDependencies = false
    ///    - Options affected by a downdate will not be selected anymore
    ///    - Creates only warning for explicit incompatible dependencies (defined by hand in option.xml I OptionDependencies section). They will have no influence on the instruction list.
    /// 2. RequirementChecker
    ///    AutoResolveDependencyErrors = false
    ///    VerifyExplicitIncompatibleDependencies = true
    ///    - Options affected by a downdate will be displayed as error instruction
    ///    - Explicit incompatibilities are created as instruction
    /// 3. AutoResolve:
    ///    AutoResolveDependencyErrors = true
    ///    VerifyExplicitIncompatibleDependencies = false
    ///    - Options affected by a downdate will be updated to the required version
    ///    - Creates only warning for explicit incompatible dependencies (defined by hand in option.xml I OptionDependencies section). They will have no influence on the instruction list.
    /// 4. AutoResolve + RequirementChecker
    ///    AutoResolveDependencyErrors = true
    ///    VerifyExplicitIncompatibleDependencies = true
    ///    - Options affected by a downdate will be updated to the required version
    ///    - Explicit incompatibilities are created as instruction
    /// </summary>
    public class OptionInstructionGeneratorSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether AutoResolveDependencyErrors is enabled.
        /// Affected options will be updated to required version.
        /// </summary>
        public bool AutoResolveDependencyErrors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsRestoreFromBackupManagerBackup is enabled.
        /// Important information for backup and restore purposes.
        ///
        /// If IsRestoreFromBackupManagerBackup is true:
        /// Ignore (In/De) platform dependencies. Because of the limited sequence (global platform change,
        /// restore historylog => platform dependencies were already checked and corrected,
        /// corresponding options has been installed by history log => dependencies have been changed)
        /// it is disabled to resolve platform dependencies on backup restore.
        /// </summary>
        public bool IsRestoreFromBackupManagerBackup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether VerifyExplicitIncompatibleDependencies is enabled.
        /// Explicit incompatibilities are created as instruction.
        /// </summary>
        public bool VerifyExplicitIncompatibleDependencies { get; set; }
    }
}
