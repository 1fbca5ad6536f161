/*
 * Turns a bundle and its settings into an update instruction set. It also extracts from a bundle
 * its packages with their paths, its download URLs with names, and its package references; all
 * arguments and results are annotated non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IBundleConverter
    {
        [NotNull]
        IUpdateInstructionSet ConvertToInstructionSet([NotNull] IBundle bundle, [NotNull] IBundleSettings settings);

        [NotNull]
        IEnumerable<(string path, IPackage package)> GetPackagesFrom([NotNull] IBundle bundle);

        [NotNull]
        IEnumerable<(string name, string url)> GetDownloadUrlsFrom([NotNull] IBundle bundle);

        [NotNull]
        IEnumerable<string> GetPackageReferences([NotNull] IBundle bundle);
    }
}
