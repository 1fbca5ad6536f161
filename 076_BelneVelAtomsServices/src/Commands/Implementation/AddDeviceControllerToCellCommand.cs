using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    /// This command adds a device controller to a cell
    /// </summary>
    public class AddDeviceControllerToCellCommand : CommandBase, IAddDeviceControllerToCellCommand
    {
        private string displayName;
        private ObjectDescriptor objectDescriptor;
        private IProjectMonitoring projectMonitoring;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDeviceControllerToCellCommand"/> class.
        /// </summary>
        /// <param name="objectStore">Reference to the basic structure of the Atoms</param>
        /// <remarks>
        /// SuppressMessage("Microsoft.Maintainability", "CA1501", Justification="Check is necessary")
        /// </remarks>
        public AddDeviceControllerToCellCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            // -1 means "append at the end". The controller-count check is on unless a caller turns
            // it off.
            Index = -1;
            CheckNumberOfControllers = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDeviceControllerToCellCommand"/> class.
        /// </summary>
        /// <param name="objectStore">Reference to the basic structure of the Atoms</param>
        /// <param name="projectMonitoring">The project monitoring which is notified about added controllers</param>
        public AddDeviceControllerToCellCommand(IObjectStore objectStore, IProjectMonitoring projectMonitoring) : this(objectStore)
        {
            this.projectMonitoring = projectMonitoring;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDeviceControllerToCellCommand"/> class.
        /// </summary>
        /// <param name="objectStore">Reference to the basic structure of the Atoms</param>
        /// <param name="deviceController">The device controller which should be inserted</param>
        /// <param name="cell">The parent cell of the device controller</param>
        /// <remarks>
        /// SuppressMessage("Microsoft.Maintainability", "CA1501", Justification="Check is necessary")
        /// </remarks>
        public AddDeviceControllerToCellCommand(
            IObjectStore objectStore,
            IDeviceController deviceController, 
            ICell cell)
            : base(objectStore)
        {
            Index = -1;
            CheckNumberOfControllers = true;
            ParentCell = cell;
            OriginalDeviceController = deviceController;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to check number of controllers before executing
        /// </summary>
        public bool CheckNumberOfControllers { get; set; }

        /// <summary>
        /// Gets the name of the command
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.AddDeviceControllerToCellCommand"; }
        }

        /// <summary>
        /// Gets the inserted device controller
        /// </summary>
        public IDeviceController DeviceController { get; private set; }

        /// <summary>
        /// Gets or sets the name of the device controller
        /// </summary>
        public string DisplayName
        {
            get
            {
                // An explicitly set name always wins. Without a cell, the name is the standard
                // text followed by Index, so with the default Index it ends in "-1". With a cell,
                // a name not used by any controller in that cell is derived from the standard
                // text.
                return this.displayName ??
                    (ParentCell == null ?
                        string.Format("{0} {1}", Resources.TxtDeviceControllerStandard, Index) :
                        new List<string>(ParentCell.DeviceControllers
                            .Select(f => f.DisplayName))
                            .GetUniqueName(Resources.TxtDeviceControllerStandard, false, true, false));
            }

            set { this.displayName = value; }
        }

        /// <summary>
        /// Gets or sets the index where the device controller should be inserted
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the inserted device controller is marked as out of date
        /// </summary>
        public bool IsOutofDate { get; set; }

        /// <summary>
        /// Gets or sets the original device controller which should be used
        /// </summary>
        /// <remarks>
        /// SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="Device", Justification="Necessary to specify object clearly as device controller.")
        /// </remarks>
        public IDeviceController OriginalDeviceController { get; set; }

        /// <summary>
        /// Gets or sets the parent cell of the device controller
        /// </summary>
        public ICell ParentCell { get; set; }

        /// <summary>
        /// Executes the all actions which should be done - insert the device controller
        /// in the passed parent cell
        /// </summary>
        /// <param name="deviceController">the device controller which should be inserted</param>
        /// <param name="desiredDisplayName">the display name</param>
        public void Execute(IDeviceController deviceController, string desiredDisplayName)
        {
            OriginalDeviceController = deviceController;
            DisplayName = desiredDisplayName;
            Execute();
        }

        /// <summary>
        /// Executes the all actions which should be done - insert the device controller
        /// in the passed parent cell
        /// </summary>
        /// <param name="deviceController">the device controller which should be inserted</param>
        /// <param name="desiredDisplayName">the display name</param>
        /// <param name="index">the option index where the controller should be inserted</param>
        public void Execute(IDeviceController deviceController, string desiredDisplayName, int index)
        {
            // Index keeps this value for later executions of the same command instance.
            Index = index;
            Execute(deviceController, desiredDisplayName);
        }

        /// <summary>
        /// Executes the all actions which should be done - insert the device controller
        /// in the passed parent cell
        /// </summary>
        /// <param name="deviceController">the device controller which should be inserted</param>
        public void Execute(IDeviceController deviceController)
        {
            OriginalDeviceController = deviceController;
            Execute();
        }

        /// <summary>
        /// Executes the all actions which should be done - insert the device controller
        /// in the passed parent cell
        /// </summary>
        /// <param name="deviceController">the device controller which should be inserted</param>
        /// <param name="isOutOfDate">whether the inserted controller is marked as out of date</param>
        public void Execute(IDeviceController deviceController, bool isOutOfDate)
        {
            OriginalDeviceController = deviceController;
            IsOutofDate = isOutOfDate;
            Execute();
        }

        /// <summary>
        /// Executes the all actions which should be done - insert the device controller
        /// in the passed parent cell
        /// </summary>
        /// <param name="deviceController">the device controller which should be inserted</param>
        /// <param name="desiredDisplayName">the display name</param>
        /// <param name="isOutOfDate">whether the inserted controller is marked as out of date</param>
        public void Execute(IDeviceController deviceController, string desiredDisplayName, bool isOutOfDate)
        {
            OriginalDeviceController = deviceController;
            IsOutofDate = isOutOfDate;
            DisplayName = desiredDisplayName;
            Execute();
        }

        /// <summary>
        /// Gets or sets the object which should be used.
        /// </summary>
        public ObjectDescriptor ObjectDescriptor
        {
            get
            {
                return objectDescriptor;
            }

            set
            {
                // The descriptor is resolved through the clipboard and must yield a device
                // controller; otherwise the value is rejected and the previous state stays
                // unchanged.
                if (!(ObjectStore.ClipboardManager.GetObject(value) is IDeviceController))
                {
                    throw new ArgumentOutOfRangeException("value", "You have to provide a valid IDeviceController description");
                }

                OriginalDeviceController = ObjectStore.ClipboardManager.GetObject(value) as IDeviceController;
                objectDescriptor = value;
            }
        }

        private IProjectMonitoring ProjectMonitoring
        {
            get
            {
                // Resolved lazily from the object store on first use and then cached; a monitoring
                // instance passed to the constructor takes precedence.
                return projectMonitoring ?? (projectMonitoring = ObjectStore.GetService<IProjectMonitoring>());
            }
        }
        
        /// <summary>
        /// Executes this command - add the device controller to the parent cell
        /// </summary>
        protected override void DoExecute()
        {
            // With a working project open and no cell given, the first cell of the project is
            // used. Without a project, ParentCell must be set beforehand or the next check throws.
            if (ObjectStore.Solution.WorkingProject != null && ParentCell == null)
            {
                ParentCell = ObjectStore.Solution.WorkingProject.GetFirstChild<ICell>();
            }

            if (ParentCell == null)
            {
                throw new InvalidOperationException("Please set the ParentCell property before attempting to execute the command.");
            }

            if (OriginalDeviceController == null)
            {
                throw new InvalidOperationException("Please set the OriginalDeviceController property before attempting to execute the command.");
            }
            
            if (CheckNumberOfControllers)
            {
                bool manyControllersPossible;
                // A missing or unparsable "SupportsMultipleControllers" setting counts as true, so
                // only an explicit "false" limits the cell to one controller.
                if (!bool.TryParse(ConfigurationManager.AppSettings["SupportsMultipleControllers"], out manyControllersPossible))
                {
                    manyControllersPossible = true;
                }

                // With multiple controllers disabled, any existing controller in the cell blocks
                // the add. The exception reports a limit of 1.
                if (!manyControllersPossible && ParentCell.DeviceControllers.Count > 0)
                {
                    throw new TooManyControllersException(TooManyControllersException.ExceptionReason.TooManyControllersInProject, 1);
                }
            }

            // Copies go to the working project's root when a project is open, otherwise to the
            // working catalog's root.
            var root = (ObjectStore.Solution.WorkingProject != null ? ObjectStore.Solution.WorkingProject.Root : ObjectStore.Solution.WorkingCatalog.Root) as IDomainRoot;
            var catalog = ObjectStore.Solution.Catalogs["clpcat"];

            var copyController = OriginalDeviceController;

            // The device controller will be copied, although it would be significantly higher effort to check whether the projects is needed or not.
            // In case the project needs this controller it has to be copied anyway and in case the project does not need this controller a copy is not a big deal.
            if (!catalog.Equals(copyController.Parent))
            {
                copyController = (IDeviceController)ObjectStore.DomainObjectManager.Copy(OriginalDeviceController, (IDomainRoot)catalog);
            }

            // The project copy is always taken from the catalog instance. The instance that is
            // finally inserted is the one returned by the collection, which is why the later steps
            // work on DeviceController.
            var newDeviceController = ObjectStore.DomainObjectManager.Copy(copyController, root) as IDeviceController;

            newDeviceController.IsOutOfDate = IsOutofDate;

            // Any negative Index, including the default -1, appends the controller at the end;
            // zero or above inserts it at that position.
            if (Index >= 0)
            {
                DeviceController = ParentCell.DeviceControllers.Insert(Index, newDeviceController);
            }
            else
            {
                DeviceController = ParentCell.DeviceControllers.Add(newDeviceController);
            }

            // The name is resolved here, after insertion. When no name was set, the unique-name
            // lookup therefore already sees the new controller in the cell.
            DeviceController.DisplayName = DisplayName;

            // Defaults are filled in only where the copied controller left the value empty or
            // zero; existing values are kept.
            if (string.IsNullOrEmpty(DeviceController.FirmwareType))
            {
                DeviceController.FirmwareType = "KSS";
            }

            if (DeviceController.SafetyDescription.SafetyId == 0)
            {
                DeviceController.SafetyDescription.SafetyId = 1;
            }

            if (string.IsNullOrEmpty(DeviceController.Identifier))
            {
                // A new GUID is given only when the copy carries no identifier, so an existing
                // identifier from the catalog entry is kept as is.
                DeviceController.Identifier = Guid.NewGuid().ToString();
            }

            // External files and tool repositories are carried over only when the original belongs
            // to a root. Both updates run only when a folder was actually copied.
            if (OriginalDeviceController.Root() != null)
            {
                var archiveFolder = ExternalFilesUtilities.CopyDirectoriesFromCatalog(OriginalDeviceController, DeviceController);

                if (archiveFolder != null)
                {
                    // Repositories are looked up by property name on the original and created on
                    // the inserted controller.
                    UpdateToolsRepositories();
                    UpdateExternalFileManifests(DeviceController, archiveFolder.FullName);
                }
            }

            this.RaiseEventDeviceControllerAdded();
        }

        private void RaiseEventDeviceControllerAdded()
        {
            // When no monitoring service was passed in or can be found, no event is raised.
            this.ProjectMonitoring?.RaiseDeviceControllerAdded(this, new DeviceControllerAddedEventArgs(ParentCell, DeviceController));
        }

        private void UpdateExternalFileManifests(IDeviceController controller, string rootDirName)
        {
            var files = controller.ExternalFiles;

            // A controller with no external files has nothing to re-root.
            if (files.Count == 0)
            {
                return;
            }

            // Takes everything before the first backslash of the first file's archive path as the
            // old root folder name; all files are assumed to share that root. If that path has no
            // backslash, IndexOf returns -1 and Substring throws.
            var rootDirNameOriginal = files[0].ArchiveFolderPath.Substring(0, files[0].ArchiveFolderPath.IndexOf("\\", StringComparison.Ordinal));

            foreach (var file in files)
            {
                // Replace swaps every occurrence of the old root name in the path, not only the
                // leading segment, so a deeper folder with the same name is renamed as well.
                file.ArchiveFolderPath = file.ArchiveFolderPath.Replace(rootDirNameOriginal, rootDirName);
            }
        }

        private void UpdateToolsRepositories()
        {
            // Every IProperty child of the original is a candidate; only names that have tool data
            // get a repository.
            foreach (var property in (OriginalDeviceController as IComposite).Children.OfType<IProperty>())
            {
                if (GetRepositoryForToolCommand.ContainsDataForTool(OriginalDeviceController, property.Name))
                {
                    new GetRepositoryForToolCommand(ObjectStore, DeviceController, property.Name).Execute();
                }
            }
        }
    }
}
