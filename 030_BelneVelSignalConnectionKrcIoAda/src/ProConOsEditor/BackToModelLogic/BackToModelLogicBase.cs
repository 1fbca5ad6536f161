/*
 * Run finds the controller's external file that matches the subclass's manifest and hashes it with
 * MD5. It compares that hash with the checksum stored in the controller's properties. When the two
 * differ, or the update is forced, it calls UpdateProject and stores the new checksum inside one
 * transaction. Subclasses supply the manifest, the property name and the update itself, and
 * SetLastChecksum lets them mark a file as already read.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.BackToModelLogic
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Model;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces;
    using Syritia.ObjectStore;

    /// <summary>
    /// Reads a soft PLC settings file the controller holds back into the model when it changed since the last
    /// read (or when forced): the checksum of the file last read is kept in the controller's properties.
    /// </summary>
    public abstract class BackToModelLogicBase
    {
        private readonly IProConOsComponent component;

        protected BackToModelLogicBase(IProConOsComponent component, IOutputWindow logger)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            this.component = component;
            this.Logger = logger;
            // ObjectStore starts as the component's store but can be set. Checksum reads, checksum
            // writes and archive lookups all use its current value.
            this.ObjectStore = component.ObjectStore;
        }

        public IOutputWindow Logger { get; }

        public IObjectStore ObjectStore { get; set; }

        public ITransactionService TransactionService => this.component.TransactionService;

        /// <summary>The property path the checksum is kept under.</summary>
        protected abstract string ChecksumPropertyName { get; }

        /// <summary>The manifest of the file in the controller.</summary>
        protected abstract ExternalFileManifest GetManifest(IProConOsEditorViewModel viewModel);

        /// <summary>Reads the file into the model through the editor's view model.</summary>
        protected abstract void UpdateProject(ProConOsEditorViewModel viewModel);

        public void Run(IDeviceController controller, bool forceUpdate)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            using (var viewModel = this.component.CreateViewModel(controller))
            {
                var actionParameter = this.GetManifest(viewModel).ActionParameter;
                // The file is matched by the manifest's action parameter, ignoring case; a
                // controller without such a file is left untouched.
                var file = controller.ExternalFiles.FirstOrDefault(f => f.Manifest != null && string.Equals(f.Manifest.ActionParameter, actionParameter, StringComparison.OrdinalIgnoreCase));
                if (file == null)
                {
                    return;
                }

                var checksum = this.GetChecksum(file);
                // A file without an archive file gives a null checksum and nothing is read.
                // Without forceUpdate, an equal stored checksum also skips the update.
                if (checksum == null || (!forceUpdate && checksum == this.GetLastChecksum(controller)))
                {
                    return;
                }

                var transactionService = this.TransactionService;
                // TransactionService may be null, in which case the work runs without a
                // transaction; using on a null reference is allowed in C#.
                using (var transaction = transactionService?.GetTransaction("ProConOs back to model"))
                {
                    // The cast requires the concrete ProConOsEditorViewModel; any other view model
                    // implementation makes it throw InvalidCastException. The checksum is stored
                    // after the update and before Commit, so an exception from UpdateProject skips
                    // both.
                    this.UpdateProject((ProConOsEditorViewModel)viewModel);
                    this.SetLastChecksum(controller, checksum);
                    transaction?.Commit();
                }

                this.Logger?.Info("{0}: {1} read back into the project.", controller.DisplayName, actionParameter);
            }
        }

        protected string GetLastChecksum(IDeviceController controller)
        {
            // Null when the controller has no properties root; a computed checksum never equals
            // null, so such a controller is read on every run.
            return controller.PropertiesRoot == null ? null : this.ChecksumValue(controller).Value;
        }

        /// <summary>
        /// Records a file's checksum without calling UpdateProject, so the next unforced Run treats
        /// that content as already read. Nothing is stored when the file has no archive file.
        /// </summary>
        protected void SetLastChecksum(IDeviceController controller, IExternalFile file)
        {
            var checksum = this.GetChecksum(file);
            if (checksum != null)
            {
                this.SetLastChecksum(controller, checksum);
            }
        }

        private void SetLastChecksum(IDeviceController controller, string checksum)
        {
            // Without a properties root nothing is stored, which matches GetLastChecksum returning
            // null.
            if (controller.PropertiesRoot != null)
            {
                this.ChecksumValue(controller).Value = checksum;
            }
        }

        private PropertyValue<string> ChecksumValue(IDeviceController controller)
        {
            // Builds a new wrapper on every call over the current ObjectStore, with string.Empty
            // as the default value.
            return new PropertyValue<string>(this.ObjectStore, controller.PropertiesRoot, this.ChecksumPropertyName, string.Empty);
        }

        /// <summary>The MD5 of the file's content; null when the file has no archive file.</summary>
        private string GetChecksum(IExternalFile file)
        {
            var archiveFile = file.GetArchiveFile(this.ObjectStore);
            if (archiveFile == null)
            {
                return null;
            }

            using (var stream = archiveFile.OpenRead())
            using (var md5 = MD5.Create())
            {
                // The 16-byte hash becomes "AB-CD-..." from BitConverter, 47 characters; removing
                // the dashes leaves 32 uppercase hex digits.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }
    }
}
