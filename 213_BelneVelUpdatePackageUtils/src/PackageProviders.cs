/*
 * Finds update packages on disk by asking a fixed set of providers whether a path is a package.
 * GetPackage tries the providers in collection order and returns the first non-null result.
 * GetPackages walks a directory tree with it: a path that is itself a package is returned whole
 * and not searched further, otherwise child directories and then files are checked, and .lnk
 * shortcuts are followed to their targets. The providers are static singletons shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Update.Core;
using Landalia.Logging;
using Path = System.IO.Path;

namespace BelneVel.Update.PackageUtils
{
    public static class PackageProviders
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(PackageProviders));

        /// <summary>
        /// Builds a new array on each call, but its elements are the same singleton providers. The
        /// order here is the order in which GetPackage tries them.
        /// </summary>
        public static IPackageProvider[] All => new IPackageProvider[] { MsiPackageProvider, KssPackageProvider, KopPackageProvider, TechPackageProvider, ScriptPackageProvider };

        public static IPackageProvider MsiPackageProvider { get; } = new MsiPackageProvider();
        public static IPackageProvider KssPackageProvider { get; } = new KssPackageProvider();
        public static IPackageProvider KopPackageProvider { get; } = new KopPackageProvider();
        public static IPackageProvider TechPackageProvider { get; } = new TechPackageProvider();
        public static IPackageProvider ScriptPackageProvider { get; } = new ScriptPackageProvider();

        /// <summary>
        /// An iterator, so nothing is read from disk until the result is enumerated. Ignored
        /// entries are compared, ignoring case, with the full path of the directory, so they only
        /// match if given as full paths in the same form.
        /// </summary>
        public static IEnumerable<ILazyPackage> GetPackages(this ICollection<IPackageProvider> providers, string directory, params string[] ignoreDirectory)
        {
            //dont look in ignored directories
            if (ignoreDirectory.Any(i => i.Equals(Path.GetFullPath(directory), StringComparison.InvariantCultureIgnoreCase)))
                yield break;

            //check if current directory is a package
            ILazyPackage package = GetPackage(providers, directory);
            // A directory or file recognised as a package ends the search here, so packages nested
            // inside another package are never reported.
            if (package != null)
            {
                yield return package;
                yield break;
            }

            //directory is no package; is it a directory ?
            if (!Directory.Exists(directory))
                yield break;

            //iterate child directories
            foreach (string innerDirectory in Directory.EnumerateDirectories(directory).OrderBy(d => d, new NaturalSortComparer()))
                foreach (ILazyPackage innerPackage in GetPackages(providers, innerDirectory, ignoreDirectory))
                    yield return innerPackage;

            //iterate child files
            foreach (string file in Directory.EnumerateFiles(directory).OrderBy(f => f, new NaturalSortComparer()))
            {
                // Ordinary files are probed one at a time; files that no provider accepts are
                // skipped.
                if (!IsShortcut(file))
                {
                    ILazyPackage innerPackage = GetPackage(providers, file);
                    if (innerPackage != null) yield return innerPackage;
                    continue;
                }

                // A shortcut to a directory is walked recursively with the same ignore list. Any
                // other target is probed as a single package.
                string target = ShortcutHelper.ResolveShortcut(file);
                if (Directory.Exists(target))
                {
                    foreach (ILazyPackage innerPackage in GetPackages(providers, target, ignoreDirectory))
                        yield return innerPackage;
                    continue;
                }

                ILazyPackage targetPackage = GetPackage(providers, target);
                if (targetPackage != null)
                    yield return targetPackage;
            }
        }

        /// <summary>
        /// The first provider that returns a package wins. For example, if the MSI provider returns
        /// null and the KSS provider returns a package, the later providers are never called.
        /// </summary>
        public static ILazyPackage GetPackage(this ICollection<IPackageProvider> providers, string sourcePath)
        {
            Logger.Debug($"Analysing the path {sourcePath} for packages.");

            foreach (var provider in providers)
            {
                // An exception from one provider is logged and the next provider is tried, so a
                // failing provider cannot stop detection.
                try
                {
                    var package = provider.GetPackage(sourcePath);
                    if (package != null)
                    {
                        Logger.Debug($"Package with type '{package.PackageType}' for path '{sourcePath}");
                        return package;
                    }
                    Logger.Debug($"The provider {provider.GetType().Name} could not create a package");
                }
                catch (Exception ex)
                {
                    Logger.Error($"The provider {provider.GetType().Name} crashed while creating a package for path {sourcePath}.", ex);
                }
            }

            // Returning null means no provider matched; callers check for null rather than
            // catching an exception.
            Logger.Debug($"No package provider could create a package for path : {sourcePath}");
            return null;
        }

        private static bool IsShortcut(string fileName) => ".lnk".Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase);
    }
}
