namespace BelneVel.Contracts.OptionPackage
{
    using System;
    using BelneVel.Contracts.Properties;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Extension methods for the <see cref="ParsedDependencyVersion"/> type.
    /// </summary>
    public static class ParsedDependencyVersionExtension
    {
        /// <summary>
        /// Returns this instance in a human readable string format.
        /// </summary>
        /// <param name="parsedDependencyVersion">The parsed dependency version.</param>
        /// <param name="name">The name.</param>
        /// <returns>The option specifier as string.</returns>
        public static string ToHumanReadableString(this ParsedDependencyVersion parsedDependencyVersion, string name)
        {
            // Delegates with an empty prefix, so the versions are printed bare, e.g. "1.0".
            return ToHumanReadableString(parsedDependencyVersion, name, string.Empty);
        }

        /// <summary>
        /// Returns this instance in a human readable string format.
        /// </summary>
        /// <param name="parsedDependencyVersion">The parsed dependency version.</param>
        /// <param name="name">The name.</param>
        /// <param name="versionPrefix">The prefix used before the version numbers (e.g. "v").</param>
        /// <returns>The option specifier as string.</returns>
        public static string ToHumanReadableString(this ParsedDependencyVersion parsedDependencyVersion, string name, string versionPrefix)
        {
            // A null version gives an empty string rather than an exception. An invalid version
            // string still throws.
            if (parsedDependencyVersion == null)
            {
                return string.Empty;
            }

            // Both bounds must parse as System.Version. A null or malformed string ends in a
            // FormatException from CreateVersion.
            var minVer = CreateVersion(parsedDependencyVersion.MinimumVersion);
            var maxVer = CreateVersion(parsedDependencyVersion.MaximumVersion);

            var leftOp = parsedDependencyVersion.MinimumIncluded ? Resources.SymbolLessOrEqual : Resources.SymbolStrictLess;
            var rightOp = parsedDependencyVersion.MaximumIncluded ? Resources.SymbolLessOrEqual : Resources.SymbolStrictLess;

            // Version equality compares components, so "1.2" and "1.2.0" differ and print as a
            // range. Equal bounds print "Name = v1.2" and ignore both inclusion flags.
            if (minVer == maxVer)
            {
                return $"{name} = {versionPrefix}{minVer}";
            }

            return $"{versionPrefix}{minVer} {leftOp} {name} {rightOp} {versionPrefix}{maxVer}";
        }

        private static Version CreateVersion(string versionString)
        {
            try
            {
                return new Version(versionString);
            }
            catch (Exception ex)
            {
                // Logged before wrapping, so the original failure reaches the debug log even if
                // the caller swallows the FormatException.
                DebugLogger.WriteError(ex);
                throw new FormatException($"This is not a valid version string: {versionString}", ex);
            }
        }
    }
}
