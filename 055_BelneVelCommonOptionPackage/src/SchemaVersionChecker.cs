/*
 * Compares an option package's schema version string with a required System.Version and treats
 * missing or unparsable strings as old. TryParseVersion turns any parse failure into null, so bad
 * input never throws here. For example, "1.2" against a required 1.3 is old, "abc" is old, and
 * "2.0" is not.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.Common.OptionPackage
{
    [PublicAPI]
    public class SchemaVersionChecker
    {
        internal static bool IsOldSchemaVersion([CanBeNull] string currentSchemaVersion, [NotNull] Version requiredSchemaVersion)
        {
            if (string.IsNullOrEmpty(currentSchemaVersion))
            {
                return true;
            }

            Version version = TryParseVersion(currentSchemaVersion);

            // Uses System.Version ordering, where unset components count as -1, so "1.2" is older
            // than a required "1.2.0".
            if (version == null || version < requiredSchemaVersion)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the package schema is older than the actual version, or missing or
        /// unparsable.
        /// </summary>
        internal static bool IsPackageSchemaVersionOlderThanActualSchemaVersion([NotNull] IOptionPackage optionPackage)
        {
            return IsOldSchemaVersion(optionPackage.SchemaVersion, Constants.ActualOptionPackageSchemaVersion);
        }

        internal static Version TryParseVersion(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // Any constructor exception, whether a format, overflow or argument error, gives null.
            try
            {
                return new Version(value);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
