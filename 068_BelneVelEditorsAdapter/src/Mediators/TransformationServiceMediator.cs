/*
 * Keeps the KRL model and the solution-dependent editors current across a transformation. When a
 * KRL model manager service exists, the start event records an MD5 hash of each DAT external file
 * of every device controller in the cell. At the finish event the hashes are checked again, and
 * only files whose archive file exists and whose hash changed are updated in the model manager,
 * provided it contains them. After that, every solution-dependent editor is asked to update,
 * whether or not a model manager exists.
 */
namespace BelneVel.EditorsAdapter.Mediators
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using AFApplicationCore;
    using Syritia.Archive;
    using AtomsServices;
    using AtomsServices.Commands;
    using CoreUtil.Logging;
    using Atoms.Device;
    using Common.EditorHandling;
    using JetBrains.Annotations;
    using Krl2;
    using Krl2.Contracts;
    using TransformationService;

    /// <summary>
    /// Mediates between the <see cref="ITransformationService"/> and the <see cref="IEditorManager"/>.
    /// </summary>
    public class TransformationServiceMediator : ServiceEventMediatorGeneric<IEditorManager, ITransformationService>
    {
        /// <summary>
        /// Holds the hashes taken before the transformation, keyed by external file; filled on
        /// start and emptied on finish.
        /// </summary>
        private readonly ConcurrentDictionary<IExternalFile, string> externalFileHashes = new ConcurrentDictionary<IExternalFile, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformationServiceMediator"/> class.
        /// </summary>
        /// <param name="editorManager">The <see cref="IEditorManager"/>.</param>
        /// <param name="transformationService">The <see cref="ITransformationService"/>.</param>
        public TransformationServiceMediator([NotNull] IEditorManager editorManager, [NotNull] ITransformationService transformationService)
            : base(editorManager, transformationService)
        {
            // Looked up once and may be null; in that case hashing and model updates are skipped.
            this.KrlModelManager = TheApplication.GetService<IKrlModelManager>();
        }

        private IKrlModelManager KrlModelManager { get; }

        /// <summary>
        /// Run the mediator.
        /// </summary>
        protected override void OnRun()
        {
            if (this.KrlModelManager != null)
            {
                this.Target.TransformationStarted += this.OnTransformationStarted;
            }

            this.Target.TransformationFinished += this.OnTransformationFinished;
        }

        private void OnTransformationFinished(object sender, TransformationFinishedEventArgs args)
        {
            // we have to update the krl model manager first
            if (this.KrlModelManager != null)
            {
                // The model is updated before the editors, so editors that update afterwards work
                // against the updated model.
                this.UpdateKrlModel();
            }

            foreach (var editor in this.Source.Editors.Where(e => e.IsSolutionDependant))
            {
                editor.UpdateEditor();
            }
        }

        private void OnTransformationStarted(object sender, EventArgs e)
        {
            this.PersistFileHashes();
        }

        /// <summary>
        /// Entries from a previous run are cleared first. Only files whose archive folder path is a
        /// DAT file are hashed, and AddOrUpdate overwrites, so a file listed twice keeps its latest
        /// hash.
        /// </summary>
        private void PersistFileHashes()
        {
            // clear hashes
            this.externalFileHashes.Clear();

            var atomsServices = TheApplication.GetService<AtomsServicesInterfaces.IAtomsServices>();
            var controllers = atomsServices.TheCell.DeviceControllers;
            foreach (var externalFile in controllers
                .SelectMany(controller => controller.ExternalFiles.Where(f => f.ArchiveFolderPath.IsDatFile())))
            {
                var md5Hash = externalFile.GetMD5Hash();
                this.externalFileHashes.AddOrUpdate(externalFile, md5Hash, (f, h) => md5Hash);
            }
        }

        private void UpdateKrlModel()
        {
            // now compare before and after hashes
            foreach (var externalFile in this.externalFileHashes.Keys.ToArray())
            {
                string beforeHash;
                // TryRemove empties the dictionary one entry at a time as each file is processed;
                // a key that is already gone is skipped.
                if (!this.externalFileHashes.TryRemove(externalFile, out beforeHash))
                {
                    continue;
                }

                var archiveFile = externalFile.GetArchiveFile();
                // Files whose archive file no longer exists are dropped without an update.
                if (!archiveFile.Exists)
                {
                    continue;
                }

                // An equal before and after hash leaves the model entry as it is.
                if (externalFile.CompareMd5Hash(beforeHash))
                {
                    continue;
                }

                this.UpdateKrlModel(externalFile);
            }

            // Any entries still left are cleared so the next start begins empty.
            if (!this.externalFileHashes.IsEmpty)
            {
                this.externalFileHashes.Clear();
            }
        }

        private void UpdateKrlModel(IExternalFile externalFile)
        {
            // The archive folder path is turned into a URI, and its original string is used as the
            // key. Files the model manager does not hold are ignored.
            var uri = ExternalFilesUtilities.CreateArchiveFileUri(externalFile.ArchiveFolderPath);
            if (this.KrlModelManager.Contains(uri.OriginalString))
            {
                this.KrlModelManager.Update(uri.OriginalString);
            }
        }
    }
}
