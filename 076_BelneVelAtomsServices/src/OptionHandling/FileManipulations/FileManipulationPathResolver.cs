/*
 * Turns a target file path, which may hold wildcards, into concrete file paths, either by listing
 * the local file system or by picking from the device controller's external files. The injected
 * search path comparer decides every match in both paths, so the wildcard rules live there and not
 * in this class.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;

    public class FileManipulationPathResolver : IFileManipulationPathResolver
    {
        private readonly ISearchPathComparer searchPathComparer;

        public FileManipulationPathResolver(ISearchPathComparer searchPathComparer)
        {
            if (searchPathComparer == null)
            {
                throw new ArgumentNullException("searchPathComparer");
            }

            this.searchPathComparer = searchPathComparer;
        }

        /// <summary>
        /// A path with no '*' and no extension is taken as a folder: "C:\cfg\plugins" becomes
        /// "C:\cfg\plugins\*", whose directory is "C:\cfg\plugins". A path like "C:\cfg\*.xml"
        /// keeps "C:\cfg" as its directory.
        /// </summary>
        public IEnumerable<string> GetFilesToManipulate(string targetFilePath, bool isRecursiveSearch)
        {
            if (string.IsNullOrEmpty(targetFilePath))
            {
                throw new ArgumentNullException("targetFilePath");
            }

            // The directory is read again after a folder path is widened, so the folder itself
            // is searched and the comparer picks the matches.
            var directory = Path.GetDirectoryName(targetFilePath);
            var ext = Path.GetExtension(targetFilePath);
            if (targetFilePath.IndexOf('*') < 0 && string.IsNullOrEmpty(ext))
            {
                targetFilePath = Path.Combine(targetFilePath, "*");
                directory = Path.GetDirectoryName(targetFilePath);
            }

            // A missing directory gives an empty list instead of letting Directory.GetFiles throw.
            if (!Directory.Exists(directory))
            {
                return new List<string>();
            }

            // Every file under the directory is listed with "*" and the comparer filters them; the
            // Where is lazy, so the comparer runs only as the caller enumerates.
            return Directory.GetFiles(directory, "*", isRecursiveSearch ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).Where(f => this.searchPathComparer.IsMatch(targetFilePath, f, isRecursiveSearch));
        }

        public IEnumerable<string> GetTargetPathForExternalFilesToManipulate([NotNull] FileManipulation fileManipulation, [NotNull] IEnumerable<IExternalFile> deviceControllerExternalFiles)
        {
            if (fileManipulation == null)
            {
                throw new ArgumentNullException("fileManipulation");
            }

            if (deviceControllerExternalFiles == null)
            {
                throw new ArgumentNullException("deviceControllerExternalFiles");
            }

            // The search is recursive if any XchgFile action of the manipulation asks for a
            // recursive search; other tools do not affect it.
            var isRecursive = fileManipulation.Actions.Any(m => m.Tool == FileManipulationTool.XchgFile && m.GetIsRecursiveSearch());

            // This method is not an iterator, so its null checks throw at call time, while the
            // private iterator below does no work until enumerated.
            var externalFiles = GetTargetPathForExternalFilesToManipulate(fileManipulation.TargetFile, deviceControllerExternalFiles, isRecursive, this.searchPathComparer);
            return externalFiles;
        }

        private static IEnumerable<string> GetTargetPathForExternalFilesToManipulate(string wildcardedTargetFile, [NotNull] IEnumerable<IExternalFile> deviceControllerExternalFiles, bool isRecursive, ISearchPathComparer searchPathComparer)
        {
            // Without '*' or '?' the target path is yielded as it is, without checking that it
            // exists or is among the external files.
            if (wildcardedTargetFile.IndexOfAny(new[] { '*', '?' }) < 0)
            {
                yield return wildcardedTargetFile;
            }
            else
            {
                foreach (var deviceControllerExternalFile in deviceControllerExternalFiles)
                {
                    // The external file's path is taken from its manifest's ActionParameter, and
                    // only paths the comparer accepts are yielded.
                    var externalFilePath = deviceControllerExternalFile.Manifest.ActionParameter;
                    if (searchPathComparer.IsMatch(wildcardedTargetFile, externalFilePath, isRecursive))
                    {
                        yield return externalFilePath;
                    }
                }
            }
        }
    }
}
