/*
 * Takes a checksum snapshot of the generated external files of each controller. Run visits the
 * controllers in turn, marking a cancel point and a progress step for each. It keeps the files
 * whose AdditionType includes the Generated flag, and BuildChangeHashMap stores a map from the
 * normalized, lowercased ActionParameter to a FileModificationInfo with the file's MD5 checksum,
 * added to the build context under the controller's absolute path. DeleteFormerlyGeneratedFiles is
 * a separate helper: it removes generated files from the controller and its archive, except those
 * listed in the configuration.
 */
namespace BelneVel.CodeGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Contracts;
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.CoreUtil.IO;

    public class CreateHashedResultsStep : IBuildStep
    {
        private readonly IReadOnlyList<IDeviceController> controllers;

        public CreateHashedResultsStep(IReadOnlyList<IDeviceController> controllers, CodeGenerationConfiguration configuration)
        {
            this.controllers = controllers;
            this.Configuration = configuration;
        }

        public BuildContext Context { get; set; }

        public IReadOnlyList<IDeviceController> Controllers
        {
            // A null list from the constructor reads as empty, so Run and PrecentualWeight still
            // work without any controllers.
            get { return this.controllers ?? new List<IDeviceController> { }; }
        }

        public string Message
        {
            get { return Properties.Resources.CachingFileMessage; }
        }

        public int PrecentualWeight
        {
            // One progress unit per controller; for example, three controllers give 3.
            get { return this.Controllers.Count; }
        }

        public string Title
        {
            get { return Properties.Resources.CachingFileData; }
        }

        private CodeGenerationConfiguration Configuration { get; set; }

        public void Run(IBuildRun buildRun)
        {
            foreach (IDeviceController controller in this.Controllers)
            {
                buildRun.SafeCancelPoint();
                string controllerName = controller.DefaultName();
                string message = string.Format(Properties.Resources.DeletingFilesHeader, controllerName);
                buildRun.EnterNextStep(message, null);

                // A bitwise test, so files that combine Generated with other flags are included as
                // well.
                List<IExternalFile> files = controller.ExternalFiles.Where(x => (x.Manifest.AdditionType & ExternalFileAdditionType.Generated) == ExternalFileAdditionType.Generated).ToList();
                this.BuildChangeHashMap(controller, files);
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return "Caching former build results";
        }

        protected void DeleteFormerlyGeneratedFiles(IDeviceController controller, IArchiveFolder archiveFolder, IBuildRun buildRun)
        {
            // Unlike Run, this matches only files whose AdditionType equals Generated exactly.
            var externalFiles = controller.ExternalFiles.Where(f => f.Manifest.AdditionType == ExternalFileAdditionType.Generated).ToList();
            using (var ot = new OsTrans(controller))
            {
                // The finally block always ends the archive update, even when a removal throws;
                // ot.EndUpdate is reached only if every file was processed.
                archiveFolder.Archive.BeginUpdate();

                try
                {
                    foreach (IExternalFile externalFile in externalFiles)
                    {
                        // Compared case-insensitively with ActionParameter; a kept file's manifest
                        // is rebuilt with the same values but the Negotiable type, so later calls
                        // no longer select it.
                        if (this.Configuration.FilesNotToDelete.Any(ndf => ndf.FileName.Equals(externalFile.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            externalFile.Manifest = new ExternalFileManifest(externalFile.Manifest.ElementType, externalFile.Manifest.Action, externalFile.Manifest.ActionParameter, externalFile.Manifest.PreAction, externalFile.Manifest.PostAction, externalFile.Manifest.SubCategory, ExternalFileAdditionType.Negotiable);
                            continue;
                        }

                        buildRun.SafeCancelPoint();

                        buildRun.Message(string.Format(Properties.Resources.DeletingFileWithName, externalFile.Manifest.ActionParameter));
                        // The archive copy is removed only if it exists, but the external file
                        // record is removed either way.
                        if (archiveFolder.FileExists(externalFile.ArchiveFolderPath))
                        {
                            archiveFolder.GetFile(externalFile.ArchiveFolderPath).Remove();
                        }

                        externalFile.Remove();
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    archiveFolder.Archive.EndUpdate();
                }

                ot.EndUpdate();
            }
        }

        private void BuildChangeHashMap(IDeviceController deviceController, IEnumerable<IExternalFile> externalFiles)
        {
            var fileChecksums = new Dictionary<string, FileModificationInfo>();
            foreach (var externalFile in externalFiles)
            {
                var checkSum = ExternalFilesUtilities.SaveMD5Hash(externalFile);
                // Keys are lowercased, so two ActionParameters that differ only in case collide,
                // and Dictionary.Add throws ArgumentException.
                var absolutePath = PathExtended.NormalizePath(externalFile.Manifest.ActionParameter.ToLowerInvariant());
                fileChecksums.Add(absolutePath, new FileModificationInfo(externalFile, checkSum));
            }

            this.Context.Add(deviceController.AbsolutePath(), fileChecksums);
        }
    }

    /// <summary>
    /// Pairs an external file with its checksum; AdditionType is not stored but read from the
    /// file's current manifest on every access.
    /// </summary>
    internal class FileModificationInfo
    {
        public FileModificationInfo([NotNull] IExternalFile externalFile, string checkSum)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            this.ExternalFile = externalFile;
            this.CheckSum = checkSum;
        }

        public ExternalFileAdditionType AdditionType
        {
            get { return this.ExternalFile.Manifest.AdditionType; }
        }

        public string CheckSum { get; set; }

        public IExternalFile ExternalFile { get; set; }
    }
}
