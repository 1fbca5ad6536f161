/*
 * Merges a catalog device controller into a project controller in three parts: the signal
 * connection configuration (through ProjectsHandler), the DTM tree of the FDT project, and the
 * "@FDT" signal group. Merge first calls Initialize, which loads config handlers from the two
 * controllers' archives and opens or creates the FDT project through the mediator. It then filters
 * the catalog connections and resolves conflicts through the offset dialog. Next it merges the
 * DTMs recursively into the open FDT project, merges the signal groups, and writes the merged
 * configuration. Last, SaveAndCleanUpAll saves and closes the FDT project. The fields
 * catalogConfig, projectConfig and fdtProjectFile hold per-call state that these steps share, and
 * Initialize resets them on each call. Profinet devices follow a separate path: a catalog device
 * whose user id matches an existing child replaces that child but keeps its parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syritia.Archive;
using Syritia.Atom.Project.ObjectStore;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using Jigfdt.Fdt100;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using SchemaExtensions = Syritia.Atom.Project.ObjectStore.SchemaExtensions;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
	public class ControllerConfigurationHandler : IControllerConfigurationHandler
	{
		#region Fields

		/// <summary>
		/// Shows the conflict dialog in Merge; its Conflicts collection is read after the dialog
		/// returns true.
		/// </summary>
		private readonly IIoOffsetControlLauncher offsetControlLauncher;

		/// <summary>
		/// Handler over the catalog controller's VC tool repository. It stays null when the catalog
		/// holds no data for that tool, and then projectConfig stays null too, so Merge skips every
		/// connection step.
		/// </summary>
		private ProjectsHandler catalogConfig;

		/// <summary>
		/// Temp copy of the stored FDT project that the mediator opened; SaveAndCleanUpAll deletes
		/// it. It stays null when InitFdtHandler created a new project instead.
		/// </summary>
		private FileInfo fdtProjectFile;

		/// <summary>
		/// Handler over the project controller's VC folder. It is created only when catalogConfig
		/// exists, and the folder is seeded from the catalog repository when the project has no
		/// data of its own.
		/// </summary>
		private ProjectsHandler projectConfig;

		#endregion


		#region Constructor

		/// <summary>
		/// mediator2 is not null-checked. When it is null, InitFdtHandler returns early and Merge
		/// and SaveAndCleanUpAll skip every FDT project step.
		/// </summary>
		public ControllerConfigurationHandler(IFdtMediator2 mediator2, [NotNull] ISyritiaFdtContainer syritiaFdtContainer,
											  [NotNull] IIoOffsetControlLauncher offsetControlLauncher)
		{
			if (syritiaFdtContainer == null)
			{
				throw new ArgumentNullException(nameof(syritiaFdtContainer));
			}

			if (offsetControlLauncher == null)
			{
				throw new ArgumentNullException(nameof(offsetControlLauncher));
			}

			this.FdtMediator = mediator2;
			this.FdtContainer = syritiaFdtContainer;
			this.offsetControlLauncher = offsetControlLauncher;
			this.Logger = new MessageLogger("General", "BelneVel.TreeViews.Resources");
		}

		#endregion


		#region Properties
		public IDeviceController CatalogController { get; private set; }

		public bool DoneWithErrors { get; private set; }

		public ISyritiaFdtContainer FdtContainer { get; private set; }

		public IFdtMediator2 FdtMediator { get; private set; }

		public MessageLogger Logger { get; private set; }

		public IObjectStore ObjectStore { get; internal set; }

		public IDeviceController ProjectController { get; set; }

		#endregion


		#region Public methods
		/// <summary>
		/// Bus category value that IsEthernetIpDevice looks for in a DTM's BusCategories.
		/// </summary>
		public static readonly Guid EthernetIpGuid = new Guid("7A4CAFF3-B89F-4E34-8832-04354DE4B77E");

		/// <summary>
		/// Bus category value that IsProfinetDevice looks for; Profinet DTMs are routed through
		/// ProcessProfinetCommunicationCatalogDtm.
		/// </summary>
		public static readonly Guid ProfinetGuid = new Guid("DFC98364-DAB8-493B-BB92-23B3F92FEBCD");

		/// <summary>
		/// Returns false only when catalog connections survive filtering and the dialog result is
		/// null or false. Every other path writes the merge and returns true.
		/// </summary>
		public bool Merge(IDtmTreeNode dtmTree, IDeviceController catalogDeviceController, IDeviceController projectController,
						IObjectStore objectStore, bool importProConOS)
		{
			this.CatalogController = catalogDeviceController;
			this.ProjectController = projectController;
			this.ObjectStore = objectStore;
			// Resets and reloads all per-call state, so it must run before the projectConfig
			// checks below.
			this.Initialize();
			if (this.projectConfig != null)
			{
				// Keeps only the catalog FDT connections whose devices are in the selected tree;
				// MP-sourced connections are kept or dropped as a whole according to
				// importProConOS.
				FilterConnections(this.catalogConfig, dtmTree.Nodes, importProConOS);

				if (importProConOS)
				{
					// Drops catalog MP-to-KRC connections that the project already contains, so
					// importing them again adds no duplicates.
					FilterExistingProConOSKrcConnections(this.catalogConfig, this.projectConfig);
				}

				// remove connections which connect signals, when one of them is not connected to a device (the others will be also removed)
				this.catalogConfig.RemoveUnconnectedGroups();
				// With no connections left, the dialog and the conflict removal are skipped
				// entirely.
				if (this.catalogConfig.ConnectionsList.Count > 0)
				{
					bool? show = this.offsetControlLauncher.ShowDialogIfAnySignals(this.projectConfig, this.catalogConfig, this.CatalogController,
					 this.ProjectController);

					if (show == null || !show.Value)
					{
						return false;
					}

					// Removes the project's connections and groups for conflicting signals, so
					// that MergeConfiguration can add the catalog versions in their place.
					this.projectConfig.RemoveConnectionsFromSignals(this.offsetControlLauncher.Conflicts);
					this.projectConfig.RemoveGroupsForSignals(this.offsetControlLauncher.Conflicts.Select(x => x.Connection)
																	.ToList());
				}
			}

			if (this.FdtMediator != null && this.FdtMediator.IsProjectOpen)
			{
				// Gives every node in the open FDT project with an empty Name its OriginalName,
				// depth-first.
				PerformActionOnAllNodes(this.FdtContainer.Project.Children, node =>
				{
					node.Name = string.IsNullOrEmpty(node.Name) ? node.OriginalName : node.Name;
				});

				MergeDtms(this.FdtContainer.Project, dtmTree.Nodes);
			}

			// Runs even when no VC configuration exists; it returns early if the catalog has no
			// "@FDT" group.
			MergeSignalGroups(this.ProjectController, this.CatalogController, dtmTree);

			if (this.projectConfig != null)
			{
				// Adjusts the catalog connections to the tree after DTMs were merged;
				// MergeConfiguration then folds the catalog into the project and WriteAll persists
				// it.
				this.catalogConfig.AdjustFdtConnections(dtmTree.Nodes);
				this.projectConfig.MergeConfiguration(this.catalogConfig);
				this.projectConfig.WriteAll();
			}

			this.SaveAndCleanUpAll();
			return true;
		}

		public bool Merge(IDtmTreeNode dtmTree, IDeviceController catalogDeviceController, IDeviceController projectController,
						  IObjectStore objectStore)
		{
			return Merge(dtmTree, catalogDeviceController, projectController, objectStore, false);
		}
		#endregion


		#region Static methods

		/// <summary>
		/// Copies "Fdt.fdt" from the controller's "Fdt" folder into a new temp file. The caller
		/// owns the file and must delete it.
		/// </summary>
		private static FileInfo ExtractFdtProject(IDomainObject controller)
		{
			FileInfo fileInfo = new FileInfo(Path.GetTempFileName());
			GetRepository(controller, "Fdt").GetFile("Fdt.fdt").Copy(fileInfo, false, true);
			return fileInfo;
		}

		/// <summary>
		/// A predicate that returns true keeps a connection. For FDT-to-KRC and FDT-to-MP
		/// connections, the signal's FdtDeviceName must be one of the tree's device tags. The three
		/// MP-sourced adapter pairs are kept or dropped as a whole by importProConOS.
		/// </summary>
		private static void FilterConnections(ProjectsHandler projectsHandler, IList<IDtmTreeNode> nodes, bool importProConOS)
		{
			var devices = GetConnectionsFilterDevices(nodes);
			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "KrcIoAdapter", x => devices.Contains(x.FdtDeviceName));
			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", x => devices.Contains(x.FdtDeviceName));
			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", x => importProConOS);
			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "KrcIoAdapter", x => importProConOS);
			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "KrcVariablesAdapter", x => importProConOS);
		}

		/// <summary>
		/// Builds keys of the form "mpSystemName-otherSystemName" from the project's MP connections
		/// to KRC IO or KRC variables, whichever signal side the MP adapter is on. Catalog
		/// connections of the same adapter pairs whose key is already in the set are then dropped.
		/// For example, a project link between MP signal "A" and KRC signal "B" gives "A-B", and a
		/// catalog link built from A and B is filtered out.
		/// </summary>
		private static void FilterExistingProConOSKrcConnections(ProjectsHandler projectsHandler,
																 ProjectsHandler existingProjectHandler)
		{
			var existingConnections = new HashSet<string>();
			foreach (var conn in existingProjectHandler.ConnectionsList)
			{
				ISignal proConOSSignal;
				ISignal otherSignal;
				GetProConOSSignal(conn, out proConOSSignal, out otherSignal);
				if (proConOSSignal == null)
				{
					continue;
				}

				if (otherSignal.SignalProviderSystemName.Equals("KrcIoAdapter", StringComparison.OrdinalIgnoreCase)
					 || otherSignal.SignalProviderSystemName.Equals("KrcVariablesAdapter", StringComparison.OrdinalIgnoreCase))
				{
					string signalKey = proConOSSignal.SystemName + "-" + otherSignal.SystemName;
					if (!existingConnections.Contains(signalKey))
					{
						existingConnections.Add(signalKey);
					}
				}
			}

			// With no existing MP-to-KRC connections, nothing can be a duplicate, so filtering is
			// skipped.
			if (existingConnections.Count == 0)
			{
				return;
			}

			// filter all connections if destination already exist in the project
			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "KrcIoAdapter",
				(s1, s2) => !existingConnections.Contains(s1.SystemName + "-" + s2.SystemName));

			projectsHandler.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "KrcVariablesAdapter",
				(s1, s2) => !existingConnections.Contains(s1.SystemName + "-" + s2.SystemName));
		}

		/// <summary>
		/// Fallback match among the direct DTM children on Vendor, Version and DeviceTypeId
		/// together. It returns null when the catalog node is not a DTM proxy.
		/// </summary>
		private static IDtmProxy FindDtmProxyByFieldbusParameters(IProjectNode catalogNode, IDtmProxy fdtProxyNode)
		{
			IDtmProxy catalogProxyNode = catalogNode as IDtmProxy;
			if (catalogProxyNode == null)
			{
				return null;
			}

			return fdtProxyNode.DtmChildren.FirstOrDefault(n => n.Vendor == catalogProxyNode.Vendor && n.Version == catalogProxyNode.Version
																			  && n.DeviceTypeId == catalogProxyNode.DeviceTypeId);
		}

		private static IDtmProxy FindDtmProxyByOriginalName(IProjectNode catalogNode, IDtmProxy fdtProxyNode)
		{
			return fdtProxyNode.DtmChildren.FirstOrDefault(n => n.OriginalName == catalogNode.OriginalName);
		}

		/// <summary>
		/// Recursively collects DtmSystemTag values. A Profinet communication DTM is included only
		/// when its device stack is active, but its children are always visited.
		/// </summary>
		private static IList<string> GetConnectionsFilterDevices(IList<IDtmTreeNode> nodes)
		{
			List<string> ret = new List<string>();
			foreach (IDtmTreeNode treeNode in nodes)
			{
				if (!IsProfinetCommunicationDevice(treeNode.DtmProxy) ||
				    ProfinetDeviceDescription.IsProfinetDeviceStackActive(treeNode.DtmProxyParametersAsString))
				{
					ret.Add(treeNode.DtmSystemTag);
				}

				ret.AddRange(GetConnectionsFilterDevices(treeNode.Nodes));
			}

			return ret;
		}

		/// <summary>
		/// Under the project root, the first child with the same OriginalName is cast to IDtmProxy,
		/// so a match that is not a proxy yields null. Under a proxy, OriginalName is tried first
		/// and fieldbus parameters second; any other node type yields null.
		/// </summary>
		private static IDtmProxy GetExistingDtm(IProjectNode catalogNode, IProjectNode fdtProjectNode)
		{
			if (fdtProjectNode is IProject)
			{
				return fdtProjectNode.Children.Where(projectNode => projectNode.OriginalName == catalogNode.OriginalName)
							  .Select(projectNode => projectNode as IDtmProxy).FirstOrDefault();
			}

			IDtmProxy fdtProxyNode = fdtProjectNode as IDtmProxy;
			if (fdtProxyNode == null)
			{
				return null;
			}

			return FindDtmProxyByOriginalName(catalogNode, fdtProxyNode) ?? FindDtmProxyByFieldbusParameters(catalogNode, fdtProxyNode);
		}

		/// <summary>
		/// Maps the Profinet user id to the direct child DTM. If two children share an id, the one
		/// enumerated last wins.
		/// </summary>
		private static IDictionary<int, IDtmProxy> GetExistingProfinetDevicesInfo(IDtmProxy parent)
		{
			Dictionary<int,IDtmProxy> ret = new Dictionary<int, IDtmProxy>();
			foreach (IDtmProxy dtm in parent.DtmChildren)
			{
				if (IsProfinetDevice(dtm))
				{
					var userId = ProfinetDeviceDescription.GetProfinetUserId(dtm.GetParametersAsString());
					ret[userId] = dtm;
				}
			}

			return ret;
		}

		/// <summary>
		/// Finds the MP side of a connection, checking Signal1 first. Both outputs are null when
		/// neither signal comes from the MP adapter.
		/// </summary>
		private static void GetProConOSSignal(IConnection<ISignal> connection, out ISignal proConOSSignal, out ISignal otherSignal)
		{
			if (connection.Signal1.SignalProviderSystemName.Equals("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", StringComparison.OrdinalIgnoreCase))
			{
				proConOSSignal = connection.Signal1;
				otherSignal = connection.Signal2;
			}
			else if (connection.Signal2.SignalProviderSystemName.Equals("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", StringComparison.OrdinalIgnoreCase))
			{
				proConOSSignal = connection.Signal2;
				otherSignal = connection.Signal1;
			}
			else
			{
				proConOSSignal = null;
				otherSignal = null;
			}
		}

		/// <summary>
		/// Resolves the controller's root folder in the CustomFileArchive of its Root(). A null or
		/// empty toolName returns that root folder itself.
		/// </summary>
		private static IArchiveFolder GetRepository(IDomainObject controller, string toolName)
		{
			IArchiveFolder rootFolder =
				controller.Root().CustomFileArchive.GetFolder(ExternalFilesUtilities.GetRootPath(controller));
			return !string.IsNullOrEmpty(toolName) ? rootFolder.GetFolder(toolName) : rootFolder;
		}

		/// <summary>
		/// This method informs a EthernetIp parent dtm about all current parameters of child (profinet device or scanner),
		/// so that this profinet device or scanner parameters can be editable.
		/// </summary>
		private static void InformParentEthernetIpDtmAboutChildChanges(IProjectNode fdtProjectNode, string childSystemTag)
		{
			// Does nothing when the encapsulated object does not implement IFdtEvents.
			var ethernetIpParent = fdtProjectNode.EncapsulatedObject as IFdtEvents;
			ethernetIpParent?.OnChildParameterChanged(childSystemTag);
		}

		private static bool IsEthernetIpDevice(IProjectNode dtm)
		{
			return dtm.BusCategories.Any(x => x.BusCategoryValue.Equals(EthernetIpGuid));
		}

		internal static bool IsProfinetCommunicationDevice(IProjectNode dtm)
		{
			// The cast requires that any DTM carrying the Profinet category is an IDtmProxy.
			return IsProfinetDevice(dtm) && ((IDtmProxy)dtm).DtmType == DtmType.Communication;
		}

		private static bool IsProfinetDevice(IProjectNode dtm)
		{
			return dtm.BusCategories.Any(x => x.BusCategoryValue.Equals(ProfinetGuid));
		}

		/// <summary>
		/// Pre-order traversal: the action runs on a node before its children are visited.
		/// </summary>
		private static void PerformActionOnAllNodes(IEnumerable<IProjectNode> projectNodes, Action<IProjectNode> action)
		{
			foreach (IProjectNode projectNode in projectNodes)
			{
				action(projectNode);
				PerformActionOnAllNodes(projectNode.Children, action);
			}
		}
#endregion


		#region Private methods
		/// <summary>
		/// A top-level catalog node is matched against existing DTMs unless Reuse is explicitly
		/// false. Profinet nodes always take their own path, even when nothing matched. A new
		/// non-Profinet DTM is added to the project root as the catalog proxy itself and its
		/// children are not walked here. A reused DTM becomes DtmClone only when its SystemTag
		/// differs, and its children are then merged under it.
		/// </summary>
		internal void MergeDtms(IProjectNode project, IEnumerable<IDtmTreeNode> treeDtms)
		{
			foreach (IDtmTreeNode catalogNode in treeDtms)
			{
				IDtmProxy existingDtm = (catalogNode.Reuse == null || catalogNode.Reuse.Value) ? GetExistingDtm(catalogNode.DtmProxy, project) : null;
				if (IsProfinetDevice(catalogNode.DtmProxy))
				{
					ProcessProfinetCommunicationCatalogDtm(catalogNode, existingDtm, project);
					continue;
				}

				if (existingDtm == null)
				{
					project.SyritiaFdtContainer.Project.Add(catalogNode.DtmProxy, false);
					catalogNode.DtmClone = catalogNode.DtmProxy;
					continue;
				}

				this.Logger.AddInfo("CommunicationDtmWillBeReused", existingDtm.Name);
				if (existingDtm.SystemTag != catalogNode.DtmProxy.SystemTag)
				{
					catalogNode.DtmClone = existingDtm;
				}

				this.ProcessCatalogDtms(catalogNode.Nodes, existingDtm);
			}
		}

		internal void MergeSignalGroups(IDeviceController targetController, IDeviceController catalogController,
									   IDtmTreeNode clonedCatalogTree)
		{
			IDomainObjectList<ISignalsGroup> catalogSignalGroups = catalogController.SignalGroups;
			IDomainObjectList<ISignalsGroup> targetSignalGroups = targetController.SignalGroups;

			// Without a catalog "@FDT" group there are no signals to merge.
			if (!catalogSignalGroups.Contains("@FDT"))
			{
				return;
			}

			if (!targetSignalGroups.Contains("@FDT"))
			{
				ISignalsGroup fdtGroup =  this.ObjectStore.CreateDomainObject<ISignalsGroup>("@FDT");

				targetSignalGroups.Add(fdtGroup);
			}

			SignalGroupHandler.AddEditedSignals(targetSignalGroups["@FDT"], catalogSignalGroups["@FDT"],
													  clonedCatalogTree.Nodes, true);
		}

		/// <summary>
		/// Runs only when a project is open: it ensures every DTM in the tree is initialized, then
		/// saves into the project controller's FDT repository and closes the project. The extracted
		/// temp file is deleted afterwards, even when no project was open.
		/// </summary>
		internal void SaveAndCleanUpAll()
		{
			if (FdtMediator != null && FdtMediator.IsProjectOpen)
			{
				PerformActionOnAllNodes(this.FdtContainer.Project.Children,
					node => { FdtContainer.EnsureIsInitialized(node as IDtmProxy); });

				using (Stream stream = GetRepository(this.ProjectController, ProjectsHandler.FdtToolName).GetFile(ProjectsHandler.FdtToolProjectName).OpenWrite())
				{
					FdtMediator.SaveProject(stream);
				}

				FdtMediator.CloseProject();
			}

			if (this.fdtProjectFile != null)
			{
				this.fdtProjectFile.FullName.DeleteIfExisting();
			}
		}

		/// <summary>
		/// Only applies when the catalog node's device stack is active. The stack parameters are
		/// exchanged into the existing parent, the parent becomes the node's clone, and catalog
		/// connections are adjusted for this single node. catalogConfig may be null here.
		/// </summary>
		private void ImportProfinetDeviceStackConfiguration(IDtmTreeNode node,IDtmProxy parent)
		{
			if (ProfinetDeviceDescription.IsProfinetDeviceStackActive(node.DtmProxyParametersAsString))
			{
				parent.SetParameters(
				 ProfinetDeviceDescription.ExchangeDeviceStackParameters(node.DtmProxyParametersAsString,
				  parent.GetParametersAsString()));
				node.DtmClone = parent;
				catalogConfig?.AdjustFdtConnections(new List<IDtmTreeNode>() { node });
			}
		}

		/// <summary>
		/// Both handlers exist only when the catalog holds VC data. When the project lacks that
		/// data or the folder, a repository is created with the command and filled from the
		/// catalog's VC repository before projectConfig opens the folder.
		/// </summary>
		private void InitConfigHandlers()
		{
			bool catalogContainsConfig =
				GetRepositoryForToolCommand.ContainsDataForTool(this.CatalogController, ProjectsHandler.VcToolName);
			if (catalogContainsConfig)
			{
				this.catalogConfig = new ProjectsHandler(GetRepository(this.CatalogController, ProjectsHandler.VcToolName));
			}

			if (this.catalogConfig == null)
			{
				return;
			}

			IArchiveFolder folder = GetRepository(this.ProjectController, ProjectsHandler.VcToolName);
			if (!GetRepositoryForToolCommand.ContainsDataForTool(this.ProjectController, ProjectsHandler.VcToolName) ||
				!folder.Exists)
			{
				GetRepositoryForToolCommand command =
					new GetRepositoryForToolCommand(this.ObjectStore)
					{ DeviceController = this.ProjectController, ToolName = ProjectsHandler.VcToolName };
				command.Execute();
				GetRepository(this.CatalogController, ProjectsHandler.VcToolName).Copy(command.Repository, true);
			}

			this.projectConfig = new ProjectsHandler(folder);
		}

		/// <summary>
		/// When the project controller has no stored FDT project file, a new project is created and
		/// saved to a temp file. Otherwise the stored project is extracted to fdtProjectFile and
		/// opened.
		/// </summary>
		private void InitFdtHandler()
		{
			if (FdtMediator == null)
			{
				return;
			}

			if (!GetRepositoryForToolCommand.ContainsDataForTool(this.ProjectController, ProjectsHandler.FdtToolName) ||
				!GetRepository(this.ProjectController, ProjectsHandler.FdtToolName)
					 .GetFile(ProjectsHandler.FdtToolProjectName)
					 .Exists)
			{
				FileInfo tempFile = new FileInfo(Path.GetTempFileName());
				FdtMediator.NewProject();
				FdtMediator.SaveProject(tempFile.FullName);
			}
			else
			{
				this.fdtProjectFile = ExtractFdtProject(this.ProjectController);
				FdtMediator.OpenProject(this.fdtProjectFile.FullName);
			}
		}

		private void Initialize()
		{
			// Clears the handlers from any earlier Merge call so that a catalog without VC data
			// leaves both handlers null.
			this.catalogConfig = null;
			this.projectConfig = null;
			this.fdtProjectFile = null;
			this.InitConfigHandlers();
			this.InitFdtHandler();
		}

		/// <summary>
		/// Device DTMs are reused only on an explicit request, while other DTM types follow
		/// type-based defaults.
		/// </summary>
		private void ProcessCatalogDtms(IEnumerable<IDtmTreeNode> catalogNodes, IProjectNode fdtProjectNode)
		{
			foreach (IDtmTreeNode node in catalogNodes)
			{
				if (node.DtmProxy.DtmType == DtmType.Device)
				{
					ProcessForDeviceDtm(fdtProjectNode, node);
				}
				else
				{
					ProcessForNotDeviceDtm(fdtProjectNode, node);
				}
			}
		}

		private void ProcessForNotDeviceDtm(IProjectNode fdtProjectNode, IDtmTreeNode node)
		{
			// Communication and Gateway DTMs are reused by default and other types are not; an
			// explicit Reuse value overrides this. For example, a Gateway node with Reuse == false
			// is always added as a new clone.
			bool reuse = node.DtmProxy.DtmType == DtmType.Communication || node.DtmProxy.DtmType == DtmType.Gateway;

			if (node.Reuse != null)
			{
				reuse = node.Reuse.Value;
			}

			IDtmProxy existingDtm = reuse ? GetExistingDtm(node.DtmProxy, fdtProjectNode) : null;
			if (existingDtm == null)
			{
				// The new clone is attached to the first child of the target node, which must be
				// an IFdtChannelProxy. It is then looked up by SystemTag so its own catalog
				// children are merged beneath it; if the lookup finds nothing, the children are
				// skipped.
				node.DtmClone = node.DtmProxy.Clone(false) as IDtmProxy;
				((IFdtChannelProxy) fdtProjectNode.Children[0]).Add(node.DtmClone);
				IDtmTreeNode catalogNode = node;
				IDtmProxy auxNode =
					fdtProjectNode.Children[0].Children.FirstOrDefault(n => n.SystemTag == catalogNode.DtmClone.SystemTag) as IDtmProxy;
				if (auxNode != null)
				{
					this.ProcessCatalogDtms(node.Nodes, auxNode);
				}
			}
			else
			{
				this.Logger.AddInfo("DtmWillBeReused", existingDtm.Name);
				node.DtmClone = existingDtm;
				this.ProcessCatalogDtms(node.Nodes, existingDtm);
			}
		}

		private void ProcessForDeviceDtm(IProjectNode fdtProjectNode, IDtmTreeNode node)
		{
			// Device DTMs are reused only when Reuse is explicitly true; a null Reuse means a new
			// clone.
			IDtmProxy existingDtm = (node.Reuse != null && node.Reuse.Value) ? GetExistingDtm(node.DtmProxy, fdtProjectNode) : null;
			if (existingDtm == null)
			{
				node.DtmClone = node.DtmProxy.Clone(true) as IDtmProxy;
				((IFdtChannelProxy) fdtProjectNode.Children[0]).Add(node.DtmClone);
				// EthernetIp parents are told about a newly added child so its parameters can be
				// edited.
				if (node.DtmClone != null && IsEthernetIpDevice(node.DtmClone))
				{
					InformParentEthernetIpDtmAboutChildChanges(fdtProjectNode, node.DtmClone.SystemTag);
				}
			}
			else
			{
				this.Logger.AddInfo("DtmWillBeReused", existingDtm.Name);
				node.DtmClone = existingDtm;
			}
		}

		/// <summary>
		/// The existing Profinet DTM, or null, becomes the catalog node's clone. Without an
		/// existing DTM, the catalog proxy is added at the project root and its children are not
		/// processed.
		/// </summary>
		private void ProcessProfinetCommunicationCatalogDtm(IDtmTreeNode catalogDtm,IDtmProxy parent,IProjectNode fdtProject)
		{
			catalogDtm.DtmClone = parent;
			if (parent == null)
			{
				fdtProject.SyritiaFdtContainer.Project.Add(catalogDtm.DtmProxy, false);
				return;
			}

			// Built before any removal, so it reflects the children the parent had on entry.
			var profinetDevicesInfo = GetExistingProfinetDevicesInfo(parent);
			ImportProfinetDeviceStackConfiguration(catalogDtm,parent);
			// there is some parent dtm, which parent can have devices as children
			foreach (IDtmTreeNode node in catalogDtm.Nodes)
			{
				// A catalog child that shares a user id with an existing child replaces it. For
				// example, if the parent has a child with id 5 and the catalog child also has id
				// 5, the old child is removed and the new clone gets the old parameters merged in.
				int userId =
				 ProfinetDeviceDescription.GetProfinetUserId(node.DtmProxyParametersAsString);
				ProfinetDeviceDescription profinetDeviceDescription = null;
				if (profinetDevicesInfo.ContainsKey(userId))
				{
					IDtmProxy knownDtm = profinetDevicesInfo[userId];
					string existingDtmParameters = knownDtm.GetParametersAsString();
					
					profinetDeviceDescription = new ProfinetDeviceDescription() { DtmProxy = node.DtmProxy };
					// Captures the existing device's parameters before it is removed, so they can
					// be restored on the new clone.
					profinetDeviceDescription.InitializeParameters(existingDtmParameters);

					// remove existing device, we need only one pro device with such userid
					parent.Remove(knownDtm);
					// The replaced device's signal connections are filtered out of the project
					// config so no connection points at a device that was just removed; the third
					// filter drops MP-to-FDT connections that referenced it (MP signals have no FDT
					// device name and pass).
					projectConfig?.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "KrcIoAdapter",
					 signal =>
					 {
						 return !string.IsNullOrEmpty(signal.FdtDeviceName) && !signal.FdtDeviceName.Equals(knownDtm.SystemTag);
					 });
					projectConfig?.FilterConnections("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter",
					 signal =>
					 {
						 return !string.IsNullOrEmpty(signal.FdtDeviceName) && !signal.FdtDeviceName.Equals(knownDtm.SystemTag);
					 }, true, true);
					projectConfig?.FilterConnections("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter", "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter",
					 signal =>
					 {
						 return string.IsNullOrEmpty(signal.FdtDeviceName) || !signal.FdtDeviceName.Equals(knownDtm.SystemTag);
					 }, true, true);
				}

				node.DtmClone = node.DtmProxy.Clone(true) as IDtmProxy;
				((IFdtChannelProxy) parent.Children[0]).Add(node.DtmClone);
				// Partner connections carried over from the catalog are cleared from the new
				// clone.
				ProfinetDeviceDescription.RemoveAllPartnerConnections(node.DtmClone);
				
				// restore parameters from existing device
				if (profinetDeviceDescription != null && node.DtmClone != null)
				{
					node.DtmClone.SetParameters(
						ProfinetDeviceDescription.UpdateProfinetDeviceConfiguration(node.DtmClone.GetParametersAsString(),profinetDeviceDescription));
				}
			}
		}
#endregion
	}
}
