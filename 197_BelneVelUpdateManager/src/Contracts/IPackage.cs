/*
 * A package with name, type, version, download info, an optional icon and a per-culture
 * description. Its file is reached as a stream or as a path that may have to be created first.
 */
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Update.Core;
using BelneVel.Update.PackageUtils;

namespace BelneVel.UpdateManager.Contracts
{
    public interface IPackage
    {
        [NotNull]
        IPackageInfo DownloadInfo { get; }

        [CanBeNull]
        object Icon { get; }

        [NotNull]
        string Name { get; }

        [NotNull]
        string Type { get; }

        [NotNull]
        string Version { get; }

        [NotNull]
        string GetDescription([NotNull] CultureInfo culture);

        [NotNull]
        Stream OpenRead();

        [NotNull]
        string GetOrCreatePackagePath();
    }
}
