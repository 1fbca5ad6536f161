namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Describes the potential types of version directories inside option repositories.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <list type="bullet">
    /// <item>
    /// <term><see cref="VersionWithDot"/></term>
    /// <description>Dot separated version sequence, e.g. "V1.0.5"</description>
    /// </item>
    /// <item>
    /// <term><see cref="VersionWithUnderscore"/></term>
    /// <description>Underscore separated version sequence, e.g. "V1_0_5"</description>
    /// </item>
    /// <item>
    /// <term><see cref="VersionWithPrefixAndDot"/></term>
    /// <description>Dot separated version sequence with prefix, e.g. "LandaliaOption.V1.0.5"</description>
    /// </item>
    /// <item>
    /// <term><see cref="VersionWithPrefixAndUnderscore"/></term>
    /// <description>Underscore separated version sequence with prefix, e.g. "LandaliaOption.V1_0_5"</description>
    /// </item>
    /// </list>
    /// </para>
    /// </remarks>
    public enum OptionPackageVersionDirectoryTypes
    {
        /// <summary>
        /// An invalid version directory.
        /// </summary>
        Invalid = 0,

        /// <summary>
        /// Dot separated version sequence, e.g. "V1.0.5"
        /// </summary>
        VersionWithDot = 1,

        /// <summary>
        /// Underscore separated version sequence, e.g. "V1_0_5"
        /// </summary>
        VersionWithUnderscore = 2,

        /// <summary>
        /// Dot separated version sequence with prefix, e.g. "LandaliaOption.V1.0.5"
        /// </summary>
        VersionWithPrefixAndDot = 3,

        /// <summary>
        /// Underscore separated version sequence with prefix, e.g. "LandaliaOption.V1_0_5"
        /// </summary>
        VersionWithPrefixAndUnderscore = 4
    }
}
