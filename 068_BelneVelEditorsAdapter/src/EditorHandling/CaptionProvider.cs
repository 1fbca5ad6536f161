using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Krl2.Interfaces;
using BelneVel.WorkOnline.Contracts;
using System;
using System.IO;

namespace BelneVel.EditorsAdapter.EditorHandling
{
    /// <summary>
    /// Provides caption informations for frames.
    /// </summary>
    public class CaptionProvider : ICaptionProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptionProvider"/> class.
        /// </summary>
        /// <param name="atomsServices">Atoms service container.</param>
        /// <param name="repositoryManager">The actual repository manager.</param>
        public CaptionProvider(AtomsServicesInterfaces.IAtomsServices atomsServices,
            IRepositoryManager repositoryManager)
        {
            this.AtomsServices = atomsServices;
            this.RepositoryManager = repositoryManager;
        }

        /// <summary>
        /// Gets the atoms services.
        /// </summary>      
        protected AtomsServicesInterfaces.IAtomsServices AtomsServices { get; private set; }

        /// <summary>
        /// Gets the repository manager.
        /// </summary>
        protected IRepositoryManager RepositoryManager { get; private set; }

        /// <summary>
        /// Handles file representation (file on HDD, Archiv file [e. g. .src]).
        /// </summary>
        /// <param name="path">File to handle (fully qualified file name).</param>
        /// <param name="isReadOnly">The file is read only.</param>
        /// <returns>Caption of actual frame.</returns>
        public string GetFrameCaption(string path, bool isReadOnly)
        {
            // Suffix is appended to controller-based and repository captions only; an external
            // file without a controller parent gets the bare action parameter.
            string addOnText = isReadOnly ? (" " + Resources.IsReadonly) : string.Empty;

            IDeviceController controller;

            // External files belonging to a cell device are tried first, before operate paths and
            // repositories.
            IExternalFile external = GetExternalFile(path);
            if (external != null)
            {
                controller = external.Parent as IDeviceController;
                return controller == null
                    ? external.Manifest.ActionParameter
                    : string.Format("[{0}] - {1}{2}", controller.DisplayName, external.Manifest.ActionParameter,
                        addOnText);
            }

            if (SystemModule.IsOperate(path))
            {
                // The controller key is the path before the last "\KRC", case-insensitive, e.g.
                // "C:\X\KRC\R1\a.src" gives key "C:\X". IsOperate is relied on to ensure the
                // marker exists; Remove(-1) would throw.
                int endIndex = path.LastIndexOf("\\KRC", StringComparison.InvariantCultureIgnoreCase);
                string controllerPathKey = path.Remove(endIndex);
                controller = AtomsServices.ObjectStore.ObjectManager.GetObject(controllerPathKey) as IDeviceController;
                if (controller != null)
                {
                    return string.Format("[{0}] - KRC:\\{1}{2}",
                        controller.DisplayName, Path.GetFileName(path), addOnText);
                }
            }

            return GetRepositoryPath(path, addOnText);
        }

        /// <summary>
        /// Get path within repository folder hierachy.
        /// </summary>
        /// <param name="path">Path for which to provide repository path.</param>
        /// <param name="readOnlyText">Object readonly indication.</param>
        /// <returns>Repository hierarchy.</returns>
        private string GetRepositoryPath(string path, string readOnlyText)
        {
            IFileRepository repository = RepositoryManager.GetRepository(path);

            if (repository == null)
            {
                // Paths in no repository are shown as the full path, without the read-only suffix.
                return path;
            }

            IFile file = repository.GetFile(path);
            return string.Format("{0}{1}", KnownMirrors.GetDisplayPath(file), readOnlyText);
        }

        /// <summary>
        /// Get exernel file if controller is active.
        /// </summary>
        /// <param name="path">Uri hold in window tab.</param>
        /// <returns>Null if file is not part of cell devices, otherwise IExternalFile.</returns>
        private IExternalFile GetExternalFile(string path)
        {
            // AtomsServices may be null, in which case the external-file lookup is skipped and
            // captions fall back to operate and repository handling.
            if (this.AtomsServices == null)
            {
                return null;
            }

            Uri uri = ExternalFilesUtilities.CreateArchiveFileUri(path);
            return ExternalFilesUtilities.GetExternalFile(this.AtomsServices, uri);
        }
    }
}
