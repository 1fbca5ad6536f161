/*
 * Finds packages under a path by asking each provider whether the path is a package, and walks
 * directories recursively when it is not. A directory that a provider recognises is returned whole
 * and not descended into. Otherwise its subdirectories are searched before its files, each in
 * natural sort order, and .lnk shortcuts are followed to their targets. A set of visited paths
 * stops revisits, and provider errors raise PackageLoadingFailed, whose handlers choose how
 * scanning continues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.Update.PackageUtils
{
    public class PackageDirectory : IPackageDirectory
    {
        /// <summary>
        /// Raised for each failing provider call. The ContinuationMode left in the event args
        /// decides whether the error is ignored, rethrown, or ends scanning of the current item or
        /// directory.
        /// </summary>
        public event EventHandler<PackageLoadingErrorEventArgs> PackageLoadingFailed;

        /// <summary>
        /// Visited full paths, compared case-insensitively, recreated at each public GetPackages
        /// call.
        /// </summary>
        private HashSet<string> handledPaths;

        public PackageDirectory(ICollection<IPackageProvider> providers)
        {
            this.Providers = providers ?? throw new ArgumentNullException("providers");
        }

        public PackageDirectory()
            : this(PackageProviders.All)
        {
        }

        public IEnumerable<ILazyPackage> GetPackages(string directory)
        {
            // Iterator methods run only as the caller enumerates, so the set fills during
            // enumeration. Each call gets a fresh set, and an earlier enumeration keeps the set it
            // was given.
            this.handledPaths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            return GetPackages(this.Providers, directory, this.handledPaths);
        }

        internal ICollection<IPackageProvider> Providers { get; }

        /// <summary>
        /// Returns the first non-null package from the providers in collection order, or null when
        /// none recognises the path.
        /// </summary>
        internal ILazyPackage GetPackage(ICollection<IPackageProvider> providers, string sourcePath)
        {
            sourcePath = Path.GetFullPath(sourcePath);
            foreach (var packageProvider in providers)
            {
                try
                {
                    var package = packageProvider.GetPackage(sourcePath);
                    if (package != null)
                    {
                        return package;
                    }
                }
                catch (Exception ex)
                {
                    // Continue moves on to the next provider and Throw rethrows the provider's
                    // exception. Skipp and Break reach the caller wrapped in a cancellation
                    // exception.
                    var continuationMode = this.RaiseLoadingFailedEvent(
                            sourcePath, packageProvider, ex, ComputeSuggestedContinuationMode(ex));
                    if (continuationMode == ContinuationMode.Throw)
                    {
                        throw;
                    }
                    if (continuationMode == ContinuationMode.Skipp
                        || continuationMode == ContinuationMode.Break)
                    {
                        throw new PackageDirectoryCancelationException
                        {
                            ContinuationMode = continuationMode
                        };
                    }
                }
            }
            return null;
        }

        internal IEnumerable<ILazyPackage> GetPackages(ICollection<IPackageProvider> providers, string directory,
                                                       HashSet<string> pathToIgnore)
        {
            // The path is made absolute so the visited set matches a path however it was written,
            // relative or absolute.
            directory = System.IO.Path.GetFullPath(directory);

            if (pathToIgnore.Contains(directory))
            {
                yield break;
            }
            // Marking the path before descending prevents endless loops when a shortcut points at
            // an ancestor directory.
            pathToIgnore.Add(directory);

            ILazyPackage directoryPackage = null;
            try
            {
                directoryPackage = GetPackage(providers, directory);
            }
            catch (PackageDirectoryCancelationException e)
            {
                // Either mode ends the walk for this path, so a failing directory yields nothing.
                if (e.ContinuationMode == ContinuationMode.Break
                    || e.ContinuationMode == ContinuationMode.Skipp)
                {
                    yield break;
                }
            }
            if (directoryPackage != null)
            {
                yield return directoryPackage;
                // A directory recognised as a package is not searched for nested packages.
                yield break;
            }

            // A path that is a file but not a package, or that does not exist, yields nothing.
            if (Directory.Exists(directory) == false)
            {
                yield break;
            }

            // Natural order puts "v2" before "v10", so packages come out in a stable order that
            // reads naturally.
            foreach (var subDirectory in Directory.EnumerateDirectories(directory).OrderBy(d => d, new NaturalSortComparer()))
            {
                foreach (var package in GetPackages(providers, subDirectory, pathToIgnore))
                {
                    yield return package;
                }
            }

            foreach (var sourceFile in Directory.EnumerateFiles(directory).OrderBy(f => f, new NaturalSortComparer()))
            {
                if (IsShortcut(sourceFile))
                {
                    var targetPath = ShortcutHelper.ResolveShortcut(sourceFile);
                    // Shortcuts with an empty or blank target are ignored.
                    if (string.IsNullOrWhiteSpace(targetPath))
                    {
                        continue;
                    }

                    // Linked directories are walked with the same visited set, so a target already
                    // scanned is not scanned again.
                    if (Directory.Exists(targetPath))
                    {
                        foreach (var linkedPackage in GetPackages(providers, targetPath, pathToIgnore))
                        {
                            yield return linkedPackage;
                        }
                        continue;
                    }

                    ILazyPackage package;
                    try
                    {
                        package = GetPackage(providers, targetPath);
                    }
                    catch (PackageDirectoryCancelationException e)
                    {
                        // Skip drops only this shortcut, while Break stops scanning the rest of
                        // this directory's files.
                        if (e.ContinuationMode == ContinuationMode.Skipp)
                        {
                            continue;
                        }
                        break;
                    }

                    if (package != null)
                    {
                        yield return package;
                    }
                }
                else
                {
                    ILazyPackage package = null;
                    try
                    {
                        package = GetPackage(providers, sourceFile);
                    }
                    catch (PackageDirectoryCancelationException e)
                    {
                        // Skipp moves on to the next file, and Break stops this directory's files;
                        // the subdirectories have already been walked.
                        if (e.ContinuationMode == ContinuationMode.Skipp)
                        {
                            continue;
                        }
                        if (e.ContinuationMode == ContinuationMode.Break)
                        {
                            break;
                        }
                    }
                    if (package != null)
                    {
                        yield return package;
                    }
                }
            }
        }

        /// <summary>
        /// Access denied suggests Skipp, so unreadable items are passed over; every other error
        /// suggests Continue with the next provider.
        /// </summary>
        private static ContinuationMode ComputeSuggestedContinuationMode(Exception e)
        {
            if (e is UnauthorizedAccessException)
            {
                return ContinuationMode.Skipp;
            }
            return ContinuationMode.Continue;
        }

        /// <summary>
        /// Only the extension decides, compared case-insensitively, so "App.LNK" counts.
        /// </summary>
        private static bool IsShortcut(string fileName)
        {
            return ".lnk".Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase);
        }

        private ContinuationMode RaiseLoadingFailedEvent(string sourcePath,
                                                         IPackageProvider provider,
                                                         Exception e,
                                                         ContinuationMode suggestedContinuationMode)
        {
            var eventArgs = new PackageLoadingErrorEventArgs(sourcePath, provider, e, suggestedContinuationMode);
            PackageLoadingFailed?.Invoke(this, eventArgs);
            // The mode is read back from the args after all handlers ran, so the last handler to
            // set it wins.
            return eventArgs.ContinuationMode;
        }
    }
}
