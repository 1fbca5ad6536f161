/*
 * Runs a four-step wizard (Start, SelectFile, SelectElements, Finished) that imports the chosen
 * devices, bus structures and ProConOS from a partial project file into the current project or the
 * catalog. NextPage and PreviousPage move wizardState and swap the WPF page, which is hosted in a
 * fresh ElementHost; they raise StateChanged so the surrounding wizard rereads CurrentPage and the
 * Can* flags. Leaving SelectFile opens the chosen file into a separate object store, shared by all
 * instances through a static id, reads its first controller and builds the selectable node tree.
 * Finish imports the checked nodes inside one transaction on the main store, then advances to the
 * summary page. Close resets the state, closes the working solution and disposes the page host.
 */
namespace BelneVel.PartialProjectHandler.ImportWizard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using JetBrains.Annotations;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.Interfaces.ImportExportWizard;
    using BelneVel.PartialProjectHandler.Contracts;
    using BelneVel.PartialProjectHandler.Shared;

    using Path = System.IO.Path;
    using ExternalFilesUtilities = BelneVel.AtomsServices.Commands.ExternalFilesUtilities;

    public class ImportPartialProjectFilter : NotifyPropertyChanged, IImportExportFilter
    {
        /// <summary>
        /// Current step. CanDoNext compares it with &lt;, so the declaration order of WizardState
        /// matters.
        /// </summary>
        internal WizardState wizardState;

        /// <summary>
        /// Static, so every instance reuses one partial-project object store. It stays empty until
        /// the first Initialize creates the store and records its id.
        /// </summary>
        private static Guid objectStoreGuid = Guid.Empty;

        private readonly IPartialProjectImporter partialProjectImporter;

        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Main object store from the service provider. Imports run in a transaction on it, and
        /// missing languages are added to it.
        /// </summary>
        private IObjectStore catalogStore;

        /// <summary>
        /// Host of the current page. Each SetNewPage replaces it, and going back to Start sets it
        /// to null.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost;

        private string fileName;

        /// <summary>
        /// First device controller of the opened partial project, passed as the source to every
        /// importer call.
        /// </summary>
        private IDeviceController partialProjectController;

        /// <summary>
        /// Store the chosen file is opened into, shared between instances through objectStoreGuid.
        /// </summary>
        private IObjectStore partialProjectObjectStore;

        private PartialProjectOpener partialProjectOpener;

        private IProjectNodeAdapterHelper projectNodeAdapterHelper;

        /// <summary>
        /// Target controller in the current project; it may be null when no controller is
        /// available.
        /// </summary>
        private IDeviceController selectedController;

        #region IImportExportFilter Members

        public event EventHandler StateChanged;

        #region Public Properties

        public bool CanDoFinish => wizardState == WizardState.SelectElements;

        public bool CanDoNext
        {
            get
            {
                // On the file page, Next needs a file name, a target controller for project
                // imports, and an existing parent directory; the file itself is not checked. In
                // any other state Next is allowed only before SelectElements, which means only
                // from Start.
                if (wizardState == WizardState.SelectFile)
                {
                    if (string.IsNullOrEmpty(FileName))
                    {
                        return false;
                    }

                    if (this.partialProjectImporter.ImportTarget == ImportTarget.Project
                        && this.selectedController == null)
                    {
                        return false;
                    }

                    // GetDirectoryName returns null for a root path, and that also blocks Next.
                    string directoryName = System.IO.Path.GetDirectoryName(FileName);

                    return directoryName != null && Directory.Exists(directoryName);
                }

                return wizardState < WizardState.SelectElements;
            }
        }

        /// <summary>
        /// Back is offered on the file page and the element page only.
        /// </summary>
        public bool CanDoPrevious => wizardState != WizardState.Start && wizardState != WizardState.Finished;

        public System.Windows.Forms.Control CurrentPage => elementHost;

        public string FormatName => "PartialProjectImportFilter";

        public bool IsFinished => wizardState == WizardState.Finished;

        public bool IsLastPage => wizardState == WizardState.SelectElements;

        public object[] Parameters { get; set; }

        public ImportExportPrecondition Precondition => this.partialProjectImporter.GetPrecondition();

        #endregion Public Properties

        #region Public Methods and Operators

        public void Cancel()
        {
            Close();
        }

        /// <summary>
        /// Resets to Start, closes the working solution if it is open, disposes the opener, then
        /// detaches and disposes the page host. A repeated call finds elementHost null and skips
        /// the host teardown.
        /// </summary>
        public void Close()
        {
            wizardState = WizardState.Start;
            if (partialProjectObjectStore.Solution.IsOpen)
            {
                partialProjectObjectStore.Solution.Close();
            }

            if (partialProjectOpener != null)
            {
                partialProjectOpener.Dispose();
            }

            if (elementHost == null)
            {
                return;
            }

            elementHost.Child = null;
            elementHost.Dispose();
            elementHost.Parent = null;
            elementHost = null;
        }

        /// <summary>
        /// The finally block always advances to the summary page, even when the import throws. In
        /// that case the exception still propagates after NextPage, and ResultMessage keeps its
        /// earlier value.
        /// </summary>
        public void Finish()
        {
            // OverwriteExistingProConOSOption returns true unconditionally, so this guard does not
            // stop the import.
            if (!OverwriteExistingProConOSOption())
            {
                return;
            }

            try
            {
                ImportProjectNodes();
                this.ResultMessage = Properties.Resources.ImportDevicesSuccessfulMessage;
                // ResultMessage is an auto-property with no notification of its own, so the change
                // is raised here.
                this.FirePropertyChanged(() => this.ResultMessage);
            }
            finally
            {
                NextPage();
            }
        }

        /// <summary>
        /// Advances one step and builds the page for the new step. From Finished no case matches,
        /// so the state stays and an empty host is installed.
        /// </summary>
        public void NextPage()
        {
            System.Windows.Controls.UserControl control = null;

            switch (wizardState)
            {
                case WizardState.Start:
                    control = new PartialImportSelectFilePage();
                    wizardState = WizardState.SelectFile;
                    // Clears nodes left over from an earlier pass through the wizard.
                    this.Nodes = null;
                    break;
                case WizardState.SelectFile:
                    control = new PartialImportSelectElementsPage();
                    // Opens the chosen file and fills Nodes. If this throws, wizardState is still
                    // SelectFile.
                    GetProjectNodes();

                    if (this.Nodes.Count == 0)
                    {
                        // An empty node list ends the wizard: everything is reset, then the
                        // exception carries the message.
                        Close();
                        throw new InvalidOperationException(Properties.Resources.ImportErrorNoDeviceFoundMessage);
                    }

                    wizardState = WizardState.SelectElements;
                    break;
                case WizardState.SelectElements:
                    control = new PartialImportSummaryPage();
                    wizardState = WizardState.Finished;
                    break;
            }

            SetNewPage(control);
        }

        public void PreviousPage()
        {
            System.Windows.Controls.UserControl control = null;

            switch (wizardState)
            {
                case WizardState.Start:
                    return;
                case WizardState.SelectFile:
                    wizardState = WizardState.Start;
                    // With the host nulled, CurrentPage returns null, as it does before the first
                    // NextPage.
                    this.elementHost = null;
                    FireStateChanged(EventArgs.Empty);
                    return;
                case WizardState.SelectElements:
                    wizardState = WizardState.SelectFile;
                    // Closes the opened partial project; the next NextPage reopens the file.
                    CloseWorkingProject();
                    control = new PartialImportSelectFilePage();
                    break;
                case WizardState.Finished:
                    // No page is built, so SetNewPage installs an empty host.
                    wizardState = WizardState.Start;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            SetNewPage(control);
        }

        public ObservableCollection<IDeviceController> Controllers { get; private set; }

        public string FileName
        {
            get
            {
                return this.fileName;
            }

            set
            {
                if (this.fileName == value)
                {
                    return;
                }

                this.fileName = value;
                // Raises only StateChanged, not PropertyChanged, so the wizard re-evaluates
                // CanDoNext.
                FireStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// A ProConOs node must exist as a node in the projectNodes list, representing that ProConOs should be imported.
        /// </summary>
        /// <value>
        /// Bool value for importing ProConOs or not.
        /// </value>
        public bool ImportProConOS
        {
            get
            {
                // Requires Nodes to be set. The result is true only if a top-level ProConOS node
                // exists and its Checked is true; a null Checked counts as false.
                var projectNodeAdapter = this.Nodes.FirstOrDefault(this.ProjectNodeAdapterHelper.IsProConOSNode);
                return projectNodeAdapter != null && projectNodeAdapter.Checked.GetValueOrDefault(false);
            }
        }

        public IList<ProjectNodeAdapter> Nodes { get; set; }

        public string ResultMessage { get; set; }

        public IDeviceController SelectedController
        {
            get
            {
                return this.selectedController;
            }

            set
            {
                // Equals handles null on either side, so setting null again raises nothing.
                if (Equals(this.selectedController, value))
                {
                    return;
                }

                this.selectedController = value;
                this.FirePropertyChanged(() => this.SelectedController);
                FireStateChanged(EventArgs.Empty);
            }
        }

        #endregion Public Methods and Operators



        #endregion IImportExportFilter Members

        internal IProjectNodeAdapterHelper ProjectNodeAdapterHelper
        {
            get
            {
                // Created lazily on first use unless another helper was assigned through the
                // setter.
                return this.projectNodeAdapterHelper ?? (this.projectNodeAdapterHelper = new ProjectNodeAdapterHelper());
            }

            set
            {
                this.projectNodeAdapterHelper = value;
            }
        }

        #region Constructors and Destructors

        /// <summary>
        /// Both services are required. selectedController may be null, in which case Initialize
        /// picks the first available controller.
        /// </summary>
        public ImportPartialProjectFilter(IServiceProvider serviceProvider, [NotNull] IPartialProjectImporter partialProjectImporter, IDeviceController selectedController)
        {
            if (partialProjectImporter == null)
            {
                throw new ArgumentNullException("partialProjectImporter");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.serviceProvider = serviceProvider;
            this.partialProjectImporter = partialProjectImporter;
            Initialize(selectedController);
        }

        #endregion Constructors and Destructors

        #region Methods

        /// <summary>
        /// Each call creates a new opener, reopens FileName into the shared store and takes the
        /// first device controller of the working project's first ICell child. That controller,
        /// possibly null, is what the importer builds the node tree from.
        /// </summary>
        public void GetProjectNodes()
        {
            this.partialProjectOpener = new PartialProjectOpener(this.serviceProvider);
            this.partialProjectObjectStore = this.partialProjectOpener.OpenWorkingProjectFile(this.partialProjectObjectStore, this.FileName);

            this.partialProjectController =
                (this.partialProjectObjectStore.Solution.WorkingProject.GetFirstChild<ICell>())
                .DeviceControllers.FirstOrDefault();

            this.Nodes =
                this.partialProjectImporter.GetProjectNodes(this.partialProjectController).ToList();
            this.FirePropertyChanged(() => this.Nodes);
        }

        public void ImportProjectNodes()
        {
            // Only an explicit false counts as unselected, so a node with a null Checked lets the
            // import proceed. An empty Nodes list also throws, because All is true when there are
            // no elements.
            if (this.Nodes.All(node => node.Checked != null && (bool)node.Checked == false))
            {
                throw new InvalidOperationException(Properties.Resources.ImportErrorNoDeviceSelected);
            }

            // All additions run inside one transaction on the main store. EndUpdate is reached
            // only if every step before it succeeds.
            using (var transaction = new OsTrans(catalogStore, "ImportPartialProject"))
            {
                AddLanguages();
                AddProConOS();

                // AddNodes always runs first. The empty bus structure call follows only when
                // AddNodes reports no bus structure imported and ProConOS is selected.
                if (!AddNodes() && ImportProConOS)
                {
                    // ImportBusStructure must be called once with an empty node, so that c-variables-Konfiguration/Secure_Diag.bte is imported if it exists in the project
                    this.partialProjectImporter.ImportBusStructure(
                        GetEmptyBusStructureNode(),
                        this.SelectedController,
                        this.partialProjectController,
                        null,
                        this.ImportProConOS);
                }

                transaction.EndUpdate();
            }
        }

        /// <summary>
        /// Applies to catalog imports only. Each culture of the partial project's string pool that
        /// the catalog solution lacks is added; for example, pool {de, en} with catalog {en} adds
        /// de.
        /// </summary>
        private void AddLanguages()
        {
            if (this.partialProjectImporter.ImportTarget == ImportTarget.Catalog)
            {
                IEnumerable<CultureInfo> diffCultures =
                    this.partialProjectObjectStore.GlobalStringPool.Cultures.Where(cultureInfo => this.catalogStore.Solution.Contains(cultureInfo) == false);
                foreach (CultureInfo cultureInfo in diffCultures)
                {
                    this.catalogStore.Solution.AddLanguage(cultureInfo);
                }
            }
        }

        /// <summary>
        /// Walks the top-level nodes and skips those that are explicitly unchecked; a null Checked
        /// is not skipped. A node can be both an active device and a bus structure node, and then
        /// both imports run. Each active device's result replaces the flag, a top-level bus node
        /// sets it to true, and the final value is returned.
        /// </summary>
        private bool AddNodes()
        {
            bool busStructureImported = false;

            foreach (ProjectNodeAdapter projectNode in this.Nodes)
            {
                if (projectNode.Checked == false)
                {
                    continue;
                }

                if (projectNode.Tag is IActiveDevice)
                {
                    busStructureImported = ImportActiveDevice(projectNode);
                }

                if (ProjectNodeAdapterHelper.IsBusStructureNode(projectNode))
                {
                    this.partialProjectImporter.ImportBusStructure(
                        projectNode,
                        this.SelectedController,
                        this.partialProjectController,
                        null,
                        this.ImportProConOS);
                    busStructureImported = true;
                }
            }

            return busStructureImported;
        }

        private void AddProConOS()
        {
            if (this.ImportProConOS)
            {
                this.partialProjectImporter.ImportProConOS(this.SelectedController, this.partialProjectController, this.partialProjectObjectStore);
            }
        }

        /// <summary>
        /// Used when stepping back from the element page to the file page.
        /// </summary>
        private void CloseWorkingProject()
        {
            if (this.partialProjectObjectStore != null)
            {
                this.partialProjectObjectStore.Solution.Close();
            }
        }

        /// <summary>
        /// Fires the state changed event.
        /// </summary>
        private void FireStateChanged(EventArgs e)
        {
            // Copied to a local so the check and the call see the same delegate even if handlers
            // change in between.
            var handler = this.StateChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private ProjectNodeAdapter GetEmptyBusStructureNode()
        {
            // A bus structure node with no source object behind it: a null adapter argument and an
            // empty DtmTreeNode tag.
            return new ProjectNodeAdapter(null) { Tag = new VisualConfigProjectsHandler.Contracts.DtmTreeNode() };
        }

        /// <summary>
        /// Imports the device under SelectedController. If its first bus structure child is
        /// selected, that child is imported and attached to the newly imported device. Directories
        /// are then copied from the source device to the imported one. Returns true only when the
        /// bus child was imported.
        /// </summary>
        private bool ImportActiveDevice(ProjectNodeAdapter projectNode)
        {
            var busStructureImported = false;
            IActiveDevice importDevice = this.partialProjectImporter.ImportActiveDevice(projectNode, this.SelectedController);

            ProjectNodeAdapter busNode =
                projectNode.Nodes.FirstOrDefault(this.ProjectNodeAdapterHelper.IsBusStructureNode);
            if (busNode != null && this.ProjectNodeAdapterHelper.IsSelected(busNode))
            {
                this.partialProjectImporter.ImportBusStructure(busNode, this.selectedController, this.partialProjectController, importDevice, this.ImportProConOS);
                busStructureImported = true;
            }

            ExternalFilesUtilities.CopyDirectoriesFromCatalog(projectNode.Tag as IActiveDevice, importDevice);

            return busStructureImported;
        }

        /// <summary>
        /// Sets the start state, obtains the shared partial-project store, fills Controllers
        /// according to the import target and picks the selected controller. An unknown
        /// ImportTarget throws NotSupportedException.
        /// </summary>
        private void Initialize(IDeviceController controller)
        {
            wizardState = WizardState.Start;

            var objectStoreManager = this.serviceProvider.GetService<IObjectStoreManager>();

            if (objectStoreGuid == Guid.Empty)
            {
                this.partialProjectObjectStore = objectStoreManager.Create();

                this.partialProjectObjectStore.Configuration.ProjectExtension =
                    this.serviceProvider.GetService<IObjectStore>().Configuration.ProjectExtension;

                objectStoreGuid = objectStoreManager.GetId(this.partialProjectObjectStore);
            }
            else
            {
                this.partialProjectObjectStore = objectStoreManager.GetObjectStore(objectStoreGuid);
            }

            switch (this.partialProjectImporter.ImportTarget)
            {
                case ImportTarget.Project:
                    // For project imports the targets are TheCell's device controllers, or an
                    // empty list when there is no cell.
                    this.Controllers =
                        this.serviceProvider.GetServiceSafe<IAtomsServices>().TheCell != null
                            ? new ObservableCollection<IDeviceController>(
                                this.serviceProvider.GetServiceSafe<IAtomsServices>().TheCell.DeviceControllers.ToList())
                            : new ObservableCollection<IDeviceController>();
                    break;
                case ImportTarget.Catalog:
                    // Catalog imports have no target controllers, so SelectedController stays null
                    // unless one was passed in.
                    this.Controllers = new ObservableCollection<IDeviceController>();
                    break;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,"unable to process the import target '{0}'", this.partialProjectImporter.ImportTarget));
            }

            // Assigned through the property, so StateChanged fires; catalogStore is still unset at
            // this point.
            this.SelectedController = controller ?? this.Controllers.FirstOrDefault();
            catalogStore = this.serviceProvider.GetServiceSafe<IObjectStore>();
        }

        private bool OverwriteExistingProConOSOption()
        {
            return true;
        }

        /// <summary>
        /// Binds the page to this filter and wraps it in a new auto-sized ElementHost, which is
        /// empty when page is null. It then raises StateChanged so the wizard fetches the new
        /// CurrentPage.
        /// </summary>
        private void SetNewPage(System.Windows.FrameworkElement page)
        {
            if (page != null)
            {
                page.DataContext = this;
            }

            this.elementHost = new System.Windows.Forms.Integration.ElementHost { AutoSize = true, Child = page };
            FireStateChanged(EventArgs.Empty);
        }

        #endregion Methods

        #region Enums

        /// <summary>
        /// Values rise from Start = 0 to Finished = 3, and CanDoNext relies on that order.
        /// </summary>
        internal enum WizardState
        {
            Start = 0,

            SelectFile,

            SelectElements,

            Finished
        }

        #endregion Enums
    }
}
