using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Wrapper object for <see cref="IExternalFile"/> object instances.
    /// </summary>
    public class ExternalFileWrapper : NamedDomainObjectWrapper<IExternalFile>
    {
        /// <summary>
        /// The shadow to the currently inspected object's manifest.
        /// </summary>
        private readonly ExternalFileManifest manifest;

        /// <summary>
        /// The shadow of the rename service.
        /// </summary>
        private IFileHandlingServices renameHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFileWrapper" /> class.
        /// </summary>
        /// <param name="originalObject">Object to be wrapped.</param>
        public ExternalFileWrapper(IExternalFile originalObject)
            : base(originalObject)
        {
            // The manifest is fetched once here, and every getter and setter below works on this
            // field.
            this.manifest = originalObject.Manifest;
        }

        /// <summary>
        /// Gets or sets the action of the <see cref="IExternalFile"/> object.
        /// </summary>
        [Description("The action to be executed with this item (Copy, Register, etc). This is only an string and the exact meaning is defined by the installer.")]
        public string Action
        {
            get
            {
                return this.manifest.Action;
            }

            set
            {
                // If value has not changed, return.
                if (this.manifest.Action == value)
                {
                    return;
                }

                // The equality check above keeps no-op edits from flagging changes.
                WVPropertyGridStatics.Changes = true;
                this.manifest.Action = value;
                // Assigning the edited manifest back hands the change to the file object through
                // its own Manifest setter.
                this.OriginalObject.Manifest = this.manifest;
            }
        }

        /// <summary>
        /// Gets the action param of the <see cref="IExternalFile"/> object.
        /// </summary>
        [Description("The parameters of the action. For a Copy action this can be the target path.")]
        public string ActionParameter
        {
            get
            {
                return this.manifest.ActionParameter;
            }
        }

        /// <summary>
        /// Gets the archive file that is represented by this instance.
        /// </summary>
        [Description("The path to the external file.")]
        public string ArchiveFolderPath
        {
            get
            {
                return this.OriginalObject.ArchiveFolderPath;
            }
        }

        /// <summary>
        /// Gets or sets the element type of the <see cref="IExternalFile"/> object.
        /// </summary>
        [Description("The type of this element (Krl, KrlMada, GenericFile, etc).")]
        public string ElementType
        {
            get
            {
                return this.manifest.ElementType;
            }

            set
            {
                // If value has not changed, return.
                if (this.manifest.ElementType == value)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                this.manifest.ElementType = value;
                // Assigned back so that the file object receives the edited element type.
                this.OriginalObject.Manifest = this.manifest;
            }
        }

        /// <summary>
        /// Gets the addition type of the <see cref="IExternalFile"/> object.
        /// </summary>
        [Description("The addition type: Manual for manually added files, Automatic for automatic generated files, etc.")]
        public ExternalFileAdditionType AdditionType
        {
            get
            {
                return this.manifest.AdditionType;
            }
        }

        /// <summary>
        /// Gets or sets the post action of the <see cref="IExternalFile"/> object.
        /// </summary>
        [Description("Action to be performed after processing this item (Reconfigure, Restart, etc). This is only a string and the exact meaning is defined by the installer.")]
        public string PostAction
        {
            get
            {
                return this.manifest.PostAction;
            }

            set
            {
                // If value has not changed, return.
                if (this.manifest.PostAction == value)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                this.manifest.PostAction = value;
                // Assigned back so that the file object receives the edited post action.
                this.OriginalObject.Manifest = this.manifest;
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this.OriginalObject.DisplayName;
            }

            set
            {
                // If value has not changed, return.
                if (this.OriginalObject.DisplayName == value)
                {
                    return;
                }

                // Do not allow changing to empty name.
                if (string.IsNullOrEmpty(value))
                {
                    // An empty or null name is ignored without error, and the current name is
                    // kept.
                    return;
                }

                WVPropertyGridStatics.Changes = true;

                // call external file rename
                if (this.RenameHandler != null)
                {
                    // Get the archive file to be renamed.
                    var archiveFile = this.OriginalObject.GetArchiveFile();

                    // Get the new path for the file (the old path with the new file name).
                    var newPath = System.IO.Path.Combine(archiveFile.FolderName, value);

                    // The typed name becomes the whole file name in the same folder, so it must
                    // include any extension. The rename happens only when the service allows it.
                    if (this.RenameHandler.RenameAllowed(archiveFile.FullName, newPath, false))
                    {
                        // The wrapper never assigns DisplayName itself; the getter reflects
                        // whatever the rename service changed.
                        this.RenameHandler.Rename(archiveFile.FullName, newPath, RenameMode.ReferenceUpdated);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the pre action of the <see cref="IExternalFile"/> object.
        /// </summary>
        [Description("Action to be performed before processing this item (CancelProgram, EnsureSafePosition, etc). This is only a string and the exact meaning is defined by the installer.")]
        public string PreAction
        {
            get
            {
                return this.manifest.PreAction;
            }

            set
            {
                // If value has not changed, return.
                if (this.manifest.PreAction == value)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                this.manifest.PreAction = value;
                // Assigned back so that the file object receives the edited pre action.
                this.OriginalObject.Manifest = this.manifest;
            }
        }

        /// <summary>
        /// Gets the Core Application service for renaming external files and archiving.
        /// </summary>
        private IFileHandlingServices RenameHandler
        {
            get
            {
                // The service is looked up on first use and then cached. A null result is not
                // cached, so the lookup repeats on each access until the service exists.
                return this.renameHandler ?? (this.renameHandler = BelneVel.AFApplicationCore.TheApplication.GetService<IFileHandlingServices>());
            }
        }
    }
}
