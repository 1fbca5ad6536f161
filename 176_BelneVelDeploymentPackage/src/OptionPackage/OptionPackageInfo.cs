/*
 * Pairs a package name with a version; both are required non-null at construction and are
 * read-only afterwards.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class OptionPackageInfo
    {
        public OptionPackageInfo([NotNull]LandaliaOptionPackageName name, [NotNull]Version version)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Version = version ?? throw new ArgumentNullException(nameof(version));
        }

        public LandaliaOptionPackageName Name { get; }
        public Version Version { get; }
    }
}
