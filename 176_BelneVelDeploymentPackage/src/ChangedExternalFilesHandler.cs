/*
 * Walks the given external files in order and picks those whose manifest says Copy with a target
 * path. It resolves that path against the controller directory, and if the file exists there,
 * writes its bytes into the archive copy unless the two are already identical. A progress
 * percentage is reported after every file, whether it was merged or skipped.
 */
namespace BelneVel.DeploymentPackage
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.Common.Configuration;
    using BelneVel.DeploymentPackage.OptionPackage;

    /// <summary>
    /// Copies the files found on the controller into the project: each copied external file whose file on disk
    /// differs from the project's archive copy gets the disk content.
    /// </summary>
    internal class ChangedExternalFilesHandler
    {
        private readonly List<IExternalFile> externalFiles;
        private readonly IApplicationEnvironment environment;
        private readonly ProgressChangedEventHandler progressEvent;

        internal ChangedExternalFilesHandler(IEnumerable<IExternalFile> externalFiles, IServiceProvider serviceProvider, IApplicationEnvironment environment, ProgressChangedEventHandler progressEvent)
        {
            // The files are copied into a list so that the count used for percentages stays fixed.
            // The service provider is not stored.
            this.externalFiles = externalFiles?.ToList() ?? throw new ArgumentNullException(nameof(externalFiles));
            this.environment = environment ?? throw new ArgumentNullException(nameof(environment));
            this.progressEvent = progressEvent;
        }

        internal void DoMerge()
        {
            var resolver = new ControllerTargetFileResolver(this.environment.KRCDirectory);
            for (int i = 0; i < this.externalFiles.Count; i++)
            {
                var externalFile = this.externalFiles[i];
                var manifest = externalFile.Manifest;
                // Action is compared without regard to case. Entries without a manifest or without
                // a parameter are skipped but still counted for progress.
                if (manifest != null && "Copy".Equals(manifest.Action, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(manifest.ActionParameter))
                {
                    var diskPath = resolver.ResolveAbsolutePath(manifest.ActionParameter);
                    // A target that is missing on disk is skipped with no error.
                    if (File.Exists(diskPath))
                    {
                        MergeFile(externalFile.GetArchiveFile(), File.ReadAllBytes(diskPath));
                    }
                }

                // Integer percentage. With 3 files the reports are 33, 66 and 100, and the last is
                // always 100. An empty list never enters the loop, so there is no division by
                // zero.
                this.progressEvent?.Invoke(this, new ProgressChangedEventArgs((i + 1) * 100 / this.externalFiles.Count, manifest?.ActionParameter));
            }
        }

        /// <summary>
        /// The whole archive content is read and compared byte for byte. Equal content means no
        /// write, so an unchanged file is never rewritten.
        /// </summary>
        private static void MergeFile(Syritia.Archive.IArchiveFile archiveFile, byte[] content)
        {
            if (archiveFile.Exists)
            {
                using (var stream = archiveFile.OpenRead())
                using (var buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    if (buffer.ToArray().SequenceEqual(content))
                    {
                        return;
                    }
                }
            }

            using (var stream = archiveFile.OpenWrite())
            {
                stream.Write(content, 0, content.Length);
            }
        }
    }
}
