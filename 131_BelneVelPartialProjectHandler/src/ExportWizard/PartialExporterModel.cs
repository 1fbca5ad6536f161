/*
 * Drives an export wizard that copies one device controller of a cell, together with the parts the
 * user ticked in a node tree, into a temporary project store. From there it is written out as a
 * partial project file or as a catalog. The node tree comes from InitControllers and is read by
 * every later step, so it must be built before CanDoNext or DoExport. DoExport creates the
 * temporary store and calls ExportToTemporaryProject. That method adds a new controller, trims a
 * temporary copy of the controller's FDT project to the ticked bus nodes, and then carries over
 * edited signals, ProConOS options and data, the VC connection project and the ticked devices.
 * Setting the export location, name or target notifies the filter so the wizard can recheck
 * CanDoFinish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using Syritia.Archive;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.Properties;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.AFApplicationCore;
using IServiceProvider = System.IServiceProvider;
using BelneVel.AtomsServices.ExtensionMethods;
using System.Windows;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
  /// <summary>
  /// Wizard model for the partial export; property setters raise change notifications and, for
  /// inputs that affect validity, also call Filter.FireStateChanged.
  /// </summary>
  public class PartialExporterModel : NotifyPropertyChanged
  {
    private const string VisualConfigToolName = "VC";
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Values recorded at the start of DoExport and read by the constructor to prefill name, path
    /// and export target.
    /// </summary>
    private string lastExportName;
    private string lastExportPath;
    private bool? lastExportToProject;
    private string exportLocation;
    private string exportName;
    private ISyritiaFdtContainer fdtContainer;
    private IFdtMediator2 fdtMediator;
    private bool isExportToPartialProject;
    private IObjectStore objectStore;
    private IProjectNodeAdapterHelper projectNodeAdapterHelper;
    private IProjectNodesHandler projectNodesHandler;
    private string resultMessage;
    private IDeviceController selectedController;

    /// <summary>
    /// Selects the cell's first controller when there is one; with none, SelectedController stays
    /// null and DoExport returns false. An empty remembered path falls back to the solution's
    /// default directory, a missing name to "&lt;solution&gt;_part", and a missing target to
    /// partial project.
    /// </summary>
    public PartialExporterModel(IServiceProvider serviceProvider, IPartialImportExportFilter filter, ICell theCell)
    {
      this.Filter = filter;
      this.serviceProvider = serviceProvider;
      this.TheCell = theCell;
      IDeviceController deviceController = theCell.DeviceControllers.FirstOrDefault<IDeviceController>();
      if (deviceController != null)
        this.SelectedController = deviceController;
      if (!string.IsNullOrEmpty(this.lastExportPath))
      {
        this.ExportLocation = this.lastExportPath;
      }
      else
      {
        this.ExportLocation = this.lastExportPath = this.CreateDefaultExportPath();
      }
      this.ExportName = this.lastExportName ?? (this.lastExportName = this.CreateDefaultExportName());
      if (!this.lastExportToProject.HasValue)
        this.lastExportToProject = new bool?(true);
      this.isExportToPartialProject = this.lastExportToProject.Value;
    }

    /// <summary>
    /// True only when the node whose Tag is the controller has a ProConOS child that is explicitly
    /// checked; an indeterminate (null) check state counts as not checked.
    /// </summary>
    public bool ExportProConOS
    {
      get
      {
        ProjectNodeAdapter projectNodeAdapter = this.Nodes.FirstOrDefault<ProjectNodeAdapter>(n => n.Tag is IDeviceController);
        if (projectNodeAdapter == null)
          return false;
        return projectNodeAdapter.Nodes.Any<ProjectNodeAdapter>(n =>
        {
          if (this.ProjectNodeAdapterHelper.IsProConOSNode(n))
            return n.Checked.GetValueOrDefault(false);
          return false;
        });
      }
    }

    public string ExportLocation
    {
      get
      {
        return this.exportLocation;
      }
      set
      {
        if (this.exportLocation == value)
          return;
        this.exportLocation = value;
        this.FirePropertyChanged<string>(() => this.ExportLocation);
        // Lets the wizard recheck CanDoFinish, which depends on this value.
        this.Filter.FireStateChanged();
      }
    }

    public string ExportName
    {
      get
      {
        return this.exportName;
      }
      set
      {
        if (this.exportName == value)
          return;
        this.exportName = value;
        this.FirePropertyChanged<string>(() => this.ExportName);
        this.Filter.FireStateChanged();
      }
    }

    public IPartialImportExportFilter Filter { get; private set; }

    /// <summary>
    /// Both target properties share isExportToPartialProject, so this one is its inverse and each
    /// setter raises notifications for both.
    /// </summary>
    public bool IsExportToCatalog
    {
      get
      {
        return !this.isExportToPartialProject;
      }
      set
      {
        // Returns when the requested value already matches the current state, so no notifications
        // fire.
        if (!this.isExportToPartialProject == value)
          return;
        this.isExportToPartialProject = !value;
        this.FirePropertyChanged<bool>(() => this.IsExportToCatalog);
        this.FirePropertyChanged<bool>(() => this.IsExportToPartialProject);
        this.Filter.FireStateChanged();
      }
    }

    public bool IsExportToPartialProject
    {
      get
      {
        return this.isExportToPartialProject;
      }
      set
      {
        if (this.isExportToPartialProject == value)
          return;
        this.isExportToPartialProject = value;
        this.FirePropertyChanged<bool>(() => this.IsExportToPartialProject);
        this.FirePropertyChanged<bool>(() => this.IsExportToCatalog);
        this.Filter.FireStateChanged();
      }
    }

    /// <summary>
    /// Tree built by InitControllers; element 0 is treated as the controller root whose children
    /// are bus structure, ProConOS and device nodes.
    /// </summary>
    public IList<ProjectNodeAdapter> Nodes { get; internal set; }

    public string ResultMessage
    {
      get
      {
        return this.resultMessage;
      }
      set
      {
        if (this.resultMessage == value)
          return;
        this.resultMessage = value;
        this.FirePropertyChanged<string>(() => this.ResultMessage);
      }
    }

    public IDeviceController SelectedController
    {
      get
      {
        return this.selectedController;
      }
      set
      {
        if (object.Equals(this.selectedController, value))
          return;
        this.selectedController = value;
        this.FirePropertyChanged<IDeviceController>(() => this.SelectedController);
      }
    }

    /// <summary>
    /// The service getters resolve once from the service provider and cache the result in their
    /// backing fields.
    /// </summary>
    internal ISyritiaFdtContainer FdtContainer
    {
      get
      {
        return this.fdtContainer ?? (this.fdtContainer = this.serviceProvider.GetServiceSafe<ISyritiaFdtContainer>());
      }
    }

    internal IFdtMediator2 FdtMediator
    {
      get
      {
        return this.fdtMediator ?? (this.fdtMediator = this.serviceProvider.GetServiceSafe<IFdtMediator2>());
      }
    }

    internal IObjectStore ObjectStore
    {
      get
      {
        return this.objectStore ?? (this.objectStore = this.serviceProvider.GetServiceSafe<IObjectStore>());
      }
    }

    /// <summary>
    /// Settable so a different helper or handler can replace the default instance created on first
    /// read.
    /// </summary>
    internal IProjectNodeAdapterHelper ProjectNodeAdapterHelper
    {
      get
      {
        return this.projectNodeAdapterHelper ?? (this.projectNodeAdapterHelper = new ProjectNodeAdapterHelper());
      }
      set
      {
        this.projectNodeAdapterHelper = value;
      }
    }

    internal IProjectNodesHandler ProjectNodesHandler
    {
      get
      {
        return this.projectNodesHandler ?? (this.projectNodesHandler = new ProjectNodesHandler());
      }
      set
      {
        this.projectNodesHandler = value;
      }
    }

    public ICell TheCell { get; set; }

    /// <summary>
    /// Needs an existing directory and a non-empty name; whether the file already exists is handled
    /// later in DoExport.
    /// </summary>
    public bool CanDoFinish()
    {
      if (Directory.Exists(ExportLocation) && !String.IsNullOrEmpty(ExportName))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Allows the next page only when the root node has a checked state; with no tree or an empty
    /// tree it returns false.
    /// </summary>
    public bool CanDoNext()
    {
      if (this.Nodes == null)
        return false;
      ProjectNodeAdapter projectNodeAdapter = this.Nodes.FirstOrDefault<ProjectNodeAdapter>();
      if (projectNodeAdapter == null)
        return false;
      return projectNodeAdapter.HasCheckedState;
    }

    /// <summary>
    /// Builds the node tree for the selected controller only; a null SelectedController is still
    /// passed in the list.
    /// </summary>
    public void InitControllers()
    {
      this.Nodes = this.ProjectNodesHandler.GetExportProjectNodes(new List<IDeviceController>()
            {
                SelectedController
            }, this.FdtMediator, this.FdtContainer).ToList<ProjectNodeAdapter>();
    }

    /// <summary>
    /// Records the current settings before any check, so a cancelled or failed export still
    /// prefills the next run.
    /// </summary>
    internal bool DoExport()
    {
      this.lastExportPath = this.ExportLocation;
      this.lastExportName = this.ExportName;
      this.lastExportToProject = new bool?(this.isExportToPartialProject);
      if (this.SelectedController == null)
        return false;
      // A catalog export needs at least one explicitly checked device node, otherwise it throws
      // with a resource message.
      if (this.IsExportToCatalog && !this.GetDeviceNodes().Any<ProjectNodeAdapter>())
        throw new InvalidOperationException(Resources.ExportToCatalogErrorNoDeviceFoundMessage);
      // The trailing dot makes ChangeExtension replace only that dot, so a name such as "a.b"
      // becomes "a.b.wvps" and does not lose ".b". For example "C:\Out" plus "Cell_part" gives
      // "C:\Out\Cell_part.wvps" for a partial project, or the store's catalog extension otherwise.
      string exportFilePath = Path.ChangeExtension(Path.Combine(this.ExportLocation, this.ExportName + "."), this.IsExportToPartialProject ? ".wvps" : this.ObjectStore.Configuration.CatalogExtension);
      // Answering No to the overwrite question aborts without writing anything and returns false.
      if (File.Exists(exportFilePath) && MessageBox.Show(Resources.PartialExportFileExistsQuestion, TheApplication.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
        return false;
      // The temporary solution is named after the export name with the project extension, under
      // the system temp path; a leftover file there is removed first.
      string tempExportLocation = Path.Combine(Path.GetTempPath(), string.Format("{0}{1}", this.ExportName, this.ObjectStore.Configuration.ProjectExtension));
      FileExtended.DeleteIfExisting(tempExportLocation);
      using (IObjectStore partialProjectStore = this.serviceProvider.GetServiceSafe<IObjectStoreManager>().Create())
      {
        try
        {
          // All domain changes to the temporary store are grouped in one transaction, which is
          // ended before the solution is saved.
          using (OsTrans osTrans = new OsTrans(partialProjectStore, "CreateExportPartialProject"))
          {
            // Turned off so the temporary solution is created without a project catalog.
            partialProjectStore.Configuration.UseProjectCatalog = false;
            partialProjectStore.Solution.New(tempExportLocation);
            IDeviceController addedController = this.ExportToTemporaryProject(partialProjectStore);
            osTrans.EndUpdate();
            partialProjectStore.Solution.Save();
            FileExtended.DeleteIfExisting(exportFilePath);
            // The catalog is built while the temporary solution is still open, because it reads
            // the controller that lives in that store.
            if (this.IsExportToCatalog)
              PartialExporterModel.ExportToCatalog(exportFilePath, addedController, this.serviceProvider);
          }
        }
        finally
        {
          // Closed even when the export throws, so the temporary store releases its solution file
          // before the using block disposes it.
          partialProjectStore.Solution.Close();
        }
        // Done after Close so the saved temporary solution file can be moved to the export path.
        if (this.IsExportToPartialProject)
          PartialExporterModel.ExportToPartialProject(exportFilePath, tempExportLocation);
      }
      this.ResultMessage = string.Format(Resources.PartialExportSuccessfulMessage, Environment.NewLine, exportFilePath);
      return true;
    }

    /// <summary>
    /// Mirrors the checked part of the bus structure tree into properties nodes, depth first.
    /// </summary>
    private static void AddPropertiesNode(IPropertiesNode propertiesNode, ProjectNodeAdapter projectNode)
    {
      foreach (ProjectNodeAdapter projectNodeAdapter in (Collection<ProjectNodeAdapter>) projectNode.Nodes)
      {
        if (projectNodeAdapter.HasCheckedState)
        {
          bool? nullable = projectNodeAdapter.Checked;
          // Traced by case: Checked true gives 0, so the node is kept; false enters the block and
          // is skipped by continue; null enters the block but has no value, so it is kept. Only
          // explicitly unchecked nodes are left out.
          if ((nullable.GetValueOrDefault() == true ? (!nullable.HasValue ? 1 : 0) : 1) != 0)
          {
            nullable = projectNodeAdapter.Checked;
            if (nullable.HasValue)
              continue;
          }
          // Each kept node is stored under its DTM system tag, with that tag repeated as a
          // "SystemTag" property and its node name as the default name.
          IPropertiesNode node = propertiesNode.CreateNode(projectNodeAdapter.DtmSystemTag);
          node.CreateProperty("SystemTag", (object) projectNodeAdapter.DtmSystemTag);
          node.SetDefaultName(projectNodeAdapter.NodeName);
          // An Icon is serialized through a memory stream and stored as a Base64 string in the
          // "Icon" property.
          if (projectNodeAdapter.Icon is Icon icon)
          {
            using (MemoryStream memoryStream = new MemoryStream())
            {
              icon.Save(memoryStream);
              node.CreateProperty("Icon", (object) Convert.ToBase64String(memoryStream.ToArray()));
            }
          }
          PartialExporterModel.AddPropertiesNode(node, projectNodeAdapter);
        }
      }
    }

    /// <summary>
    /// Walks the object tree and gives every composite named object a PropertiesRoot child when it
    /// lacks one; non-composite objects end the walk for their branch.
    /// </summary>
    private static void EnsurePropertiesRootNode(IObjectStore store, INamedDomainObject namedDomainObject)
    {
      if (!(namedDomainObject is IComposite parent))
        return;
      if (namedDomainObject.PropertiesRoot == null)
      {
        IPropertiesNode domainObject = store.CreateDomainObject<IPropertiesNode>("PropertiesRoot");
        parent.Add((IObject) domainObject);
      }
      foreach (INamedDomainObject namedDomainObject1 in parent.GetChildren<INamedDomainObject>())
        PartialExporterModel.EnsurePropertiesRootNode(store, namedDomainObject1);
    }

    /// <summary>
    /// Opens a separate store for the catalog file and imports each active device of the given
    /// controller, then its bus structure. Select is lazy, so each device is imported just before
    /// ImportBusStructure receives the imported copy.
    /// </summary>
    private static void ExportToCatalog(string exportPath, IDeviceController addedController, IServiceProvider serviceProvider)
    {
      using (IObjectStore store = serviceProvider.GetServiceSafe<IObjectStoreManager>().Create())
      {
        using (OsTrans osTrans = new OsTrans(store, "CreateExportCatalog"))
        {
          store.Solution.NewCatalog(exportPath);
          PartialProjectIntoCatalogImporter catalogImporter = new PartialProjectIntoCatalogImporter(store, null, null);
          foreach (IActiveDevice activeDevice in addedController.ActiveDevices.Select<IActiveDevice, IActiveDevice>(new Func<IActiveDevice, IActiveDevice>(catalogImporter.ImportActiveDevice)))
            catalogImporter.ImportBusStructure(addedController, activeDevice);
          osTrans.EndUpdate();
          store.Solution.Save();
          store.Solution.Close();
        }
      }
    }

    /// <summary>
    /// Replaces any existing export file with the saved temporary solution by moving it; if the
    /// temporary file does not exist, nothing is moved.
    /// </summary>
    private static void ExportToPartialProject(string exportPath, string tempExportLocation)
    {
      FileExtended.DeleteIfExisting(exportPath);
      if (!File.Exists(tempExportLocation))
        return;
      File.Move(tempExportLocation, exportPath);
    }

    /// <summary>
    /// Searches the direct children first, then each child's subtree in order, and returns the
    /// first match or null. The list copy keeps the sequence from being enumerated more than once.
    /// </summary>
    private static IProjectNode FindChild(IEnumerable<IProjectNode> children, string dtmSystemTag)
    {
      children = children.ToList<IProjectNode>();
      return children.FirstOrDefault<IProjectNode>(child => child.SystemTag == dtmSystemTag) ?? children.Select<IProjectNode, IProjectNode>(child => PartialExporterModel.FindChild(child.Children, dtmSystemTag)).FirstOrDefault<IProjectNode>(subChild => subChild != null);
    }

    /// <summary>
    /// Runs the command that looks up the archive folder for a tool on a controller and returns the
    /// folder the command produced.
    /// </summary>
    private static IArchiveFolder GetRepository(IDeviceController controller, IObjectStore store, string toolName)
    {
      GetRepositoryForToolCommand repositoryForToolCommand = new GetRepositoryForToolCommand(store)
      {
        DeviceController = controller,
        ToolName = toolName
      };
      repositoryForToolCommand.Execute();
      return repositoryForToolCommand.Repository;
    }

    private string CreateDefaultExportName()
    {
      return string.Format("{0}_part", this.ObjectStore.Solution.Name);
    }

    private string CreateDefaultExportPath()
    {
      return this.ObjectStore.Configuration.DefaultSolutionDirectory;
    }

    /// <summary>
    /// The new controller gets the source's name, controller type and resource list descriptions,
    /// but no list items; ProcessVcProject adds only the items that KRC IO signals use.
    /// </summary>
    private IDeviceController CreateNewController(IObjectStore catalogStore, IDeviceController srcController)
    {
      IDeviceController domainObject = catalogStore.CreateDomainObject<IDeviceController>(srcController.SimpleName());
      domainObject.ControllerType = srcController.ControllerType;
      foreach (IResourceListDescription resourceListDescription1 in (Collection<IResourceListDescription>) srcController.Resources)
      {
        IResourceListDescription resourceListDescription2 = domainObject.Resources.Add(catalogStore.CreateDomainObject<IResourceListDescription>(resourceListDescription1.SimpleName()));
        resourceListDescription2.MaxCount = resourceListDescription1.MaxCount;
        resourceListDescription2.LastIndexOfPredefined = resourceListDescription1.LastIndexOfPredefined;
        resourceListDescription2.DisplayNamePattern = resourceListDescription1.DisplayNamePattern;
        resourceListDescription2.TargetNamePattern = resourceListDescription1.TargetNamePattern;
        resourceListDescription2.DisplayName = resourceListDescription1.DisplayName;
      }
      ProjectNodeAdapter busStructureNode = this.GetBusStructureNode();
      // A checked or indeterminate bus structure node is recorded under a properties node named
      // after the FDT tool; an explicitly unchecked one adds nothing.
      if (busStructureNode != null && (!busStructureNode.Checked.HasValue || busStructureNode.Checked.Value))
      {
        IPropertiesNode node1 = domainObject.PropertiesRoot.CreateNode(ProjectsHandler.FdtToolName);
        PartialExporterModel.AddPropertiesNode(node1, busStructureNode);
      }
      return domainObject;
    }

    /// <summary>
    /// Runs before DeleteNotSelectedBusStructureNodes, so the selected FDT nodes still sit in the
    /// full tree when their preferred previous ports are created.
    /// </summary>
    private void CreatePreferredPreviousPorts(ProjectNodeAdapter projectNode, IProjectNode fdtNode)
    {
      if (fdtNode == null)
        return;
      // Each selected system tag is looked up anywhere below the FDT node; tags with no FDT node
      // are skipped.
      foreach (string systemTag in new ProjectNodeAdapterHelper().GetSystemTagsOfSelectedNodes(projectNode))
      {
        IProjectNode child = PartialExporterModel.FindChild(fdtNode.Children, systemTag);
        if (child != null)
          EtherCatDeviceDescription.CreatePreferredPreviousPort((IDtmProxy) child, fdtNode);
      }
    }

    /// <summary>
    /// Walks the selection tree alongside the FDT project. Checked and indeterminate nodes are
    /// descended into, and an explicitly unchecked node's FDT node is removed with its subtree, so
    /// its children are not visited.
    /// </summary>
    private void DeleteNotSelectedBusStructureNodes(IEnumerable<ProjectNodeAdapter> nodes, IProjectNode fdtNode)
    {
      if (fdtNode == null)
        return;
      foreach (ProjectNodeAdapter node in nodes)
      {
        IProjectNode child = PartialExporterModel.FindChild(fdtNode.Children, node.DtmSystemTag);
        if (child != null)
        {
          bool? nullable = node.Checked;
          if (!nullable.HasValue)
            this.DeleteNotSelectedBusStructureNodes(node.Nodes, child);
          else if (nullable.Value)
            this.DeleteNotSelectedBusStructureNodes(node.Nodes, child);
          else
            this.FdtContainer.Project.Remove(child, true, false);
        }
      }
    }

    private void DeleteUnusedEditedSignals(ISignalsGroup signalGroup)
    {
      if (signalGroup.SignalGroups.Count != 0)
      {
        for (int index = signalGroup.SignalGroups.Count - 1; index >= 0; --index)
          this.DeleteUnusedEditedSignals(signalGroup.SignalGroups[index]);
      }
      if (signalGroup.SignalGroups.Count != 0 || signalGroup.Name.EndsWith("@FDT"))
        return;
      string systemTag = signalGroup.GetPropertyValue<string>("SystemTag");
      if (this.FdtContainer.GetDtmProxyBySystemTag(systemTag) != null)
        return;
      signalGroup.Remove();
    }

    /// <summary>
    /// Order matters here. The FDT project must be trimmed before edited signals and VC connections
    /// are filtered, because both check which DTM proxies remain. Devices are copied whether or not
    /// the controller has an FDT project.
    /// </summary>
    private IDeviceController ExportToTemporaryProject(IObjectStore partialProjectStore)
    {
      FileInfo fileInfo = null;
      bool projectOpened = false;
      try
      {
        new InitializeSolutionCommand(partialProjectStore, true, true).Execute();
        ICell domainObject = partialProjectStore.Solution.WorkingProject.GetFirstChild<ICell>();
        IDeviceController controller = domainObject.DeviceControllers.Add(this.CreateNewController(partialProjectStore, this.SelectedController));
        fileInfo = this.ExtractFdtProject(this.SelectedController);
        if (fileInfo != null)
        {
          // projectOpened is true only when this method opened the project, so the finally block
          // closes only what it opened.
          if (!this.fdtMediator.IsProjectOpen)
            projectOpened = this.FdtMediator.OpenProject(fileInfo.FullName);
          this.ProcessFdtProject(PartialExporterModel.GetRepository(controller, partialProjectStore, ProjectsHandler.FdtToolName));
          this.ProcessEditedSignals(controller, this.SelectedController);
          this.ProcessProConOS(controller, partialProjectStore, this.SelectedController, this.ObjectStore);
          this.ProcessVcProject(controller, partialProjectStore, this.SelectedController);
        }
        // Runs outside the FDT branch, so ticked devices are exported even without an FDT project.
        this.ProcessDevices(domainObject, controller, partialProjectStore);
        PartialExporterModel.EnsurePropertiesRootNode(partialProjectStore, domainObject);
        return controller;
      }
      finally
      {
        if (projectOpened)
          this.FdtMediator.CloseProject();
        // The extracted temporary copy of the FDT project is deleted even when processing throws.
        if (fileInfo != null)
          FileExtended.DeleteIfExisting(fileInfo.FullName);
      }
    }

    /// <summary>
    /// Copies the controller's stored FDT project file into a new temp file and returns it, or null
    /// when the archive has no such file.
    /// </summary>
    private FileInfo ExtractFdtProject(IDeviceController controller)
    {
      FileInfo fileInfo = new FileInfo(Path.GetTempFileName());
      IArchiveFile file = PartialExporterModel.GetRepository(controller, this.ObjectStore, ProjectsHandler.FdtToolName).GetFile(ProjectsHandler.FdtToolProjectName);
      if (!file.Exists)
        return null;
      file.Copy(fileInfo, false, true);
      return fileInfo;
    }

    /// <summary>
    /// Assumes InitControllers has built a non-empty tree; returns null when the root has no bus
    /// structure child.
    /// </summary>
    private ProjectNodeAdapter GetBusStructureNode()
    {
      return this.Nodes[0].Nodes.FirstOrDefault<ProjectNodeAdapter>(new Func<ProjectNodeAdapter, bool>(this.ProjectNodeAdapterHelper.IsBusStructureNode));
    }

    /// <summary>
    /// Keeps only root children that are explicitly checked and tagged with an active device.
    /// Traced: null gives false; true gives !(false &amp; true), so the Tag test decides; false
    /// gives !(true &amp; true), which is false.
    /// </summary>
    private IEnumerable<ProjectNodeAdapter> GetDeviceNodes()
    {
      if(!this.Nodes.Any<ProjectNodeAdapter>())
        return new List<ProjectNodeAdapter>();
      return this.Nodes[0].Nodes.Where<ProjectNodeAdapter>(node =>
      {
        bool? nullable = node.Checked;
        if (nullable.HasValue && !((nullable = node.Checked).GetValueOrDefault() == false & nullable.HasValue))
          return node.Tag is IActiveDevice;
        return false;
      });
    }

    /// <summary>
    /// Non-FDT signals always count as unknown; FDT signals are known when their device name still
    /// resolves to a DTM proxy.
    /// </summary>
    private bool IsFdtSignalKnown(ISignal signal)
    {
      if (signal.IsFdtSignal)
        return this.FdtContainer.GetDtmProxyBySystemTag(signal.FdtDeviceName) != null;
      return false;
    }

    /// <summary>
    /// Each checked device is copied into the temporary store, added to the cell's physical
    /// objects, and the instance returned by that Add is registered with the controller.
    /// </summary>
    private void ProcessDevices(ICell addedCell, IDeviceController addedController, IObjectStore store)
    {
      addedController.ActiveDevices.Clear();
      foreach (ProjectNodeAdapter deviceNode in this.GetDeviceNodes())
      {
        IActiveDevice srcDevice = (IActiveDevice) deviceNode.Tag;
        IActiveDevice data = PhysicalObjectManager.CopyPhysicalObject<IActiveDevice>(store, srcDevice);
        IPhysicalObject activeDeviceInstance = addedCell.PhysicalObjects.Add(data);
        addedController.ActiveDevices.Add(activeDeviceInstance);
        // Directories linked to the source device are copied onto the new instance when the tag is
        // a domain object.
        if (deviceNode.Tag is IDomainObject tag)
          ExternalFilesUtilities.CopyDirectoriesFromCatalog(tag, activeDeviceInstance);
      }
    }

    private void ProcessEditedSignals(IDeviceController targetController, IDeviceController sourceController)
    {
      if (!sourceController.SignalGroups.Contains("@FDT") || sourceController.SignalGroups["@FDT"].SignalGroups.Count == 0)
        return;
      targetController.SignalGroups.Add(sourceController.SignalGroups["@FDT"]);
      this.DeleteUnusedEditedSignals(targetController.SignalGroups["@FDT"]);
    }

    /// <summary>
    /// Runs only when a ProConOS node is checked. The option descriptions of the checked ProConOS
    /// nodes go to the new controller, followed by the named signal groups and properties nodes,
    /// then the MP tool repository.
    /// </summary>
    private void ProcessProConOS(IDeviceController targetController, IObjectStore targetObjectStore, IDeviceController sourceController, IObjectStore sourceObjectStore)
    {
      if (!this.ExportProConOS)
        return;
      IDomainObjectList<IOptionDescription> options = targetController.Options;
      this.Nodes.First<ProjectNodeAdapter>(n => n.Tag is IDeviceController).Nodes.Where<ProjectNodeAdapter>(node =>
      {
        if (this.ProjectNodeAdapterHelper.IsProConOSNode(node))
          return node.Checked.GetValueOrDefault(false);
        return false;
      }).Select<ProjectNodeAdapter, IOptionDescription>(node => node.Tag as IOptionDescription).Where<IOptionDescription>(option => option != null).ForEach<IOptionDescription>(option => options.Add(option));
      this.CopyProConOSData(targetController, sourceController);
      this.CopyProConOSProject(targetController, targetObjectStore, sourceController, sourceObjectStore);
    }

    /// <summary>
    /// Each named signal group and properties node is carried over only if the source contains it;
    /// absent ones are skipped.
    /// </summary>
    private void CopyProConOSData(IDeviceController targetController, IDeviceController sourceController)
    {
      IDomainObjectList<ISignalsGroup> signalGroups1 = sourceController.SignalGroups;
      IDomainObjectList<ISignalsGroup> signalGroups2 = targetController.SignalGroups;
      if (signalGroups1.Contains("KrcVariablesAdapter"))
        signalGroups2.Add(signalGroups1["KrcVariablesAdapter"]);
      if (signalGroups1.Contains("@MP"))
        signalGroups2.Add(signalGroups1["@MP"]);
      if (signalGroups1.Contains("@MPSegments"))
        signalGroups2.Add(signalGroups1["@MPSegments"]);
      IDomainObjectList<IPropertiesNode> nodes1 = sourceController.PropertiesRoot.Nodes;
      IDomainObjectList<IPropertiesNode> nodes2 = targetController.PropertiesRoot.Nodes;
      if (nodes1.Contains("ProConOs"))
        nodes2.Add(nodes1["ProConOs"]);
      if (!nodes1.Contains("ProConOsNco"))
        return;
      nodes2.Add(nodes1["ProConOsNco"]);
    }

    /// <summary>
    /// The MP repository is copied only when the source controller holds data for that tool.
    /// </summary>
    private void CopyProConOSProject(IDeviceController targetController, IObjectStore targetObjectStore, IDeviceController sourceController, IObjectStore sourceObjectStore)
    {
      if (!GetRepositoryForToolCommand.ContainsDataForTool(sourceController, ProjectsHandler.MpToolName))
        return;
      PartialExporterModel.GetRepository(sourceController, sourceObjectStore, ProjectsHandler.MpToolName).Copy(PartialExporterModel.GetRepository(targetController, targetObjectStore, ProjectsHandler.MpToolName), true);
    }

    /// <summary>
    /// Saves the trimmed FDT project into the destination repository's FDT project file; with no
    /// bus structure node, nothing is changed or saved.
    /// </summary>
    private void ProcessFdtProject(IArchiveFolder destRepository)
    {
      ProjectNodeAdapter busStructureNode = this.GetBusStructureNode();
      if (busStructureNode == null)
        return;
      this.CreatePreferredPreviousPorts(busStructureNode, this.FdtContainer.Project);
      this.DeleteNotSelectedBusStructureNodes(busStructureNode.Nodes, this.FdtContainer.Project);
      using (Stream stream = destRepository.GetFile(ProjectsHandler.FdtToolProjectName).OpenWrite())
        FdtMediator.SaveProject(stream);
    }

    /// <summary>
    /// The VC repository is copied and then filtered. Connections from FDT signals are kept only
    /// while the FDT signal's device is still in the project. Connections from MP signals are kept
    /// only when ProConOS is exported. Groups left without connections are then removed.
    /// </summary>
    private void ProcessVcProject(IDeviceController destController, IObjectStore catalogStore, IDeviceController srcController)
    {
      IArchiveFolder repository1 = PartialExporterModel.GetRepository(destController, catalogStore, "VC");
      PartialExporterModel.GetRepository(srcController, this.ObjectStore, "VC").Copy(repository1, true);
      ProjectsHandler projectsHandler = new ProjectsHandler(repository1);
      projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "KrcIoAdapter", new Func<ISignal, bool>(this.IsFdtSignalKnown), true, false);
      projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", new Func<ISignal, bool>(this.IsFdtSignalKnown), true, false);
      projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", new Func<ISignal, bool>(this.IsFdtSignalKnown), true, true);
      projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", x => this.ExportProConOS, true, false);
      projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "KrcIoAdapter", x => this.ExportProConOS, true, false);
      projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "KrcVariablesAdapter", x => this.ExportProConOS, true, false);
      projectsHandler.RemoveUnconnectedGroups();
      // Signal indices are 1-based while resource items are 0-based, so 1 is subtracted. For
      // example, KRC IO signals on list "X" with Index 1 and 5 give {"X": [0, 4]}, and items 0 and
      // 4 of the source list are added.
      List<ISignal> krcIoSignals = projectsHandler.GetAllAtomicSignals("KrcIoAdapter").ToList<ISignal>();
      var dictionary = new Dictionary<string, List<int>>();
      foreach (ISignal signal in krcIoSignals)
      {
        if (dictionary.ContainsKey(signal.ResourceListName))
          dictionary[signal.ResourceListName].Add(signal.Index - 1);
        else
          dictionary.Add(signal.ResourceListName, new List<int>()
          {
            signal.Index - 1
          });
      }
      foreach (KeyValuePair<string, List<int>> keyValuePair in dictionary)
      {
        // The lookup by list name works because CreateNewController gave the new controller
        // resource lists with the same names as the source.
        IDomainObjectList<IResourceListElement> items1 = srcController.Resources[keyValuePair.Key].Items;
        IDomainObjectList<IResourceListElement> items2 = destController.Resources[keyValuePair.Key].Items;
        foreach (int index in keyValuePair.Value)
          items2.Add(items1[index]);
      }
      // Writes the filtered connections and added resources back to the copied VC repository.
      projectsHandler.WriteAll();
    }
  }
}
