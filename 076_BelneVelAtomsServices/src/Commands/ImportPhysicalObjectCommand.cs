namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.IO;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;

    /// <summary>
    /// Provides a command for importing a physical Object.
    /// </summary>
    public class ImportPhysicalObjectCommand : CommandBase
    {
        /// <summary>
        /// Marks visual representation strings that point into the project archive.
        /// SetVisualRepresentation deletes the old archive file only for strings with this prefix,
        /// and both copy methods return strings that carry it.
        /// </summary>
        public const string ImportedObjectsRepresentationPrefix = "ImportedObject:\\";

        private IPhysicalObject addedPhysicalObject;
        private Frame? defaultBase;
        private Frame? defaultTool;
        private string displayName;
        private FileInfo fileInfo;
        private IFrameReference frameReference;
        private IDomainObject parent;
        private Frame initialPosition = Frame.Zero;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPhysicalObjectCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public ImportPhysicalObjectCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets or sets the original representation.
        /// </summary>
        /// <value>
        /// The original representation.
        /// </value>
        public FileInfo OriginalRepresentation
        {
            get
            {
                return this.fileInfo;
            }

            set
            {
                this.fileInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name. If not set, the filename without extension is used.
        /// </value>
        public string DisplayName
        {
            get
            {
                return this.displayName;
            }

            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// Gets or sets the default base.
        /// </summary>
        /// <value>
        /// The default base.
        /// </value>
        public Frame? DefaultBase
        {
            get
            {
                // Never yields null, because an unset base reads as Frame.Zero. Whether a base
                // frame gets created is therefore decided by the backing field, not by this
                // getter.
                return this.defaultBase ?? Frame.Zero;
            }

            set
            {
                this.defaultBase = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the default tool.
        /// </summary>
        /// <value>
        /// The default tool.
        /// </value>
        public Frame? DefaultTool
        {
            get
            {
                // Like DefaultBase, this reads as Frame.Zero when unset, while AddDefaultTool
                // checks the field.
                return this.defaultTool ?? Frame.Zero;
            }

            set
            {
                this.defaultTool = value;
            }
        }

        /// <summary>
        /// Gets or sets the initial position.
        /// </summary>
        /// <value>
        /// The initial position.
        /// </value>
        public Frame InitialPosition
        {
            get
            {
                return this.initialPosition;
            }

            set
            {
                this.initialPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets where the physical object will be attached.
        /// </summary>
        /// <value>
        /// The frame reference.
        /// </value>
        public IFrameReference ParentFrame
        {
            get
            {
                return this.frameReference;
            }

            set
            {
                this.frameReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IDomainObject Parent
        {
            get
            {
                return this.parent;
            }

            set
            {
                this.parent = value;
            }
        }

        /// <summary>
        /// Gets the physical object, which was added with the execution of this command.
        /// </summary>
        /// <value>
        /// The physical object.
        /// </value>
        public IPhysicalObject PhysicalObject
        {
            get
            {
                return this.addedPhysicalObject;
            }
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        public override string CommandName
        {
            get
            {
                return "BelneVel.ImportPhysicalObjectCommand";
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// You must set the Parent property or have a cell in the project before calling this.
        /// </exception>
        protected override void DoExecute()
        {
            // Falls back to the working cell. The fallback is written back into Parent, so the
            // property shows that cell after execution.
            if (this.Parent == null)
            {
                this.Parent = AtomsServicesComponent.GetWorkingCell(this.ObjectStore);
                if (this.Parent == null)
                {
                    throw new InvalidOperationException("You must set the Parent property or have a cell in the project before calling this.");
                }
            }

            IPhysicalObject physObj = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IPhysicalObject)) as IPhysicalObject;

            // A null or empty name means the file name without extension is used, e.g.
            // "C:\parts\gripper.stl" becomes "gripper".
            if (string.IsNullOrEmpty(this.DisplayName))
            {
                physObj.DisplayName = Path.GetFileNameWithoutExtension(this.OriginalRepresentation.FullName);
            }
            else
            {
                physObj.DisplayName = this.DisplayName;
            }

            // The geometric state must exist first because the base and tool references below are
            // added to it.
            IGeometricState geometricState = this.AddDefaultGeometricState(physObj);

            this.AddDefaultBase(physObj, geometricState);
            this.AddDefaultTool(physObj, geometricState);

            // The source file is copied into the archive on every import, and the object stores
            // the prefixed archive path rather than the original path.
            physObj.VisualRepresentation = CopyVisualRepresentationToArchive(this.ObjectStore, this.OriginalRepresentation);

            // Cell parents are checked before folders. If Parent is neither, nothing is added and
            // PhysicalObject stays null.
            ICell parentAsCell = this.Parent as ICell;
            if (parentAsCell != null)
            {
                this.addedPhysicalObject = parentAsCell.PhysicalObjects.Add(physObj);
                return;
            }

            IFolder parentAsFolder = this.Parent as IFolder;
            if (parentAsFolder != null)
            {
                this.addedPhysicalObject = parentAsFolder.Add(physObj as IObject) as IPhysicalObject;
                return;
            }
        }

        /// <summary>
        /// Sets the visual representation. It also removed the old visual representation if it is located in the project archive.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="physicalObject">The physical object.</param>
        /// <param name="fileInfo">The file information of the new visual representation.</param>
        /// <returns>The full qualified path of the new visual representation.</returns>
        public static string SetVisualRepresentation(IObjectStore objectStore, IPhysicalObject physicalObject, FileInfo fileInfo)
        {
            // Representations without the prefix are left untouched. Only the file name after the
            // last separator is used to find the archive copy.
            if (physicalObject.VisualRepresentation.StartsWith(ImportedObjectsRepresentationPrefix))
            {
                string originalFileName = Path.GetFileName(physicalObject.VisualRepresentation);
                var archiveFile = ExternalFilesUtilities.GetKnownDirectory(objectStore as IArchiveFolder, ExternalFilesUtilities.KnownDirectories.ImportedObjects).GetFile(originalFileName);
                if (archiveFile.Exists)
                {
                    archiveFile.Remove();
                }
            }

            physicalObject.VisualRepresentation = CopyVisualRepresentationToArchive(objectStore, fileInfo);
            return physicalObject.VisualRepresentation;
        }

        /// <summary>
        /// Copies a file that is already in an archive into the imported-objects directory,
        /// bracketed by BeginUpdate and EndUpdate on the target archive.
        /// </summary>
        internal static string CopyVisualRepresentationToArchive(IObjectStore objectStore, IArchiveFile originalRepresentation)
        {
            var targetFolder = ExternalFilesUtilities.GetKnownDirectory(objectStore as IArchiveFolder, ExternalFilesUtilities.KnownDirectories.ImportedObjects);
            targetFolder.Archive.BeginUpdate();

            var targetFileName = GetNextFreeFileName(targetFolder, originalRepresentation.Name);

            IArchiveFile targetFile = targetFolder.CreateFile(targetFileName);

            ExternalFilesUtilities.CopyFiles(originalRepresentation, targetFile);
            targetFolder.Archive.EndUpdate();
            return ImportedObjectsRepresentationPrefix + targetFile.FullName;
        }

        /// <summary>
        /// Works like the overload above, with a file on disk as the source.
        /// </summary>
        internal static string CopyVisualRepresentationToArchive(IObjectStore objectStore, FileInfo originalRepresentation)
        {
            var targetFolder = ExternalFilesUtilities.GetKnownDirectory(objectStore as IArchiveFolder, ExternalFilesUtilities.KnownDirectories.ImportedObjects);
            targetFolder.Archive.BeginUpdate();

            var targetFileName = GetNextFreeFileName(targetFolder, originalRepresentation.Name); 

            IArchiveFile targetFile = targetFolder.CreateFile(targetFileName);

            ExternalFilesUtilities.CopyFiles(originalRepresentation, targetFile);
            targetFolder.Archive.EndUpdate();
            return ImportedObjectsRepresentationPrefix + targetFile.FullName;
        }

        /// <summary>
        /// Creates the single state every imported object starts with, placed at InitialPosition
        /// relative to ParentFrame.
        /// </summary>
        private IGeometricState AddDefaultGeometricState(IPhysicalObject ipo)
        {
            IGeometricState gsDomainObject = this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricState)) as IGeometricState;
            gsDomainObject.ParentFrame = this.ParentFrame;
            gsDomainObject.Offset = this.InitialPosition;

            return ipo.GeometricStates.Add(gsDomainObject);
        }

        /// <summary>
        /// Runs only when DefaultTool was set. The new TCP is owned by the object's ToolsTcp and
        /// referenced from the given state.
        /// </summary>
        private void AddDefaultTool(IPhysicalObject ipo, IGeometricState gs)
        {
            if (this.defaultTool != null)
            {
                IGeometricTcp tcp = (IGeometricTcp)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricTcp));
                tcp.Offset = this.DefaultTool.Value;
                tcp.DisplayName = "Tcp";

                var tcpRef = gs.TcpReferences.AddNew();
                tcpRef.Tcp = ipo.ToolsTcp.Add(tcp);
            }
        }
        
        /// <summary>
        /// Runs only when DefaultBase was set, and mirrors AddDefaultTool for a frame named "Base".
        /// </summary>
        private void AddDefaultBase(IPhysicalObject ipo, IGeometricState gs)
        {
            if (this.defaultBase != null)
            {
                IGeometricFrame baseFrame = (IGeometricFrame)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricFrame));
                baseFrame.Offset = this.DefaultBase.Value;
                baseFrame.DisplayName = "Base";

                var frameRef = gs.FrameReferences.AddNew();
                frameRef.GeometricFrame = ipo.GeometricFrames.Add(baseFrame);
            }
        }

        /// <summary>
        /// Keeps the original name unless a file of that name already exists in the folder. In that
        /// case a random stem with the same extension is used, e.g. a second "part.stl" gets a
        /// random eight-character stem plus ".stl".
        /// </summary>
        private static string GetNextFreeFileName(IArchiveFolder archiveFolder, string originalName)
        {
            var newFileName = originalName;

            if (archiveFolder.FileExists(newFileName))
            {
                newFileName = Path.ChangeExtension(Path.GetRandomFileName(), Path.GetExtension(newFileName));
            }

            return newFileName;
        }
    }
}
