/*
 * Loads, lists and saves bundles kept as files in the configured bundle folder. A job file is read
 * directly. A package is a zip archive that must hold exactly one job entry. In both cases the
 * text is sniffed to choose the JSON or XML loader. Saving is passed to a save logic picked by the
 * factory from the bundle settings. The class also reports the base names of files already in the
 * folder, so new bundle names can avoid them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.UpdateManager.BundleManagement.Persistence;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.Update.Core;
using BelneVel.UpdateManager.Utils;
using IPath = BelneVel.UpdateManager.Utils.IPath;

namespace BelneVel.UpdateManager.BundleManagement
{
    [UsedImplicitly]
    internal class BundlePersistence : IBundlePersistence, IReservedNameProvider
    {
        private readonly IBundleSaveLogicFactory bundleSaveLogicFactory;
        private readonly IDirectory directory;
        private readonly IFile fileHandler;
        private readonly IPath path;
        private readonly IBundleManagerSettings settings;
        private readonly IZipFile zipFile;

        public BundlePersistence([NotNull] IBundleManagerSettings settings, [NotNull] IBundleConverter bundleConverter,
                                 [NotNull] IPath path, [NotNull] IZipFile zipFile, [NotNull] IDirectory directory,
                                 [NotNull] IFile fileHandler, [NotNull] IBundleSaveLogicFactory bundleSaveLogicFactory)
        {
            if (bundleConverter == null)
            {
                throw new ArgumentNullException(nameof(bundleConverter));
            }

            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.path = path ?? throw new ArgumentNullException(nameof(path));
            this.zipFile = zipFile ?? throw new ArgumentNullException(nameof(zipFile));
            this.directory = directory ?? throw new ArgumentNullException(nameof(directory));
            this.fileHandler = fileHandler ?? throw new ArgumentNullException(nameof(fileHandler));
            this.bundleSaveLogicFactory = bundleSaveLogicFactory ?? throw new ArgumentNullException(nameof(bundleSaveLogicFactory));
        }

        /// <summary>
        /// Whitespace-only paths are rejected like null ones. A path that does not end in the job
        /// extension is treated as a package archive.
        /// </summary>
        public IUpdateInstructionSet Load(string bundleFilePath)
        {
            if (string.IsNullOrWhiteSpace(bundleFilePath))
            {
                throw new ArgumentNullException(nameof(bundleFilePath));
            }

            if (bundleFilePath.EndsWith(BundleFileExtension.ScatterJobExtension))
            {
                // The file is read once as text only to pick the format. The loader then reads the
                // file again by path.
                return IsJson(fileHandler.ReadAllText(bundleFilePath))
                           ? UpdateInstructionSet.LoadFromJson(bundleFilePath)
                           : UpdateInstructionSet.LoadFromXml(bundleFilePath);
            }

            using (var archive = zipFile.Open(bundleFilePath, ZipArchiveMode.Read))
            {
                // Single throws if the archive holds no job entry or more than one, so a package
                // must carry exactly one.
                var jobUpdateEntry = archive.Entries.Single(x => (path.GetExtension(x.FullName) == BundleFileExtension.ScatterJobExtension));
                using (var streamReader = new StreamReader(jobUpdateEntry.Open()))
                {
                    // Each Open call returns a fresh entry stream. The stream used for sniffing is
                    // fully read, so each loader gets its own new stream.
                    return IsJson(streamReader.ReadToEnd())
                               ? UpdateInstructionSet.LoadFromJson(jobUpdateEntry.Open())
                               : UpdateInstructionSet.LoadFromXml(jobUpdateEntry.Open());
                }
            }
        }

        public IEnumerable<string> GetBundles()
        {
            // Creates the folder first, so an empty list is returned for a fresh install and the
            // listing does not fail.
            directory.CreateDirectory(BundleDirectoryPath);
            var packages = directory.GetFiles(BundleDirectoryPath, $"*{BundleFileExtension.ScatterPackageExtension}", SearchOption.TopDirectoryOnly);
            var jobs = directory.GetFiles(BundleDirectoryPath, $"*{BundleFileExtension.ScatterJobExtension}", SearchOption.TopDirectoryOnly);
            // Packages and jobs are merged and sorted by full path with the default string
            // comparer. Other files in the folder are never listed.
            return packages.Concat(jobs).OrderBy(x => x);
        }

        public void Save(IBundle bundleToSave, IBundleSettings bundleSettingsToSave)
        {
            bundleSaveLogicFactory.CreateBundleSaveLogic(bundleSettingsToSave).Save(bundleToSave, bundleSettingsToSave);
        }

        public string BundleDirectoryPath => settings.Configuration.BundlePath;

        public IEnumerable<string> GetReservedNames()
        {
            directory.CreateDirectory(BundleDirectoryPath);
            // Lazy iterator: the folder is created and scanned only when the result is enumerated.
            // The pattern catches both extensions, so "A.scatterJob" and "A.scatterPackage" each
            // yield "A".
            foreach (var file in directory.EnumerateFiles(BundleDirectoryPath, "*.scatter*", SearchOption.TopDirectoryOnly))
            {
                yield return path.GetFileNameWithoutExtension(file);
            }
        }

        /// <summary>
        /// The extension is matched at the end of the name. Any other ending gives null.
        /// </summary>
        public BundleExtension? GetExtension(string fileName)
        {
            if (fileName.EndsWith(BundleFileExtension.ScatterJobExtension))
            {
                return BundleExtension.Job;
            }

            if (fileName.EndsWith(BundleFileExtension.ScatterPackageExtension))
            {
                return BundleExtension.Package;
            }

            return null;
        }

        /// <summary>
        /// Surrounding whitespace is ignored. For example, "  {…}  " or "[…]" counts as JSON, while
        /// text starting with "&lt;" goes to the XML loader.
        /// </summary>
        private static bool IsJson(string data)
        {
            data = data.Trim();
            return (data.StartsWith("{") && data.EndsWith("}")) || (data.StartsWith("[") && data.EndsWith("]"));
        }
    }
}
